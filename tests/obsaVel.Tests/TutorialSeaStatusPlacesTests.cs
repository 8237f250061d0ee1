/*
 * Drives the running app through the tutorial, the sea status page and the places page by tapping
 * named views and waiting through AppHarness.Run and Until. Sea status expectations are built from
 * the fake server's own alerts JSON, so they follow whatever data it serves. Places tests set
 * OBSAVEL_POSITION before start to give the app a user position or none, and Dispose clears it
 * after each test. Each test ends by checking that Instrumentation recorded no errors or that no
 * alert was shown.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.App;
using Android.Gms.Maps;
using CarouselView.FormsPlugin.Abstractions;
using Newtonsoft.Json.Linq;
using obsaVel.Droid.Renderers;
using obsaVel.Models;
using obsaVel.ViewModels;
using obsaVel.Views;
using obsaVel.Views.Controls;
using obsaVel.Views.Tutorial.Controls;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xunit;
using static obsaVel.Tests.Ui;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace obsaVel.Tests
{
    [Collection("Splat")]
    public class TutorialSeaStatusPlacesTests : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes the class after each test, so a position set by StartOnPlaces never
        /// carries into the next test.
        /// </summary>
        public void Dispose() => System.Environment.SetEnvironmentVariable("OBSAVEL_POSITION", null);

        static async Task<(AppHarness, TutorialView, CarouselViewControl)> StartOnTutorial()
        {
            var app = await AppHarness.Start();
            var page = await app.WaitForPage<TutorialView>();
            // Waits for the unit lists before handing the page over, so later picker checks don't
            // race their loading.
            await app.Until(() => page.ViewModel.SeaTemperatureUnitItems != null, "units loaded");
            return (app, page, await app.Run(() => page.FindByName<CarouselViewControl>("StepContainer")));
        }

        static async Task<Grid> ShowInfo(AppHarness app, TutorialView page)
        {
            // Opens the help overlay for the current step and keeps its grid, then taps the grid
            // to close it and waits to be back on the tutorial. The caller checks which help view
            // the grid held.
            await app.Run(() => Tap(page, "TapInfo"));
            var info = await app.WaitForPage<LevelInfoView>();
            var overlay = await app.Run(() => info.FindByName<Grid>("OverlayGrid"));
            await app.Run(() => Tap(info, "OverlayGrid"));
            await app.WaitForPage<TutorialView>();
            return overlay;
        }

        [Fact]
        public async Task TutorialSavesProfileAndUnitsThenOpensMain()
        {
            var (app, page, carousel) = await StartOnTutorial();
            using var _ = app;
            // Choosing Advanced changes step two: its help becomes TutorialStepTwoBView and the
            // sea level reference picker is shown.
            await app.Run(() => Tap(carousel.Content, "OptionAdvanced"));
            Assert.True(await app.Run(() => carousel.Content.FindByName<SelectableButton>("OptionAdvanced").IsSelected));
            Assert.Single((await ShowInfo(app, page)).Children.OfType<TutorialStepOneHelpView>());

            await app.Run(() => Tap(page, "TapNextStep"));
            var two = await app.Run(() => (StepTwo)carousel.Content);
            Assert.True(await app.Run(() => page.FindByName<Step>("StepTwoButton").IsActive && !page.FindByName<Step>("StepThreeButton").IsActive));
            Assert.Single((await ShowInfo(app, page)).Children.OfType<TutorialStepTwoBView>());
            // Each SelectionItem wraps a Picker named ItemsPicker.
            Picker Picker(string name) => two.FindByName<SelectionItem>(name).FindByName<Picker>("ItemsPicker");
            Assert.Equal(new[] { "km/h", "m/s", "kn", "mph" }, await app.Run(() => Picker("WindVelocitySelector").Items.ToArray()));
            Assert.True(await app.Run(() => two.FindByName<SelectionItem>("SeaLevelReferenceSelector").IsVisible));
            // Index 2 is kn in the wind list, stored as KNOT, and index 2 in the reference list is
            // stored as CeroRedmar.
            await app.Run(() => { Picker("WindVelocitySelector").SelectedIndex = 2; Picker("SeaLevelReferenceSelector").SelectedIndex = 2; });
            // The stored settings are checked right after the pickers change, before the tutorial
            // finishes.
            Assert.Equal(("KNOT", SeaLevelReference.CeroRedmar, UserType.Advanced), (Saved().WindVelocity, Saved().SeaLevelReference, Saved().UserType));

            await app.Run(() => Tap(page, "TapNextStep"));
            // On the last step the next label reads Finalizar and the information button is
            // hidden.
            Assert.Equal(("Finalizar", false), await app.Run(() => (page.FindByName<Label>("Next").Text, page.FindByName<View>("Information").IsVisible)));
            // Tapping next on the last step ends the tutorial and opens SeaStatusView.
            await app.Run(() => Tap(page, "TapNextStep"));
            await app.WaitForPage<SeaStatusView>();
            Assert.True(Saved().TutorialDone);
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task TutorialStepsAndContactLinks()
        {
            var (app, page, carousel) = await StartOnTutorial();
            using var _ = app;
            // The step indicator buttons jump straight to a step.
            await app.Run(() => Tap(page, "StepThreeButton"));
            var three = await app.Run(() => (StepThree)carousel.Content);
            await app.Run(() => { Tap(three, "LegalTap"); Tap(three, "ContactTap"); });
            // Each link starts an intent, so the last two started intents must be the legal page
            // and a mailto, in tap order.
            Assert.Equal(new[] { "http://www.harbour-authority.example/legal-notice", "mailto:support@harbour-authority.example" },
                Instrumentation.Started.TakeLast(2).Select(i => i.Data.ToString()));
            // With no app left for mailto, the contact tap can't open mail and shows the
            // sendMailError alert. The entry is put back in finally so other tests keep a mail
            // handler.
            Instrumentation.OtherApps.Remove("mailto");
            try { await app.Run(() => Tap(three, "ContactTap")); }
            finally { Instrumentation.OtherApps.Add("mailto"); }
            await app.Until(() => Platform.Alerts.Any(a => a.Message == obsaVel.Locales.ApplicationLocal.sendMailError), "no-mail alert");

            // Going back from step three lands on step two.
            await app.Run(() => Instrumentation.CurrentActivity.OnBackPressed());
            var two = await app.Run(() => (StepTwo)carousel.Content);
            // This test never picked Advanced, so the reference selector stays hidden and step
            // two's help is TutorialStepTwoAView.
            Assert.False(await app.Run(() => two.FindByName<SelectionItem>("SeaLevelReferenceSelector").IsVisible));
            Assert.Single((await ShowInfo(app, page)).Children.OfType<TutorialStepTwoAView>());
            await app.Run(() => Tap(page, "StepOneButton"));
            Assert.True(await app.Run(() => carousel.Content is StepOne && !page.FindByName<Step>("StepTwoButton").IsActive));
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task SeaStatusShowsZoneMapsByTabAndLayer()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            // The expected texts and images come from the fake server's alerts answer, fetched
            // directly.
            var alerts = JObject.Parse(await new HttpClient().GetStringAsync(app.Server.SimoBaseUrl + "/alerts?lang=es"));
            // Expected layer images are the zones whose level in that layer is above zero, named
            // zone_<zone>_<level>.png, after White.png. For example, a zone 1 with surf 2 and a
            // zone with surf 0 give White.png, zone_1_2.png.
            string[] Map(JToken zones, string layer) => zones.Where(z => (int)z[layer] > 0).Select(z => $"zone_{z["zone"]}_{z[layer]}.png").Prepend("White.png").ToArray();
            var page = await app.WaitForPage<SeaStatusView>();
            T View<T>(string name) => page.FindByName<T>(name);
            await app.Until(() => View<Label>("Updated").Text != null && View<CompoundImage>("RealTimeDetail").Images != null, "sea status loaded");
            // The header joins the server's date and time, followed by GMT.
            Assert.Equal($"Actualizado: {alerts["date"]} {alerts["time"]} GMT", await app.Run(() => View<Label>("Updated").Text));
            // The ticker shows the message with each &nbsp; turned into a space.
            Assert.Equal(((string)alerts["message"]).Replace("&nbsp;", " "), await app.Run(() => View<Label>("AnimatedInformation").Text));
            Assert.Equal(Map(alerts["now"], "surf"), await app.Run(() => View<CompoundImage>("RealTimeDetail").Images));
            // Waits until the native renderer has composed and drawn the layers.
            await app.Until(() => ((DroidCompoundImageRenderer)Platform.GetRenderer(View<CompoundImage>("RealTimeDetail"))).Control.Drawable != null, "real-time map drawn");

            await app.Run(() => Tap(page, "TapCombinedButton"));
            await app.Until(() => View<CompoundImage>("RealTimeDetail").Images.SequenceEqual(Map(alerts["now"], "combined")), "combined map");
            await app.Run(() => Tap(page, "PredictionsTab"));
            // The predictions tab is tab 1; it shows the Oleaje type rather than the combined
            // layer, and it hides the combined button.
            Assert.Equal(("Oleaje", 1, false), await app.Run(() => (View<Label>("PredictionTypeText").Text, View<TabbedViewControl>("PredictionsTabControl").Position, View<View>("CombinedButton").IsVisible)));
            await app.Run(() => Tap(page, "TapSeaLevelButton"));
            // For each of the three forecasts, the loop shows its carousel page, waits for its sea
            // level map, and checks that the marker shows the date from pred<n>-seaLevel-date.
            for (var n = 1; n <= 3; n++)
            {
                await app.Run(() => View<CarouselViewControl>("PredictionsCarousel").Position = n - 1);
                await app.Until(() => ((CompoundImage)View<CarouselViewControl>("PredictionsCarousel").Content).Images.SequenceEqual(Map(alerts["preds"]["pred" + n], "seaLevel")), "forecast map " + n);
                Assert.Equal((string)alerts["preds"][$"pred{n}-seaLevel-date"], await app.Run(() => ((Label)View<PredictionMarker>("PredictionMarker").Content).Text));
            }

            // HelpButton opens the legend overlay holding SeaStatusHelpView. After that overlay is
            // closed, TapInfo opens HelpView with three hints.
            await app.Run(() => View<SimpleImageButton>("HelpButton").SendClicked());
            var legend = await app.WaitForPage<LevelInfoView>();
            Assert.Single(await app.Run(() => legend.FindByName<Grid>("OverlayGrid").Children.OfType<SeaStatusHelpView>().ToList()));
            await app.Run(() => Tap(legend, "OverlayGrid"));
            await app.Run(() => View<SimpleImageButton>("TapInfo").SendClicked());
            Assert.Equal(3, (await app.WaitForPage<HelpView>()).ViewModel.Hints.Count);
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task SeaStatusReloadsWhenTheConnectionComesBack()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            var page = await app.WaitForPage<SeaStatusView>();
            // Waits for the first load to finish: three dates in the list and not busy.
            await app.Until(() => page.ViewModel.DateList?.Count == 3 && !page.ViewModel.IsBusy, "sea status loaded");
            // The list reference is kept, so a reload is recognised by a new list object even if
            // its contents match.
            var shown = await app.Run(() => page.ViewModel.DateList);
            // Counts the alerts requests the fake server has seen.
            int Asked() => app.Server.Requests.Count(r => r.StartsWith("/simo/alerts"));
            var asked = Asked();
            try
            {
                // Airplane mode stays on until the view model notices it is offline. Finally turns
                // it back off even if the wait fails, and that return of the connection is what
                // should trigger the reload.
                CrossConnectivity.AirplaneMode = true;
                await app.Until(() => !page.ViewModel.InternetAvailable, "offline");
            }
            finally { CrossConnectivity.AirplaneMode = false; }
            await app.Until(() => page.ViewModel.DateList != shown && page.ViewModel.DateList.Count == 3 && !page.ViewModel.IsBusy, "maps reloaded");
            // Exactly one new alerts request shows the returning connection reloaded the data
            // once.
            Assert.Equal(asked + 1, Asked());
            Assert.Empty(Instrumentation.Errors);
        }

        static async Task<(AppHarness, PlacesView)> StartOnPlaces(string position)
        {
            // Set before the app starts; null leaves the app with no user position.
            System.Environment.SetEnvironmentVariable("OBSAVEL_POSITION", position);
            var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Places); });
            var page = await app.WaitForPage<PlacesView>();
            // Waits for map locations and for loading to end before any test taps.
            await app.Until(() => page.ViewModel.MapLocations?.Count > 0 && !page.ViewModel.IsBusy, "places loaded");
            return (app, page);
        }

        /// <summary>
        /// Rows are either PlaceItem entries, shown by location name, or header and message items
        /// whose Text property is read by reflection.
        /// </summary>
        static string[] Rows(ListView list) => list.ItemsSource.Cast<object>().Select(o => o is PlaceItem p ? p.Location.Name : (string)o.GetType().GetProperty("Text").GetValue(o)).ToArray();

        [Fact]
        public async Task PlacesListShowsNearPlacesByTypeAndOpensOne()
        {
            // 43.3,-3.0 lies near Bilbao, which therefore comes first among the near places.
            var (app, page) = await StartOnPlaces("43.3,-3.0");
            using var _ = app;
            var list = await app.Run(() => page.FindByName<ListView>("ItemsList"));
            await app.Run(() => Tap(page, "TapList"));
            Assert.True(await app.Run(() => list.IsVisible && !page.FindByName<View>("Mapa").IsVisible));
            // With no favourites, the list shows the Favoritos header, a hint, then the near
            // places header and the places nearest first.
            Assert.Equal(new[] { "Favoritos", "Marque lugares como favoritos para verlos aquí.", "Lugares cercanos", "Bilbao", "Playa de Sopelana", "Puerto de Santander", "Puerto de A Coruña", "Barcelona" },
                await app.Run(() => Rows(list)));
            await app.Run(() => Tap(page, "PortsTab"));
            // The first three rows are the headers and the hint, so after PortsTab only harbours
            // follow them.
            Assert.Equal(new[] { "Puerto de Santander", "Puerto de A Coruña", "Puerto de Valencia", "Port d'Eivissa", "Puerto de Santa Cruz de Tenerife" }, await app.Run(() => Rows(list).Skip(3)));
            Assert.All(await app.Run(() => page.FindByName<CustomMap>("Mapa").ClusteredPins), p => Assert.Equal(LocationType.Harbor, p.LocationType));
            // Row 4 is the second harbour, Puerto de A Coruña, whose key is 302.
            await app.Run(() => list.NotifyRowTapped(4, null));
            var detail = await app.WaitForPage<PlaceDetailView>();
            Assert.Equal("302", detail.ViewModel.Bundle.Location.Key);
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task PlacesMapFollowsTabsAndRegionsAndOpensAPin()
        {
            var (app, page) = await StartOnPlaces("36.5,-6.3");
            using var _ = app;
            var map = await app.Run(() => page.FindByName<CustomMap>("Mapa"));
            // Native() reaches the GoogleMap behind the Forms map. Pins() names each marker by the
            // pin whose Id equals its snippet, or by the snippet itself when no pin matches,
            // sorted for comparison.
            GoogleMap Native() => ((CustomMapRenderer)Platform.GetRenderer(map)).Control.Map;
            string[] Pins() => Native().Markers.Select(m => map.ClusteredPins.FirstOrDefault(p => p.Id == m.Snippet)?.Label ?? m.Snippet).OrderBy(x => x).ToArray();
            await app.Until(() => Platform.GetRenderer(map) is CustomMapRenderer r && r.Control?.Map?.Markers.Count > 0, "map with markers");
            await app.Run(() => Tap(page, "BeachsTab"));
            // Each tab's markers must match the view model's locations name for name.
            await app.Until(() => Pins().SequenceEqual(page.ViewModel.MapLocations.Select(l => l.Name).OrderBy(x => x)), "beach pins");
            await app.Run(() => Tap(page, "PortsTab"));
            await app.Until(() => Pins().SequenceEqual(page.ViewModel.MapLocations.Select(l => l.Name).OrderBy(x => x)), "harbour pins");

            await Task.Delay(1500); // the map's first move waits 1.5 s; a region tapped before may land first
            await app.Run(() => Tap(page, "Baleares"));
            // The camera latitude must come within 0.05 degrees of 39.6, the Baleares centre
            // checked here.
            await app.Until(() => System.Math.Abs(Native().CameraPosition.Target.Latitude - 39.6) < 0.05, "map on Baleares", 5);
            Assert.True(await app.Run(() => page.ViewModel.IsBaleares && !page.ViewModel.IsPeninsula));
            await app.Run(() => Tap(page, "TapUserPosition"));
            // The camera returns to the position set at start, latitude 36.5.
            await app.Until(() => System.Math.Abs(Native().CameraPosition.Target.Latitude - 36.5) < 0.05, "map on the user", 5);

            // The marker is found by its pin label and clicked natively, like a user tap.
            var marker = await app.Run(() => Native().Markers.First(m => map.ClusteredPins.FirstOrDefault(p => p.Id == m.Snippet)?.Label == "Puerto de Valencia"));
            await app.Run(() => Native().PerformMarkerClick(marker));
            var detail = await app.WaitForPage<PlaceDetailView>();
            Assert.Equal("303", detail.ViewModel.Bundle.Location.Key);
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task PlacesSearchFindsByNameAndOpensTheResult()
        {
            var (app, page) = await StartOnPlaces(null);
            using var _ = app;
            T View<T>(string name) => page.FindByName<T>(name);
            // Leading and trailing spaces and upper case still match the three beaches whose names
            // contain "Playa de".
            await app.Run(() => View<SearchBar>("Searcher").Text = "  PLAYA de ");
            await app.Until(() => View<ListView>("FilteredList").IsVisible, "search results");
            Assert.Equal(new[] { "Playa de Sopelana", "Playa de Samil", "Playa de Las Canteras" }, await app.Run(() => View<ListView>("FilteredList").ItemsSource.Cast<BaseLocation>().Select(l => l.Name)));
            // Tapping the dimmed background closes the results.
            await app.Run(() => Tap(page, "BackgroundFilter"));
            Assert.False(await app.Run(() => View<View>("BackgroundFilter").IsVisible || View<View>("FilteredList").IsVisible));
            await app.Run(() => View<SearchBar>("Searcher").Text = "atlantis");
            // A query with no match empties the results and hides the list rather than showing it
            // empty.
            await app.Until(() => page.ViewModel.FilteredLocations.Count == 0 && !View<View>("FilteredList").IsVisible, "no results");
            // The accented query finds a single place, key 103.
            await app.Run(() => View<SearchBar>("Searcher").Text = "cádiz");
            await app.Until(() => View<ListView>("FilteredList").IsVisible, "search results");
            await app.Run(() => View<ListView>("FilteredList").NotifyRowTapped(0, null));
            var detail = await app.WaitForPage<PlaceDetailView>();
            Assert.Equal("103", detail.ViewModel.Bundle.Location.Key);
            await app.Run(() => Instrumentation.CurrentActivity.OnBackPressed());
            await app.WaitForPage<PlacesView>();
            // Coming back from the detail clears the search and hides its overlay.
            await app.Until(() => View<SearchBar>("Searcher").Text == "" && !View<View>("BackgroundFilter").IsVisible && !View<ListView>("FilteredList").IsVisible, "search closed");
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task PlacesWithoutAPositionSayTheLocationIsMissing()
        {
            var (app, page) = await StartOnPlaces(null);
            using var _ = app;
            await app.Run(() => Tap(page, "TapList"));
            // With no position the status is NotAvailable, and the near places section holds only
            // its header and an explanation.
            Assert.Equal(PlacesViewModel.LocationStatus.NotAvailable, await app.Run(() => page.ViewModel.UserLocationStatus));
            Assert.Equal(new[] { "Lugares cercanos", "Su ubicación no está disponible: permita el acceso a la ubicación para ver los lugares cercanos." }, await app.Run(() => Rows(page.FindByName<ListView>("ItemsList")).Skip(2)));
            await app.Run(() => Tap(page, "TapMap"));
            // The map hides the user-position button and does not show the user on the map.
            Assert.False(await app.Run(() => page.FindByName<View>("UserPosition").IsVisible || page.FindByName<CustomMap>("Mapa").IsShowingUser));
            Assert.Empty(await app.Alerts());
        }
    }
}
