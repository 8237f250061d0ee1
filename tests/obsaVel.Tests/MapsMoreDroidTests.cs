/*
 * Tests the Maps tab, the pages under More (profiles, configuration, contact, information), and
 * parts that belong to the Android head: native switches, web views, intents started for links and
 * mail, the info image button renderer, Back handling and the connectivity overlay. Each test
 * starts the app through AppHarness with its settings already saved, then reaches a page as a user
 * would through MainView's tabs and the More options. Changes are checked in three places: the
 * shown views, the settings saved to disk (Saved) and the requests the in-process server received.
 * Helpers at the top hold the navigation steps that several tests repeat.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using obsaVel.Droid;
using obsaVel.Droid.Renderers;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.ViewModels;
using obsaVel.Views;
using obsaVel.Views.Controls;
using Plugin.Connectivity;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static obsaVel.Tests.Ui;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace obsaVel.Tests
{
    // Maps, More (profiles, configuration, contact, information), the Android head's parts, and the mistakes each checks for.
    [Collection("Splat")]
    public class MapsMoreDroidTests
    {
        /// <summary>
        /// Returns the native Android switch behind a Forms Switch through its renderer, so a test
        /// can flip it as a finger would and watch the change reach the Forms side and the saved
        /// settings.
        /// </summary>
        static Android.Widget.Switch Native(Switch element) => ((SwitchRenderer)Platform.GetRenderer(element)).Control;

        /// <summary>
        /// Selects a MainView tab by index; the titles checked in the language test give the order
        /// 0 Sea state, 1 Places, 2 Favorites, 3 Maps, 4 More.
        /// </summary>
        static async Task<T> OpenTab<T>(AppHarness app, int tab) where T : Page
        {
            await app.Run(() => { var main = (MainView)Application.Current.MainPage; main.CurrentPage = main.Children[tab]; });
            return await app.WaitForPage<T>();
        }

        /// <summary>
        /// Opens the More tab, taps the view named by option and waits for the page that option
        /// shows.
        /// </summary>
        static async Task<T> OpenOption<T>(AppHarness app, string option) where T : Page
        {
            var options = await OpenTab<OptionsView>(app, 4);
            await app.Run(() => Tap(options.FindByName<View>(option)));
            return await app.WaitForPage<T>();
        }

        /// <summary>
        /// The reference picker's SelectedIndex stays below 0 until the configuration has been
        /// loaded into it, so callers read or set pickers only after this wait.
        /// </summary>
        static async Task<ConfigurationView> OpenConfiguration(AppHarness app)
        {
            var page = await OpenOption<ConfigurationView>(app, "Configuration");
            await app.Until(() => PickerOf(page, "SeaLevelReferenceSelector").SelectedIndex >= 0, "the configuration loaded");
            return page;
        }

        [Fact]
        public async Task EachMapLoadsInTheWebViewAndALinkOffTheListOpensTheBrowser()
        {
            // English is chosen so that each map URL ends with locale=en, as checked below.
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Maps); s.SetSelectedLanguage(SupportedLanguages.English); });
            var page = await app.WaitForPage<MapsView>();
            var picker = await app.Run(() => PickerOf(page, "MapTypeSelector"));
            // Six map types are expected; the loop below selects indexes 0 to 5.
            await app.Until(() => picker.Items.Count == 6, "the six maps");
            var web = await app.Run(() => ((WebViewRenderer)Platform.GetRenderer(page.FindByName<WebView>("MainWeb"))).Control);

            var urls = new List<string>();
            foreach (var i in Enumerable.Range(0, 6))
            {
                // Each selection must reach the native web view before the next is made; comparing
                // with the view model's MapUrl at the same index ties picker order to map order.
                await app.Run(() => picker.SelectedIndex = i);
                await app.Until(() => web.Url == page.ViewModel.MapTypes[i].MapUrl, "map " + i);
                urls.Add(web.Url);
            }
            // Takes each URL's optionId query value, so the list checks the map shown for each
            // picker index in order.
            Assert.Equal(new[] { "pred_oleaje_atl", "pred_oleaje_med", "pred_viento", "pred_corrientes", "pred_temperatura", "pred_salinidad" },
                urls.Select(u => u.Split("optionId=")[1].Split('&')[0]));
            Assert.All(urls, u => Assert.EndsWith("&aux=true&locale=en", u));

            const string link = "https://www.example.org/about";
            // A link off the map list must leave the web view on the last map, urls[5], and start
            // a VIEW intent for the link instead.
            await app.Run(() => web.ClickLink(link));
            Assert.Equal(urls[5], await app.Run(() => web.Url));
            Assert.Contains(Instrumentation.Started, i => i.Action == Intent.ActionView && i.Data.ToString() == link);
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task UnitsAndReferenceChosenInConfigurationShowInAPlacesValues()
        {
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Places); s.SetUserType(UserType.Advanced); });
            var places = await app.WaitForPage<PlacesView>();
            await app.Run(() => places.ViewModel.SearchText = "bilbao");
            await app.Until(() => places.ViewModel.FilteredLocations?.Count > 0, "Bilbao found");
            await app.Run(() => places.FindByName<ListView>("FilteredList").SelectedItem = places.ViewModel.FilteredLocations[0]);
            var detail = await app.WaitForPage<PlaceDetailView>();
            // Values reads the bottom row's three labels; Number parses the text before the first
            // space with the invariant culture, so "1.25 m" gives 1.25.
            string[] Values() => new[] { "SurfValue", "SeaLevelValue", "TemperatureValue" }.Select(name => Text(detail, name)).ToArray();
            double Number(string text) => double.Parse(text.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
            // The defaults are checked first so that the later suffixes prove the units really
            // changed.
            await app.Until(() => Values()[0].EndsWith(" m") && Values()[1].EndsWith(" m") && Values()[2].EndsWith(" ºC"), "Bilbao's values in m and ºC");
            var before = (await app.Run(Values)).Select(Number).ToArray();

            var config = await OpenConfiguration(app);
            Assert.False(await app.Run(() => config.FindByName<View>("DisableSeaLevel").IsVisible));
            // TideHeightSelector gets index 2 and the others index 1; the assertion below shows
            // these select feet, centimetres, Fahrenheit and the chart-datum reference, each saved
            // as soon as it is picked.
            await app.Run(() => new[] { "TideHeightSelector", "SeaLevelSelector", "SeaTemperatureSelector", "SeaLevelReferenceSelector" }.ToList()
                .ForEach(name => PickerOf(config, name).SelectedIndex = name == "TideHeightSelector" ? 2 : 1));
            Assert.Equal(("FEET", "CENTIMETER", "FAHRENHEIT_DEGREE", SeaLevelReference.CeroHidrografico), (Saved().SurfLevel, Saved().SeaLevel, Saved().SeaTemperature, Saved().SeaLevelReference));

            // Returns to the Places tab, whose stack still shows the place detail, and waits for
            // it to redraw with the new units.
            await OpenTab<PlaceDetailView>(app, 1);
            await app.Until(() => Values()[0].EndsWith(" ft") && Values()[1].EndsWith(" cm") && Values()[2].EndsWith(" ºF"), "the values in ft, cm and ºF");
            var after = (await app.Run(Values)).Select(Number).ToArray();
            // Bilbao's tide gauge: from its mean level up to its chart datum.
            var datum = SeaData.Data.Load().Station("3110").Datum;
            // The expected sea level in centimetres: the earlier metre value is moved by
            // NivelMedio, divided by 1000 so that it is in metres like the other terms, plus
            // CeroHidrografico minus CotaCero, then multiplied by 100.
            var level = (before[1] + datum.NivelMedio / 1000 + datum.CeroHidrografico - datum.CotaCero) * 100;
            // Feet are metres divided by 0.3048, so 1.0 m should read about 3.3 ft; the 0.1 margin
            // allows for the rounding of the shown values.
            Assert.InRange(after[0], before[0] / 0.3048 - 0.1, before[0] / 0.3048 + 0.1);
            Assert.InRange(after[1], level - 1, level + 1);
            // Fahrenheit is Celsius times 1.8 plus 32, so 20 ºC should read 68 ºF, give or take
            // 0.2 for the rounding.
            Assert.InRange(after[2], before[2] * 1.8 + 32 - 0.2, before[2] * 1.8 + 32 + 0.2);
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task ProfileSwitchesSaveTheUserTypeAndSimpleResetsTheReference()
        {
            // The app starts as an advanced user with the CeroRedmar reference, so that a change
            // to the simple type visibly resets the reference.
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetUserType(UserType.Advanced); s.SetSeaLevelReference(SeaLevelReference.CeroRedmar); });
            await app.WaitForPage<SeaStatusView>();
            var profiles = await OpenOption<ProfilesView>(app, "Profiles");
            var (simple, advanced) = await app.Run(() => (Native(profiles.FindByName<Switch>("SimpleSwitch")), Native(profiles.FindByName<Switch>("AdvancedSwitch"))));
            // The native switches start out matching the saved user type.
            Assert.Equal((false, true), await app.Run(() => (simple.Checked, advanced.Checked)));

            // Checking Simple alone must uncheck Advanced and save Simple with the reference set
            // back to NivelMedio.
            await app.Run(() => simple.Checked = true);
            Assert.False(await app.Run(() => advanced.Checked));
            Assert.Equal((UserType.Simple, SeaLevelReference.NivelMedio), (Saved().UserType, Saved().SeaLevelReference));

            await app.Run(() => profiles.Navigation.PopAsync());
            var config = await OpenConfiguration(app);
            // The configuration then shows the reset: picker index 0, the reference selector
            // disabled, and the DisableSeaLevel view shown.
            Assert.Equal((0, false, true), await app.Run(() => (PickerOf(config, "SeaLevelReferenceSelector").SelectedIndex,
                config.FindByName<SelectionItem>("SeaLevelReferenceSelector").IsEnabled, config.FindByName<View>("DisableSeaLevel").IsVisible)));
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task LanguageAndStartScreenChosenInConfigurationHoldAfterARestart()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            await app.WaitForPage<SeaStatusView>();
            var config = await OpenConfiguration(app);
            // Index 3 of the start-screen picker is saved as InitialView.Maps, as checked below.
            await app.Run(() => PickerOf(config, "InitialViewSelector").SelectedIndex = 3);
            // The current MainPage is kept so that the language change can be shown to replace it.
            var main = await app.Run(() => Application.Current.MainPage);
            // Index 2 of the language picker is English; picking it rebuilds the main page.
            await app.Run(() => PickerOf(config, "LanguageSelector").SelectedIndex = 2);

            // A new MainView in English, on the chosen start screen.
            await app.WaitForPage<MapsView>();
            Assert.NotSame(main, await app.Run(() => Application.Current.MainPage));
            var titles = new[] { "Sea state", "Places", "Favorites", "Maps", "More" };
            Assert.Equal(titles, await app.Run(() => ((MainView)Application.Current.MainPage).Children.Select(c => c.Title).ToArray()));
            Assert.Equal((SupportedLanguages.English, InitialView.Maps), (Saved().SelectedLanguage, Saved().InitialView));

            // The phone restarts the app on the same files: DroidCacheService gives the settings back.
            await app.Run(() => Instrumentation.CurrentActivity.Finish());
            await app.Until(() => Instrumentation.CurrentActivity == null, "the app closed");
            await Instrumentation.Launch(typeof(LauncherActivity));
            await app.WaitForPage<MapsView>();
            Assert.Equal(titles, await app.Run(() => ((MainView)Application.Current.MainPage).Children.Select(c => c.Title).ToArray()));
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task ContactAndInformationOpenTheMailAppOrSayThereIsNone()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            await app.WaitForPage<SeaStatusView>();
            var options = await OpenTab<OptionsView>(app, 4);
            await app.Run(() => Tap(options.FindByName<View>("Contact")));
            // The Contact option must start an intent whose data is a mailto URI; the poll looks
            // through every intent started so far.
            await app.Until(() => Instrumentation.Started.Any(i => i.Data?.ToString() == "mailto:support@app-help.example"), "the mail app");

            var information = await OpenOption<InformationView>(app, "Information");
            // The Information page's tutorial step has its own contact tap recogniser, fired
            // directly here, and its mailto address differs from the Contact option's.
            await app.Run(() => information.FindByName<Views.Tutorial.Controls.StepThree>("Tutorial").FindByName<TapGestureRecognizer>("ContactTap").SendTapped(null));
            await app.Until(() => Instrumentation.Started.Any(i => i.Data?.ToString() == "mailto:support@harbour-authority.example"), "the mail app from Information");
            Assert.Empty(await app.Alerts());

            // A phone with no mail app.
            await app.Run(() => information.Navigation.PopAsync());
            // Without a mailto handler the same Contact tap cannot open a mail app and must show
            // the sendMailError alert; the finally block puts the handler back for the tests that
            // follow.
            Instrumentation.OtherApps.Remove("mailto");
            try
            {
                await app.Run(() => Tap(options.FindByName<View>("Contact")));
                await app.Until(() => Platform.Alerts.Any(a => a.Message == ApplicationLocal.sendMailError), "the no-mail-app alert");
            }
            finally { Instrumentation.OtherApps.Add("mailto"); }
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task TheInfoImageButtonShowsHintsSizedByTheTextMeterAndBackClosesThem()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            var page = await app.WaitForPage<SeaStatusView>();
            await app.Until(() => !string.IsNullOrEmpty(page.ViewModel.Updated), "the sea status loaded");
            // PerformClick on the native button goes through the custom renderer, so the test
            // covers the renderer's click handling as well as the Forms command.
            var button = await app.Run(() => ((DroidSimpleImageButtonRenderer)Platform.GetRenderer(page.FindByName<SimpleImageButton>("TapInfo"))).Control);
            await app.Run(() => button.PerformClick());
            var help = await app.WaitForPage<HelpView>();
            var hints = await app.Run(() => help.ViewModel.Hints);
            // The sea status help has three hints; the second one is reused below.
            Assert.Equal(3, hints.Count);

            // The same hint over three lines of the 360-dp screen is lifted two lines (of 12.5 sp) higher above its anchor.
            var longHint = new HelpHint(hints[1].Point, string.Concat(Enumerable.Repeat(hints[1].Text + " ", 3)));
            await app.RunAsync(() => Locator.Current.GetService<Contracts.INavigationService>()
                .ShowPopUp<HelpViewModel, HelpBundle>(new HelpBundle(new List<HelpHint> { hints[1], longHint }, HelpViewType.PlaceDetail)));
            var twice = await app.WaitForPage<HelpView>();
            var tops = await app.Run(() => twice.FindByName<Grid>("OverlayGrid").Children.OfType<GradientLabel>().Select(l => l.Margin.Top).ToList());
            // Two extra lines of 12.5 sp at 1.2 line height lift it by 2 × 12.5 × 1.2 = 30, with 1
            // of margin for rounding.
            Assert.InRange(tops[0] - tops[1], 2 * 12.5 * 1.2 - 1, 2 * 12.5 * 1.2 + 1);

            // Back closes the popups first, one at a time.
            await app.Run(() => Instrumentation.CurrentActivity.OnBackPressed());
            Assert.Same(help, await app.Run(() => AppHarness.TopPage));
            await app.Run(() => Instrumentation.CurrentActivity.OnBackPressed());
            Assert.Same(page, await app.Run(() => AppHarness.TopPage));
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task BackLeavesAPushedPageThenTheApp()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            await app.WaitForPage<SeaStatusView>();
            await OpenOption<ProfilesView>(app, "Profiles");
            var activity = Instrumentation.CurrentActivity;
            // Back on a page pushed from More pops it and keeps the activity running; Back again
            // on the tab root finishes the activity.
            await app.Run(() => activity.OnBackPressed());
            await app.WaitForPage<OptionsView>();
            Assert.False(activity.IsFinishing);
            await app.Run(() => activity.OnBackPressed());
            Assert.True(activity.IsFinishing);
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task AnEmptySearchShowsNoListAndBackClosesTheResults()
        {
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Places); });
            var page = await app.WaitForPage<PlacesView>();
            var (list, searcher) = await app.Run(() => (page.FindByName<ListView>("FilteredList"), page.FindByName<SearchBar>("Searcher")));
            await app.Until(() => page.ViewModel.MapLocations?.Count > 0, "the places loaded");
            // Only "bil" shows the list, while blank text and a search with no match ("  zzz ")
            // hide it; alternating with "bil" makes every hidden case follow a shown list.
            foreach (var text in new[] { "bil", "   ", "bil", "  zzz ", "bil" })
            {
                await app.Run(() => searcher.Text = text);
                await app.Until(() => list.IsVisible == (text == "bil"), $"the results for \"{text}\"");
            }
            // Back while results are up closes them and the dimming background and does not finish
            // the activity.
            await app.Run(() => Instrumentation.CurrentActivity.OnBackPressed());
            Assert.False(await app.Run(() => list.IsVisible || page.FindByName<View>("BackgroundFilter").IsVisible));
            Assert.False(Instrumentation.CurrentActivity.IsFinishing);
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task WithoutConnectionTheOverlayShowsAndATapOnItReloads()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            var page = await app.WaitForPage<SeaStatusView>();
            await app.Until(() => !string.IsNullOrEmpty(page.ViewModel.Updated) && !page.ViewModel.IsBusy, "the sea status loaded");
            var message = await app.Run(() => ApplicationLocal.noConnectionErrorMessage);
            // Notice finds the one label with the no-connection text, or null if there is none.
            // Shown holds only when the view and every View ancestor are visible, and the
            // recursion stops at the first parent that is not a View.
            Label Notice() => page.Descendants().OfType<Label>().SingleOrDefault(l => l.Text == message);
            bool Shown(View v) => v.IsVisible && (v.Parent is not View parent || Shown(parent));
            try
            {
                await app.Run(() => CrossConnectivity.AirplaneMode = true);
                await app.Until(() => Notice() is Label notice && Shown(notice), "the no-connection overlay");
                // The alerts requests are counted before the tap, so a higher count afterwards
                // proves the tap reloaded the page.
                var (notice, asked) = (await app.Run(Notice), app.Server.Requests.Count(r => r.StartsWith("/simo/alerts")));
                await app.Run(() => Tap(notice));
                await app.Until(() => app.Server.Requests.Count(r => r.StartsWith("/simo/alerts")) > asked, "the page reloading");

                await app.Run(() => CrossConnectivity.AirplaneMode = false);
                await app.Until(() => !Shown(notice), "the overlay gone");

                // Back online the page reloads, and the connection drops again before the reload ends.
                await app.Run(() => { CrossConnectivity.AirplaneMode = true; CrossConnectivity.AirplaneMode = false; CrossConnectivity.AirplaneMode = true; });
                await app.Until(() => !page.ViewModel.IsBusy && notice.Text == message && Shown(notice), "the no-connection overlay after the reload", 5);
            }
            finally { await app.Run(() => CrossConnectivity.AirplaneMode = false); }
            Assert.Empty(await app.Alerts());
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task AServerErrorShowsAnAlertNamingTheHost()
        {
            // The settings action runs after Start has set the SIMO base URL, so appending "/gone"
            // here sends every SIMO call to a path the server cannot answer.
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); ApiCommon.SimoBaseUrl += "/gone"; });
            await app.WaitForPage<SeaStatusView>();
            await app.Until(() => Platform.Alerts.Any(), "an alert");
            var expected = await app.Run(() => (ApplicationLocal.communitacionErrorTitle, string.Format(ApplicationLocal.communitacionErrorMessageFormat, "127.0.0.1")));
            // The full load and the partial one its end sets off each say so.
            Assert.All(await app.Alerts(), alert => Assert.Equal(expected, (alert.Title, alert.Message)));
            Assert.Empty(Instrumentation.Errors);
        }
    }
}
