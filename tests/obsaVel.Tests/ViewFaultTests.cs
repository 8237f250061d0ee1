/*
 * Starts the app, then mounts single controls on a fresh ContentPage and inspects their Android
 * renderers. The tests cover picker text colour, clustered markers after the pins change, a map
 * renderer moved to another map, a Switch's native state, and a CompoundImage re-added before it
 * loads. Most checks poll the native control through AppHarness.Until.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics.Drawables;
using obsaVel.Droid.Renderers;
using obsaVel.Models;
using obsaVel.Views;
using obsaVel.Views.Controls;
using Xamarin.Forms;
using Xunit;
using static obsaVel.Tests.Ui;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace obsaVel.Tests
{
    // Faults of the first commit's views and Android head, each seen through the running app.
    [Collection("Splat")]
    public class ViewFaultTests
    {
        [Fact]
        public async Task UnitPickersWriteInTheAppsDarkBlueGrey()
        {
            using var app = await AppHarness.Start();
            var page = await app.WaitForPage<TutorialView>();
            // Execute returns an observable that only runs once subscribed. Running it moves the
            // tutorial to step two, where the wind picker lives.
            await app.Run(() => page.ViewModel.NextStepCommand.Execute().Subscribe());
            // The picker's colour was bound to a view-model property that doesn't exist, so it kept the default.
            Assert.Equal(await app.Run(() => (Color)Application.Current.Resources["DarkBlueGrey"]),
                await app.Run(() => PickerOf(page.FindByName<ContentView>("StepContainer").Content, "WindVelocitySelector").TextColor));
        }

        [Fact]
        public async Task ClusteredMapShowsNewPinsEvenWhenAsManyAsBefore()
        {
            using var app = await AppHarness.Start();
            await app.WaitForPage<TutorialView>();
            // Four close pins off Vigo (one cluster) and Barcelona; then five pins far apart, as a type tab may give.
            var first = Enumerable.Range(0, 4).Select(i => new CustomPin(-8.8 + i % 2 * 0.05, 42.2 + i / 2 * 0.05, null)).Append(new CustomPin(2.17, 41.38, null)).ToList();
            var next = new[] { (-3.8, 43.46), (-8.4, 43.37), (-0.33, 39.45), (1.44, 38.91), (-16.25, 28.47) }.Select(p => new CustomPin(p.Item1, p.Item2, null)).ToList();
            var map = new CustomMap { ClusteredPins = first };
            await app.Run(() => Application.Current.MainPage = new ContentPage { Content = map });
            Android.Gms.Maps.GoogleMap google = null;
            // A marker with snippet CLUSTER shows the first set was clustered.
            await app.Until(() => (google = (Platform.GetRenderer(map) as CustomMapRenderer)?.Control.Map)?.Markers.Any(m => m.Snippet == "CLUSTER") == true, "the cluster");

            // The new list has the same count, five, so the renderer must react to the content
            // changing and not only to the count.
            await app.Run(() => map.ClusteredPins = next);
            // The marker snippets must equal the new pin Ids exactly, with no cluster and none of
            // the old pins left.
            await app.Until(() => google.Markers.Select(m => m.Snippet).OrderBy(x => x).SequenceEqual(next.Select(p => p.Id).OrderBy(x => x)), "the new pins", 5);
        }

        [Fact]
        public async Task AMapRendererHandedAnotherMapMovesForItAlone()
        {
            using var app = await AppHarness.Start();
            await app.WaitForPage<TutorialView>();
            var (first, second) = (new CustomMap(), new CustomMap());
            await app.Run(() => Application.Current.MainPage = new ContentPage { Content = first });
            CustomMapRenderer renderer = null;
            await app.Until(() => (renderer = Platform.GetRenderer(first) as CustomMapRenderer)?.Control?.Map != null, "the map");
            double Latitude() => renderer.Control.Map.CameraPosition.Target.Latitude;
            MapSpan Around(double latitude, double longitude) => MapSpan.FromCenterAndRadius(new Position(latitude, longitude), Distance.FromKilometers(50));

            // The renderer is reattached to the second map, which then moves, and the native
            // camera must follow it.
            await app.Run(() => { renderer.SetElement(second); second.MoveToRegion(Around(39.6, 2.9)); });
            await app.Until(() => Math.Abs(Latitude() - 39.6) < 0.05, "the map on Baleares", 5);
            // A move on the first map, now detached, must leave the camera at 39.6.
            await app.Run(() => first.MoveToRegion(Around(28.3, -16.5)));
            Assert.InRange(await app.Run(Latitude), 39.55, 39.65);
            // Detaches the renderer from the second map at the end.
            await app.Run(() => renderer.SetElement(null));
        }

        [Fact]
        public async Task ASwitchShownOnIsOnInItsNativeControl()
        {
            using var app = await AppHarness.Start();
            await app.WaitForPage<TutorialView>();
            // The switch is toggled before it is rendered, so that state must reach the native
            // control when the control is created.
            var toggle = new Switch { IsToggled = true };
            await app.Run(() => Application.Current.MainPage = new ContentPage { Content = toggle });
            await app.Until(() => Platform.GetRenderer(toggle) is CustomSwitchRenderer renderer && renderer.Control.Checked, "the native switch on", 5);
        }

        [Fact]
        public async Task ALayeredImageTakenOffBeforeItLoadsLoadsWhenPutBack()
        {
            using var app = await AppHarness.Start();
            await app.WaitForPage<TutorialView>();
            var image = new CompoundImage { Images = new List<string> { "White.png", "zone_1_2.png" } };
            var stack = new StackLayout { Children = { image } };
            await app.Run(() =>
            {
                Application.Current.MainPage = new ContentPage { Content = stack };
                // The image is removed and re-added in the same UI-thread step, before its layers
                // have loaded.
                stack.Children.Remove(image);
                stack.Children.Add(image);
            });
            // The native view must end up holding a BitmapDrawable, the composed layers.
            await app.Until(() => ((DroidCompoundImageRenderer)Platform.GetRenderer(image)).Control.Drawable is BitmapDrawable, "the composed image", 5);
        }
    }
}
