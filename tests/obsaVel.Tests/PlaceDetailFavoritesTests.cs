/*
 * Tests a place's detail page, its current status and predictions pages, and the Favourites tab,
 * reaching each as a user would from a Places search or the saved favourites. Every test starts
 * the app through AppHarness with its user type and start screen saved first, then reads the
 * visible labels, spans, images and list rows, the settings file on disk, and the request paths
 * the in-process server received. Shared helpers open a place and its More pages, close popups
 * after reading them, and show list rows. Settings default to Spanish, so the expected texts and
 * URLs are in Spanish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json.Linq;
using obsaVel.Droid;
using obsaVel.Droid.Renderers;
using obsaVel.Helpers;
using obsaVel.Models;
using obsaVel.Views;
using obsaVel.Views.Controls;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;
using static obsaVel.Tests.Ui;
using Carousel = CarouselView.FormsPlugin.Abstractions.CarouselViewControl;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace obsaVel.Tests
{
    // Place detail, its current status and predictions pages, and the Favourites tab, reached as a user does.
    [Collection("Splat")]
    public class PlaceDetailFavoritesTests
    {
        /// <summary>
        /// Span reads the text of a named Span inside root; Click raises a SimpleImageButton's
        /// click the way a tap on it would.
        /// </summary>
        static string Span(Element root, string name) => root.FindByName<Span>(name).Text;
        static void Click(Element root, string name) => Find<SimpleImageButton>(root, name).SendClicked();

        // The rows a list shows; appearing = the list has just put them on screen.
        static List<Cell> Rows(ListView list, bool appearing = false)
        {
            // TemplatedItems holds the cells the ListView has made for its items; sending
            // Appearing runs the handlers those cells have for coming on screen, as scrolling them
            // into view would.
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>().ToList();
            if (appearing) cells.ForEach(c => c.SendAppearing());
            return cells;
        }

        /// <summary>
        /// Builds the settings action passed to AppHarness.Start: tutorial done, the given user
        /// type, and Places as the start screen unless another one is given.
        /// </summary>
        static Action<Contracts.ISessionManager> Settings(UserType user, InitialView view = InitialView.Places) => s => { s.SetTutorialDone(true); s.SetInitialView(view); s.SetUserType(user); };

        // Places tab: type in the search box, pick the first result.
        static async Task<PlaceDetailView> OpenPlace(AppHarness app, string search)
        {
            var places = await app.WaitForPage<PlacesView>();
            await app.Run(() => places.ViewModel.SearchText = search);
            // Waits until the first result's lower-cased name contains the search text, so a stale
            // or empty result list does not count; callers therefore pass lower-case text.
            await app.Until(() => places.ViewModel.FilteredLocations?.FirstOrDefault()?.Name.ToLower().Contains(search) == true, "search results for " + search);
            await app.Run(() => places.FindByName<ListView>("FilteredList").SelectedItem = places.ViewModel.FilteredLocations[0]);
            var page = await app.WaitForPage<PlaceDetailView>();
            // Both the SIMO current-state predictions and the AEMET prediction must have arrived
            // before callers read the cards or the weather.
            await app.Until(() => page.ViewModel.CurrentStatePredictions != null && page.ViewModel.CurrentStateAemetPrediction != null, "current state");
            return page;
        }

        /// <summary>
        /// Waits for a popup of type T, pops it so the next tap starts with no popup over the page,
        /// and returns it for its contents to be checked.
        /// </summary>
        static async Task<T> Popup<T>(AppHarness app) where T : Page
        {
            var popup = await app.WaitForPage<T>();
            await app.Run(() => PopupNavigation.Instance.PopAsync());
            return popup;
        }

        /// <summary>
        /// Reads the settings file the app writes under Documents in the harness's HOME, so tests
        /// can check the saved text directly.
        /// </summary>
        static string SettingsFile(AppHarness app) => File.ReadAllText(Path.Combine(app.Home, "Documents", "Settings"));

        [Fact]
        public async Task PlaceDetailShowsTheCurrentStateCardsBottomRowAemetAndHelp()
        {
            using var app = await AppHarness.Start(Settings(UserType.Simple));
            var page = await OpenPlace(app, "bilbao");

            var cards = await app.Run(() =>
            {
                var carousel = Find<Carousel>(page, "PredictionsCarousel");
                // Moving Position shows each card in turn, and the labels are read right after
                // each move, so each array holds the card then shown: 0 wind, 1 waves, 2 sea
                // level.
                return Enumerable.Range(0, 3).Select(i => { carousel.Position = i; return new[] { "Title", "MainData", "StationName", "LevelMessage" }.Select(n => Text(carousel, n)).ToArray(); }).ToList();
            });
            Assert.Equal(new[] { "Viento", "Oleaje", "Nivel del mar" }, cards.Select(c => c[0]));
            Assert.Equal(new[] { "BILBAO-VIZCAYA", "BILBAO-VIZCAYA", "BILBAO" }, cards.Select(c => c[2]));
            Assert.All(cards, c => Assert.EndsWith("Aviso activo en Costa de Bizkaia", c[3]));
            Assert.Matches(@"^\d+(\.\d+)? km/h$", cards[0][1]);
            // The bottom row, and AEMET's weather now: the hour's temperature and sky, the day's range.
            var shown = await app.Run(() => new[] { "SurfValue", "SeaLevelValue", "TemperatureValue", "CurrentStateDate", "Temperature", "MaxTemp", "MinTemp" }.Select(n => Text(page, n))
                .Concat(new[] { page.FindByName<CustomNavBar>("NavBar").Title, Find<Image>(page, "SkyPredictionImage").Source.ToString() }).ToArray());
            // The bottom row's surf value must equal the waves card's main value, and the
            // navigation bar title is the place name.
            Assert.Equal((cards[1][1], "Bilbao"), (shown[0], shown[7]));
            // Joins the sea level, sea temperature and date; (?s) lets ".+" run across the date's
            // line breaks until the trailing GMT.
            Assert.Matches(@"(?s)^-?\d+(\.\d+)? m \d+(\.\d+)? ºC .+GMT$", string.Join(" ", shown.Skip(1).Take(3)));
            // Joins AEMET's hour temperature and sky text with the day's maximum, minimum and the
            // sky image source, whose file name starts with sky_.
            Assert.Matches(@"^-?\d+ºC\n\n\w+.* -?\d+ºC -?\d+ºC File: sky_", string.Join(" ", shown.Skip(4).Take(3).Append(shown[8])));
            // The place key 101 and the AEMET municipio code 48020 in the request paths tie the
            // values shown to Bilbao's data.
            Assert.Contains("/simo/seastate/city/101/extendedInfo?lang=es", app.Server.Requests);
            Assert.Contains(app.Server.Requests, r => r.StartsWith("/opendata/api/prediccion/especifica/municipio/horaria/48020?"));

            // The station name on the wind card is tapped, which opens a single help hint with the
            // station's display name.
            await app.Run(() => { Find<Carousel>(page, "PredictionsCarousel").Position = 0; Tap(Find<View>(page, "StationNameGrid")); });
            Assert.Equal("Bilbao-Vizcaya", (await Popup<HelpView>(app)).ViewModel.Bundle.Hints.Single().Text);
            await app.Run(() => Click(page, "HelpButton"));
            var legend = await Popup<LevelInfoView>(app);
            Assert.True(await app.Run(() => legend.Descendants().OfType<PredictionHelpView>().Any()));
            await app.Run(() => Click(page, "CurrentStateInfo"));
            // The CurrentStateInfo button lists the favourite, More and AEMET hints in that order.
            Assert.Equal(new[] { Locales.HelpLocal.placeDetailFavorite, Locales.HelpLocal.placeDetailMore, Locales.HelpLocal.placeDetailAemet },
                (await Popup<HelpView>(app)).ViewModel.Bundle.Hints.Select(h => h.Text));
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task PredictionsTabListsEachDayWithItsTidesAndAemetForecast()
        {
            using var app = await AppHarness.Start(Settings(UserType.Simple));
            var page = await OpenPlace(app, "bilbao");
            await app.Run(() => Tap(Find<View>(page, "PredictionsTab")));
            await app.Until(() => page.ViewModel.PredictionItems != null, "the days");

            // Reads the nine labels of each day row: the date, the wind, the waves, the four tide
            // slots and the two temperatures.
            var days = await app.Run(() => Rows(Find<ListView>(page, "NextDaysPredictionsList")).Select(c =>
                new[] { "Date", "WindValue", "SurfValue", "PleamarMin", "PleamarMax", "BajamarMin", "BajamarMax", "MaxTemp", "MinTemp" }.Select(n => Text(c, n)).ToArray()).ToList());
            // AEMET's open data answers in two steps: the first response's datos field is a URL,
            // and the body at that URL is the forecast; both are fetched here from the in-process
            // server.
            var aemet = await new HttpClient().GetStringAsync((string)JObject.Parse(await new HttpClient().GetStringAsync(
                app.Server.AemetBaseUrl + "/api/prediccion/especifica/municipio/diaria/48020?api_key=" + ApiCommon.AemetApiKey))["datos"]);
            var aemetDays = JArray.Parse(aemet)[0]["prediccion"]["dia"];
            // Four days are listed, starting today.
            Assert.Equal(4, days.Count);
            for (var i = 0; i < days.Count; i++)
            {
                // Each row begins with the Spanish weekday and y-M-d date of today plus i days,
                // taken in UTC.
                Assert.StartsWith(DateTime.UtcNow.Date.AddDays(i).ToString("dddd yyyy-M-d", new System.Globalization.CultureInfo("es")), days[i][0]);
                Assert.Matches(@"^\d+\.\d km/h\nViento máx\.$", days[i][1]);
                Assert.Matches(@"^\d+\.\d m\nAltura máx\. de ola$", days[i][2]);
                // A tidal day is 24 h 50 min long, so now and then a day has one tide fewer.
                Assert.All(days[i].Skip(3).Take(4), t => Assert.Matches(@"^\d\d:\d\dh    (-?\d\.\d\dm|--)$", t));
                // Three or four of the four tide slots hold a height; any slot left over shows
                // "--".
                Assert.InRange(days[i].Skip(3).Take(4).Count(t => !t.EndsWith("--")), 3, 4);
                // The row's maximum and minimum must match AEMET's values for the same day index.
                Assert.Equal($"{aemetDays[i]["temperatura"]["maxima"]}ºC {aemetDays[i]["temperatura"]["minima"]}ºC", days[i][7] + " " + days[i][8]);
            }
            Assert.Contains("/simo/seastate/city/101/hourly?lang=es", app.Server.Requests);
            Assert.Contains("/simo/item/Atmosfera/4036/forecast_view?fields=Datetime,WindAlert", app.Server.Requests);

            // Mediterranean tide gauges (subzone 61) give the next maximum and minimum only.
            await app.Run(() => ((NavigationPage)page.Parent).PopAsync());
            page = await OpenPlace(app, "málaga");
            await app.Run(() => Tap(Find<View>(page, "PredictionsTab")));
            await app.Until(() => page.ViewModel.PredictionItems != null, "the days");
            var first = await app.Run(() => Rows(Find<ListView>(page, "NextDaysPredictionsList"))[0]);
            // Mediterranean rows relabel the first two slots as the next maximum and minimum and
            // leave the second pair empty.
            Assert.Equal(("Próximo nivel máximo", "Próximo nivel mínimo", "", ""),
                await app.Run(() => (Text(first, "HighTideLabel"), Text(first, "LowTideLabel"), Text(first, "PleamarMax"), Text(first, "BajamarMax"))));
            Assert.Empty(await app.Alerts());
        }

        [Fact]
        public async Task TheStarAddsAndRemovesTheFavouriteAndTheFavouritesTabListsIt()
        {
            using var app = await AppHarness.Start(Settings(UserType.Simple));
            var page = await OpenPlace(app, "bilbao");
            // Each check reads the view model's flag, the star image's name, and whether the
            // settings file holds key 101, so the view, the state and the disk must agree.
            Func<Task<(bool, string, bool)>> star = () => app.Run(() => (page.ViewModel.IsFavorite, Find<SimpleImageButton>(page, "IsFavoriteImage").ImageName, SettingsFile(app).Contains("\"key\":\"101\"")));
            Assert.Equal((false, "PlaceDetailFavorite", false), await star());
            await app.Run(() => Click(page, "IsFavoriteImage"));
            Assert.Equal((true, "PlaceDetailFavoriteChecked", true), await star());
            await app.Run(() => Click(page, "IsFavoriteImage"));
            Assert.Equal((false, "PlaceDetailFavorite", false), await star());
            // A third click leaves Bilbao a favourite for the Favourites tab check below.
            await app.Run(() => Click(page, "IsFavoriteImage"));

            // Tab 2 is Favorites.
            await app.Run(() => { var main = (MainView)Application.Current.MainPage; main.CurrentPage = main.Children[2]; });
            var favorites = await app.WaitForPage<FavoritesView>();
            await app.Until(() => favorites.ViewModel.Favorites?.Count == 1, "the favourite");
            Assert.Equal("Bilbao", await app.Run(() => Text(Rows(Find<ListView>(favorites, "Favorites"))[0], "Name")));
        }

        static BaseLocation Place(string key, string name, LocationType type) => new BaseLocation { Key = key, Name = name, LocationType = type };

        // A simple user's app opening on the favourites tab with these places saved, their rows shown.
        static async Task<(AppHarness, FavoritesView, ListView)> ShowFavorites(params BaseLocation[] places)
        {
            // The favourites are saved through SessionManager before the launch, in the order
            // given, so the tab lists them in that order.
            var app = await AppHarness.Start(s => { Settings(UserType.Simple, InitialView.Favorites)(s); foreach (var place in places) s.SetFavorite(place, true); });
            var page = await app.WaitForPage<FavoritesView>();
            await app.Until(() => page.ViewModel.Favorites?.Count == places.Length, "the favourites");
            var list = await app.Run(() => Find<ListView>(page, "Favorites"));
            // The rows are sent Appearing as they would be on screen, which lets their own refresh
            // work run.
            await app.Run(() => Rows(list, appearing: true));
            return (app, page, list);
        }

        [Fact]
        public async Task FavouritesShowRefreshedValuesOpenTheirPlaceAndAreDeletedInEditMode()
        {
            // A city and a harbor are saved so that both place icons can be checked.
            var (app, page, list) = await ShowFavorites(Place("101", "Bilbao", LocationType.City), Place("301", "Puerto de Santander", LocationType.Harbor));
            // The tuple cannot be declared with using, so the harness is disposed through a
            // separate using variable at the end of the test.
            using var _ = app;
            // Both rows must have a wave height before their text is read.
            await app.Until(() => page.ViewModel.Favorites.All(f => f.WaveHeight.Ammount != null), "the refreshed values");

            var rows = await app.Run(() => Rows(list).Select(c => new[] { "Name", "WindSpeedValue", "WaveHeightValue", "SeaHeightValue" }.Select(n => Text(c, n))
                .Append(Find<Image>(c, "PlaceIcon").Source.ToString()).ToArray()).ToList());
            Assert.Equal(new[] { "Bilbao", "Puerto de Santander" }, rows.Select(r => r[0]));
            Assert.Equal(new[] { "File: localidad.png", "File: puerto.png" }, rows.Select(r => r[4]));
            // Each row shows wind in km/h, wave height in m and sea height in m, which may be
            // negative.
            Assert.All(rows, r => Assert.Matches(@"^\d+(\.\d)? km/h \d+(\.\d)? m -?\d+(\.\d)? m$", string.Join(" ", r.Skip(1).Take(3))));
            Assert.Equal(rows[0][1], rows[1][1]); // both read the wind of buoy 2136
            var now = DateTime.UtcNow;
            // The header shows the upper-case Spanish weekday, the date dd/MM/yyyy and a time in
            // GMT, all taken from the current UTC time.
            Assert.Matches($"^{now.ToString("dddd", new System.Globalization.CultureInfo("es")).ToUpper()} {now:dd/MM/yyyy} \\d\\d:\\d\\d GMT$", await app.Run(() => Text(page, "Date")));

            // Edit mode: a tapped row is deleted (and no longer saved); OK leaves edit mode, then a tap opens the place.
            await app.Run(() => Tap(Find<View>(page, "EditText")));
            Assert.Equal(("Aceptar", true, false), await app.Run(() => (Text(page, "EditText"), Find<View>(Rows(list)[1], "DeleteText").IsVisible, Find<View>(Rows(list)[1], "MoreText").IsVisible)));
            // The tap recogniser sits on DeleteText's parent view, so that parent is tapped; the
            // row disappears and key 301 must leave the saved file.
            await app.Run(() => Tap(Find<View>(Rows(list)[1], "DeleteText").Parent as View));
            Assert.Equal(new[] { "Bilbao" }, await app.Run(() => Rows(list).Select(c => Text(c, "Name")).ToArray()));
            Assert.DoesNotContain("\"key\":\"301\"", await app.Run(() => SettingsFile(app)));
            await app.Run(() => Tap(Find<View>(page, "EditText")));
            // With edit mode off, tapping the MoreText parent opens the place, whose star must
            // show it is a favourite.
            await app.Run(() => Tap(Find<View>(Rows(list)[0], "MoreText").Parent as View));
            var detail = await app.WaitForPage<PlaceDetailView>();
            await app.Until(() => detail.ViewModel.CurrentStatePredictions != null, "the place");
            Assert.Equal(("Bilbao", "PlaceDetailFavoriteChecked"), await app.Run(() => (detail.ViewModel.Title, Find<SimpleImageButton>(detail, "IsFavoriteImage").ImageName)));
            Assert.Empty(await app.Alerts());
        }

        /// <summary>
        /// Waits until the container's More command can execute, taps the container, and waits for
        /// the page of type T that it opens.
        /// </summary>
        static async Task<T> More<T>(AppHarness app, PlaceDetailView page, string container) where T : Page
        {
            await app.Until(() => Find<View>(page, container).GestureRecognizers.OfType<TapGestureRecognizer>().First().Command?.CanExecute(null) == true, "More enabled");
            await app.Run(() => Tap(Find<View>(page, container)));
            return await app.WaitForPage<T>();
        }

        [Fact]
        public async Task CurrentStatusShowsASimpleUserTheInstrumentsOnly()
        {
            using var app = await AppHarness.Start(Settings(UserType.Simple));
            var page = await More<PlaceDetailCurrentStatusView>(app, await OpenPlace(app, "bilbao"), "CurrentStateMoreContainer");
            // Stations is filled only after the instruments load, so the rows are read after this
            // wait.
            await app.Until(() => page.ViewModel.Stations != null, "the instruments");

            var bundle = page.ViewModel.Bundle;
            // The bundle passed from the place names the station behind each value: one station
            // key serves surf, temperature and wind, another the sea level.
            Assert.Equal(("2136", "2136", "3110", "2136"), (bundle.SurfStation, bundle.TemperatureStation, bundle.SeaLevelStation, bundle.WindSpeedStation));
            // A simple user sees neither the tab grid nor the bottom container of the navigation
            // bar.
            Assert.Equal((false, false), await app.Run(() => (Find<View>(page, "GridTab").IsVisible, page.FindByName<CustomNavBar>("NavBar").NavigationBottomContainerVisible)));
            // Each row gives the instrument name, its type, the cadence span, whether the depth
            // shows, and the station image URL served by SIMO.
            var rows = await app.Run(() => Rows(Find<ListView>(page, "ListIntruments"), appearing: true).Select(c => (Text(c, "Name"), Text(c, "Title"), Span(c, "Cadence"),
                Find<View>(c, "DepthContainer").IsVisible, ((UriImageSource)Find<Image>(c, "Image").Source).Uri.AbsoluteUri)).ToList());
            Assert.Equal(new[] { ("Bilbao-Vizcaya", "Boya", "60 min", true, app.Server.SimoBaseUrl + "/img/station/2136.png"),
                ("Bilbao", "Mareografo", "5 min", false, app.Server.SimoBaseUrl + "/img/station/3110.png") }, rows);
            // The charts are never requested for a simple user.
            Assert.DoesNotContain("/simo/item/Location/101/charts", app.Server.Requests);
            Assert.Empty(await app.Alerts());
        }

        [Fact]
        public async Task CurrentStatusGraphicsFollowTheStationsUnitsAndReferenceAndTablesComeFromCma()
        {
            // Advanced, English, feet, knots and the chart-datum reference, so each appears in the
            // chart URLs and table values below.
            using var app = await AppHarness.Start(s => { Settings(UserType.Advanced)(s); s.SetSelectedLanguage(SupportedLanguages.English);
                s.SetSurfLevelHeightUnit("FEET"); s.SetWindVelocityUnit("KNOT"); s.SetSeaLevelReference(SeaLevelReference.CeroHidrografico); });
            var detail = await OpenPlace(app, "bilbao");
            // The waves card's value and the hour before the first space of its time label are
            // kept to find the matching table row later.
            var (surfCard, hour) = await app.Run(() => { var c = Find<Carousel>(detail, "PredictionsCarousel"); c.Position = 1; return (Text(c, "MainData"), Text(c, "Time").Split(' ')[0]); });
            var page = await More<PlaceDetailCurrentStatusView>(app, detail, "CurrentStateMoreContainer");
            await app.Run(() => Tap(Find<View>(page, "Graphics")));
            await app.Until(() => page.ViewModel.Graphics?.Any() == true, "the charts");

            var charts = await app.Run(() => page.ViewModel.Graphics.Select(g => g.FullScreenUrl.Substring(app.Server.SimoBaseUrl.Length)).ToList());
            // A unit parameter appears only on charts that have one: surf uses FEET and wind KNOT,
            // while the sea level chart stays in METER with datum=cHid for the chart-datum
            // reference, and both temperatures stay in CELSIUS_DEGREE.
            Assert.Equal(new[] { "/chart/rt/HsDir?station=2136&lang=en&unit0=FEET", "/chart/rt/TpTm02?station=2136&lang=en", "/chart/rt/Level?station=3110&lang=en&unit0=METER&datum=cHid",
                "/chart/rt/VvDir?station=2136&lang=en&unit0=KNOT", "/chart/rt/AirPresure?station=2136&lang=en", "/chart/rt/AirTemp?station=2136&lang=en&unit0=CELSIUS_DEGREE",
                "/chart/rt/WaterTemp?station=2136&lang=en&unit0=CELSIUS_DEGREE" }, charts);
            Assert.Equal(7, await app.Run(() => Find<StackLayout>(page, "GraphicsContainer").Children.Count));
            var graphic = await app.Run(() => page.ViewModel.Graphics.First());
            // The list URL is the full-screen URL with preview=1 inserted after the language.
            Assert.Equal(graphic.FullScreenUrl.Replace("&lang=en", "&lang=en&preview=1"), graphic.ListUrl);

            // Full screen: the chart's own activity, titled by the chart.
            await app.Run(() => { var cell = Find<StackLayout>(page, "GraphicsContainer").Children[0]; cell.FindByName<TapGestureRecognizer>("FullScreenTapGesture").SendTapped(cell); });
            await app.Until(() => Instrumentation.CurrentActivity is FullScreenActivity, "the full screen chart");
            // The new activity takes the chart's title, and its intent carries the full-screen URL
            // under TargetUrlKey.
            Assert.Equal((graphic.Title, graphic.FullScreenUrl), await app.Run(() => (Instrumentation.CurrentActivity.Title, Instrumentation.CurrentActivity.Intent.GetStringExtra(FullScreenActivity.TargetUrlKey))));
            // Finishing the full-screen activity returns to the current status page.
            await app.Run(() => Instrumentation.CurrentActivity.Finish());

            await app.Run(() => Tap(Find<View>(page, "Tables")));
            await app.Until(() => page.ViewModel.Predictions != null, "the tables");
            // Picks the table row whose Hour span equals the card's hour; its surf value must read
            // the same as the card.
            var row = await app.Run(() => Rows(Find<ListView>(page, "TableItemsList")).First(c => Span(c, "Hour") == hour));
            Assert.Equal(surfCard, await app.Run(() => Text(row, "SurfValue")));
            Assert.Matches(@"^\d+(\.\d)? kn$", await app.Run(() => Text(row, "WindValue")));
            // The tables come from CMA for the sea level station 3110.
            Assert.Contains(app.Server.Requests, r => r.StartsWith("/cma2/app/CMA/adhoc/station_data?station=3110&"));
            Assert.Empty(await app.Alerts());
        }

        /// <summary>
        /// Opens a place, switches to its predictions tab, and follows that tab's More link to the
        /// predictions page.
        /// </summary>
        static async Task<PlaceDetailPredictionView> OpenPredictions(AppHarness app, string search)
        {
            var detail = await OpenPlace(app, search);
            await app.Run(() => Tap(Find<View>(detail, "PredictionsTab")));
            return await More<PlaceDetailPredictionView>(app, detail, "PredictionMoreContainer");
        }

        [Fact]
        public async Task PredictionsShowASimpleUserTheModelsMapWithItsTwoPoints()
        {
            using var app = await AppHarness.Start(Settings(UserType.Simple));
            var page = await OpenPredictions(app, "bilbao");
            var map = await app.Run(() => Find<CustomMap>(page, "Map"));
            // The map renderer and its markers appear asynchronously, so the test polls for the
            // two model points.
            await app.Until(() => (Platform.GetRenderer(map) as CustomMapRenderer)?.Control.Map.Markers.Count == 2, "the two model points");

            // A simple user lands on TabCarousel position 2, the map, and the tab grid is hidden.
            Assert.Equal((2, false), await app.Run(() => (Find<TabbedViewControl>(page, "TabCarousel").Position, Find<View>(page, "GridTab").IsVisible)));
            var google = await app.Run(() => ((CustomMapRenderer)Platform.GetRenderer(map)).Control.Map);
            // The marker coordinates are exact, and each marker has a tinted bitmap icon.
            Assert.Equal(new[] { (43.5, -3.0), (43.38, -3.06) }, await app.Run(() => google.Markers.Select(m => (m.Position.Latitude, m.Position.Longitude)).ToArray()));
            Assert.All(await app.Run(() => google.Markers.ToList()), m => Assert.NotNull(m.Icon.Bitmap)); // tinted pins
            // The camera starts at zoom 9.
            Assert.Equal(9f, await app.Run(() => google.CameraPosition.Zoom));
            // The two pins keep their colours in the given order.
            Assert.Equal(new[] { "#FE4140", "#2ECC71" }, await app.Run(() => map.Pins.Select(p => p.HexColor).ToArray()));
            Assert.Contains("/simo/item/Location/101/pointsExtended?lang=es", app.Server.Requests);
            Assert.Empty(await app.Alerts());
        }

        [Fact]
        public async Task PredictionsGiveAnAdvancedUserChartsAndDayTablesFromTheHourlyRows()
        {
            using var app = await AppHarness.Start(Settings(UserType.Advanced));
            var page = await OpenPredictions(app, "málaga");
            await app.Until(() => page.ViewModel.Graphics?.Any() == true, "the charts");
            // Málaga's location key is 104; with default settings the charts use METER,
            // KILOMETER_PER_HOUR and the mean level datum nMed.
            Assert.Equal(new[] { "/chart/pred/HsDir?location=104&unit0=METER", "/chart/pred/TpTm02?location=104", "/chart/pred/Level?location=104&unit0=METER&datum=nMed",
                "/chart/pred/VvDir?location=104&unit0=KILOMETER_PER_HOUR" }, await app.Run(() => page.ViewModel.Graphics.Select(g => g.FullScreenUrl.Substring(app.Server.SimoBaseUrl.Length)).ToArray()));

            // The request count is recorded so that switching days can be shown to need no new
            // requests.
            var requests = app.Server.Requests.Count;
            await app.Run(() => Tap(Find<View>(page, "TablesTap")));
            await app.Until(() => page.ViewModel.SelectedDay != null, "the first day");
            var tables = await app.Run(() => page.FindByName<View>("TablesPredictionControl"));
            var picker = await app.Run(() => tables.FindByName<SelectionItem>("DateSelector").FindByName<Picker>("ItemsPicker"));
            var today = DateTime.Today;
            // The picker lists today as "Hoy" with its date, then the next two days by Spanish
            // weekday and date.
            Assert.Equal(new[] { $"Hoy ({today:dd-MM-yyyy})", $"{today.AddDays(1).ToString("dddd(dd-MM-yyyy)", new System.Globalization.CultureInfo("es"))}", $"{today.AddDays(2).ToString("dddd(dd-MM-yyyy)", new System.Globalization.CultureInfo("es"))}" },
                await app.Run(() => picker.ItemsSource.Cast<string>().ToArray()));
            Func<Task<string[]>> hours = () => app.Run(() => Rows(tables.FindByName<ListView>("TableItemsList")).Select(c => Span(c, "Hour") + " " + Text(c, "SurfValue")).ToArray());
            var first = await hours();
            // Each day lists 24 hourly rows from 00:00 to 23:00.
            Assert.Equal(Enumerable.Range(0, 24).Select(h => $"{h:00}:00"), first.Select(r => r.Substring(0, 5)));
            await app.Run(() => picker.SelectedIndex = 1);
            // The second day is taken as loaded once the first entry in PredictionsList is dated
            // tomorrow.
            await app.Until(() => page.ViewModel.PredictionsList.First().PredictionDate.Date == today.AddDays(1), "the second day");
            var second = await hours();
            Assert.Equal(24, second.Length);
            Assert.NotEqual(first, second);
            Assert.All(second, r => Assert.Matches(@"^\d\d:00 \d+(\.\d+)? m$", r));
            // An unchanged request count shows that the days are split from hourly rows already
            // loaded.
            Assert.Equal(requests, app.Server.Requests.Count);
            Assert.Empty(await app.Alerts());
        }

        [Fact]
        public async Task AFavouriteTheServerNoLongerKnowsKeepsNoValuesAndItsPlaceReportsTheHost()
        {
            // The unknown key 999 comes first so that its row is index 0, with Bilbao after it to
            // show refreshes still work.
            var (app, page, list) = await ShowFavorites(Place("999", "Puerto viejo", LocationType.Harbor), Place("101", "Bilbao", LocationType.City));
            using var _ = app;
            // Waits for Bilbao's values and for the 999 refresh to finish, whether it succeeded or
            // not.
            await app.Until(() => page.ViewModel.Favorites[1].WaveHeight.Ammount != null && !page.ViewModel.Favorites[0].IsBusy, "the refreshes");
            // The unknown favourite's row keeps "--" for all three values, and the tab itself
            // shows no alert.
            Assert.Equal("-- -- --", await app.Run(() => string.Join(" ", new[] { "WindSpeedValue", "WaveHeightValue", "SeaHeightValue" }.Select(n => Text(Rows(list)[0], n)))));
            Assert.Empty(await app.Alerts());

            await app.Run(() => Tap(Find<View>(Rows(list)[0], "MoreText").Parent as View));
            var detail = await app.WaitForPage<PlaceDetailView>();
            // Opening the unknown place makes the failed current-state load show one alert naming
            // the host.
            await app.Until(() => Platform.Alerts.Count > 0, "an alert");
            var alert = (await app.Alerts()).Single();
            Assert.Contains("127.0.0.1", alert.Message);
            // With no current state loaded, the predictions stay null and the More command cannot
            // execute.
            Assert.Equal((null, false), await app.Run(() => (detail.ViewModel.CurrentStatePredictions, Find<View>(detail, "CurrentStateMoreContainer").GestureRecognizers.OfType<TapGestureRecognizer>().First().Command.CanExecute(null))));
            Assert.Contains("/simo/seastate/harbor/999/extendedInfo?lang=es", app.Server.Requests);

            // The predictions tab still asks for its days after the current state failed.
            await app.Run(() => Tap(Find<View>(detail, "PredictionsTab")));
            await app.Until(() => Platform.Alerts.Count > 1, "a second alert");
            Assert.Contains("127.0.0.1", (await app.Alerts())[1].Message);
            Assert.Contains("/simo/seastate/harbor/999/hourly?lang=es", app.Server.Requests);
        }

        [Fact]
        public async Task AUnitChangedInConfigurationReloadsThePlaceWhenItShowsAgain()
        {
            using var app = await AppHarness.Start(Settings(UserType.Simple));
            var page = await OpenPlace(app, "bilbao");
            // Resets the carousel to the wind card every time, since other reads can move it.
            Func<string> wind = () => { var carousel = Find<Carousel>(page, "PredictionsCarousel"); carousel.Position = 0; return Text(carousel, "MainData"); };
            Assert.EndsWith(" km/h", await app.Run(wind));
            var main = await app.Run(() => (MainView)Application.Current.MainPage);
            await app.Run(() => main.CurrentPage = main.Children[4]);
            var options = await app.WaitForPage<OptionsView>();
            // Runs the Configuration option through the view model's command and awaits its
            // completion, so no tap is needed.
            await app.RunAsync(async () => await options.ViewModel.OptionCommand.Execute(ViewModels.OptionsViewModel.Options.Configuration));
            var config = await app.WaitForPage<ConfigurationView>();
            await app.Until(() => config.ViewModel.WindVelocityItems?.Count > 0, "the units");
            // Picking the KNOT unit on the view model saves it as the selected wind unit.
            await app.Run(() => config.ViewModel.SelectedWindVelocity = config.ViewModel.WindVelocityItems.Single(u => u.UnitTag == "KNOT"));
            await app.Run(() => main.CurrentPage = main.Children[1]);
            // Returning to Places makes the place show again and reload, and the wind must then
            // read in knots within 10 seconds.
            await app.Until(() => wind().EndsWith(" kn"), "the wind in knots", 10);
        }

        [Fact]
        public async Task ThePlaceReloadsBothTabsWhenTheConnectionComesBack()
        {
            using var app = await AppHarness.Start(Settings(UserType.Simple));
            var page = await OpenPlace(app, "bilbao");
            // The hourly predictions are not requested until the predictions tab is opened.
            Assert.DoesNotContain("/simo/seastate/city/101/hourly?lang=es", app.Server.Requests);
            // The connection drops and returns within one main-thread call.
            await app.Run(() => { try { CrossConnectivity.AirplaneMode = true; } finally { CrossConnectivity.AirplaneMode = false; } });
            // The reconnect loads the four prediction days even though that tab was never opened,
            // and fetches the current state a second time.
            await app.Until(() => page.ViewModel.PredictionItems?.Count == 4, "the predictions loaded too");
            Assert.Equal(2, app.Server.Requests.Count(r => r == "/simo/seastate/city/101/extendedInfo?lang=es"));
        }
    }
}
