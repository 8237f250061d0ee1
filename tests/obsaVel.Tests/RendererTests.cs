/*
 * Checks that the app's custom renderers take effect on their elements: a clustering map renderer,
 * and the gradient-label and compound-image renderers on the sea status page. Each test starts the
 * app with AppHarness.Start and waits for a page. It then reads or changes Forms elements and
 * native views mostly through app.Run, and polls slower results with app.Until.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Gms.Maps;
using Android.Graphics.Drawables;
using obsaVel.Droid;
using obsaVel.Droid.Extensions;
using obsaVel.Droid.Renderers;
using obsaVel.Views;
using obsaVel.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace obsaVel.Tests
{
    // 003's renderers, registered with Xamarin.Forms' Registrar by Forms.Init, taking effect on their elements in
    // the app started on the Android stand-in.
    [Collection("Splat")]
    public class RendererTests
    {
        [Fact]
        public async Task CustomMapClustersClosePinsAndATappedPinIsSelected()
        {
            using var app = await AppHarness.Start();
            // The settings are left as they are, so the first page is the tutorial; the test waits
            // for it before putting its own page in place.
            await app.WaitForPage<TutorialView>();
            // Four pins a few km apart off Vigo, one at Barcelona.
            var far = new CustomPin(2.17, 41.38, null);
            // i % 2 and i / 2 lay the four pins on a 2×2 grid with 0.05° steps from (-8.8, 42.2).
            var pins = Enumerable.Range(0, 4).Select(i => new CustomPin(-8.8 + i % 2 * 0.05, 42.2 + i / 2 * 0.05, null)).Append(far).ToList();
            var tapped = new List<CustomPin>();
            // Each tap is added to tapped, so the test can check that the command ran once with
            // the right pin.
            var map = new CustomMap { ClusteredPins = pins, ItemTappedCommand = new Command<CustomPin>(tapped.Add) };
            await app.Run(() => Application.Current.MainPage = new ContentPage { Content = map });

            GoogleMap google = null;
            // google is assigned inside the polled lambda, and ?. covers a renderer or map not
            // there yet; two markers means the four near pins merged into one cluster and the far
            // pin stayed alone.
            await app.Until(() => (google = (Platform.GetRenderer(map) as CustomMapRenderer)?.Control.Map)?.Markers.Count == 2, "a cluster and a pin");
            var markers = await app.Run(() => google.Markers);
            var cluster = markers.Single(m => m.Snippet == "CLUSTER");
            // Any marker other than the cluster is the lone pin, whose snippet carries its Id.
            var single = markers.Single(m => m != cluster);
            Assert.Equal(Resource.Drawable.ic_cluster, cluster.Icon.ResourceId);
            Assert.Equal((far.Id, far.Latitude, far.Longitude, Resource.Drawable.ic_pin), (single.Snippet, single.Position.Latitude, single.Position.Longitude, single.Icon.ResourceId));

            // One simulated click on the lone marker must both set Selected and run
            // ItemTappedCommand with that pin.
            await app.Run(() => google.PerformMarkerClick(single));
            Assert.Same(far, await app.Run(() => map.Selected));
            Assert.Equal(new[] { far }, tapped);

            // Tapping the cluster zooms onto its pins, which then show one by one.
            await app.Run(() => google.PerformMarkerClick(cluster));
            // Sorting both sides ignores marker order: all five Ids, the far pin's included, must
            // appear.
            await app.Until(() => google.Markers.Select(m => m.Snippet).OrderBy(x => x).SequenceEqual(pins.Select(p => p.Id).OrderBy(x => x)), "the cluster's pins one by one");
        }

        [Fact]
        public async Task SeaStatusLabelGetsItsGradientAndTheZoneImageItsLayers()
        {
            // With the tutorial marked done, the app opens on SeaStatusView.
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            var page = await app.WaitForPage<SeaStatusView>();
            var (label, image) = await app.Run(() => (page.FindByName<GradientLabel>("Updated"), page.FindByName<CompoundImage>("RealTimeDetail")));

            var text = await app.Run(() => ((DroidGradientLabelRenderer)Platform.GetRenderer(label)).Control);
            var gradient = (GradientDrawable)text.Background;
            Assert.Equal(await app.Run(() => new[] { (int)label.InitColor.ToAndroid(), (int)label.FinalColor.ToAndroid() }), gradient.GetColors());
            Assert.Equal(60, gradient.CornerRadius); // 20 dp at the stand-in's density 3
            // Changing FinalColor must update the gradient live, so Background is read again
            // rather than reusing gradient.
            await app.Run(() => label.FinalColor = Color.Red);
            Assert.Equal((int)Color.Red.ToAndroid(), ((GradientDrawable)text.Background).GetColors()[1]);

            // The zone image: the layers the view model names, composed into one bitmap in order.
            var renderer = await app.Run(() => (DroidCompoundImageRenderer)Platform.GetRenderer(image));
            // The composed bitmap is set after the renderer exists, so the test polls for it.
            await app.Until(() => renderer.Control.Drawable is BitmapDrawable, "the composed zone image");
            var (names, layers) = await app.Run(() => (image.Images.ToList(), ((BitmapDrawable)renderer.Control.Drawable).Bitmap.Drawn.Select(b => b.ResourceId).ToList()));
            Assert.Equal("White.png", names[0]);
            // The drawn layers must be the named images resolved on the renderer's Context, in the
            // same order; a 0 id would be a name with no drawable behind it.
            Assert.Equal(names.Select(renderer.Context.GetResourceIdentifierByName), layers);
            Assert.DoesNotContain(0, layers);
        }
    }
}
