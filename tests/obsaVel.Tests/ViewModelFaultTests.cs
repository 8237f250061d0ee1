/*
 * Runs xUnit tests that start the whole app through AppHarness, drive pages and view models on the
 * main thread with Run and RunAsync, and wait for outcomes with Until and WaitForPage. Several
 * tests wrap the registered ISimoService in SimoAnswers, a DispatchProxy that edits one method's
 * task result so a view model meets a gapped server answer. Others check navigation from a view
 * model, release of a popped page, forecast dates per layer, unit selection and edit mode in the
 * favourites list. The Splat collection keeps these tests from running in parallel, since
 * Locator.Current is process-wide.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json.Linq;
using obsaVel.Contracts.Services;
using obsaVel.Helpers;
using obsaVel.Managers;
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;
using obsaVel.ViewModels;
using obsaVel.Views;
using Splat;
using Xamarin.Forms;
using Xunit;
using static obsaVel.Tests.Ui;

namespace obsaVel.Tests
{
    // Faults of the first commit's view models, each seen through the running app.
    [Collection("Splat")]
    public class ViewModelFaultTests
    {
        // Hands each call on to the app's own SimoService; the named method's answer passes through change first.
        public class SimoAnswers : DispatchProxy
        {
            /// <summary>
            /// The real service, read from Splat's Locator when the proxy is built; every call goes
            /// on to it.
            /// </summary>
            ISimoService inner;
            string method;
            Func<object, object> change;

            /// <summary>
            /// Create returns the proxy typed as ISimoService, and the cast through object reaches
            /// the SimoAnswers instance behind it so its fields can be set. The inner service is
            /// looked up at this moment, so this must run after the app has registered its
            /// services, as the tests do after starting the app.
            /// </summary>
            public static ISimoService Around(string method, Func<object, object> change)
            {
                var proxy = Create<ISimoService, SimoAnswers>();
                var answers = (SimoAnswers)(object)proxy;
                (answers.inner, answers.method, answers.change) = (Locator.Current.GetService<ISimoService>(), method, change);
                return proxy;
            }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                // Only the name is compared, so every overload with that name is changed. For
                // async methods the answer is the returned Task, which is why change receives the
                // task and must return a task of the same type.
                var answer = targetMethod.Invoke(inner, args);
                return targetMethod.Name == method ? change(answer) : answer;
            }
        }

        static async Task<AppHarness> StartOnSeaStatus()
        {
            // The tutorial flag and the Simple user type are set before start, and the helper then
            // waits until SeaStatusView is shown.
            var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetUserType(UserType.Simple); });
            await app.WaitForPage<SeaStatusView>();
            return app;
        }

        [Fact]
        public async Task ChartsLeaveOutAStationListWhoseFirstEntryIsMissing()
        {
            using var app = await StartOnSeaStatus();
            // Bilbao's air temperature list starts with a null entry.
            var simo = SimoAnswers.Around(nameof(ISimoService.GetSeaStatusExtendedPredictions), answer => ((Task<SeaStatusExtendedResponse>)answer)
                .ContinueWith(t => { t.Result.AirTemp[0] = null; return t.Result; }));
            var bilbao = new BaseLocation { Key = "101", LocationType = LocationType.City };
            // Run yields a task of the GetGraphics task, hence the double await. Each expected
            // name is the last path segment of a chart URL with its query dropped; for example, a
            // URL ending "/HsDir?x=1" gives "HsDir". The six charts must stay in this order, and
            // none may be made for the gapped list.
            var charts = await await app.Run(() => new GraphicsManager(simo).GetGraphics(bilbao, CancellationToken.None));
            Assert.Equal(new[] { "HsDir", "TpTm02", "Level", "VvDir", "AirPresure", "WaterTemp" }, charts.Select(c => c.FullScreenUrl.Split('?')[0].Split('/').Last()));
        }

        [Fact]
        public async Task TheModelsMapKeepsTheSiwanaPointWhenTheNivmarPointIsMissing()
        {
            using var app = await StartOnSeaStatus();
            // Nivmar is cleared from the stations answer. The view model must still place a map
            // point whose first entry has colour #FE4140, and must raise no alert.
            var simo = SimoAnswers.Around(nameof(ISimoService.GetPredictionStationsInfo), answer => ((Task<PredictionStationInfoServiceResponse>)answer)
                .ContinueWith(t => { t.Result.Content.Market.Nivmar = null; return t.Result; }));
            var vm = await app.Run(() => new PlaceDetailPredictionViewModel(apiService: simo)
                { Bundle = new PlaceDetailPredictionBundle(new BaseLocation { Key = "101", LocationType = LocationType.City }, null, null) });
            // Execute gives an observable; System.Reactive lets it be awaited to completion on the
            // main thread.
            await app.RunAsync(async () => await vm.InitCommand.Execute());
            Assert.Equal("#FE4140", await app.Run(() => vm.MapLocations?.First().HexColor));
            Assert.Empty(await app.Alerts());
        }

        [Fact]
        public async Task ATypeTabChosenBeforeThePlacesLoadFiltersTheMap()
        {
            using var app = await StartOnSeaStatus();
            var vm = await app.Run(() => new PlacesViewModel());
            // The tab is chosen before InitCommand loads the places, so the filter has to reach
            // the list that arrives afterwards.
            await app.RunAsync(async () => { await vm.TabCommand.Execute(PlacesViewModel.TabOptions.Beaches); await vm.InitCommand.Execute(); });
            // Passes once the map holds at least one location and every location is a beach or a
            // user place, within the limit of 5 given to Until.
            await app.Until(() => vm.MapLocations.Any() && vm.MapLocations.All(l => l.LocationType == LocationType.Beach || l.LocationType == LocationType.User), "beaches alone", 5);
        }

        [Fact]
        public async Task AnOptionChosenInTheViewModelOpens()
        {
            using var app = await StartOnSeaStatus();
            // Selects MainView's fifth tab, which the next line expects to show OptionsView.
            await app.Run(() => { var main = (MainView)Application.Current.MainPage; main.CurrentPage = main.Children[4]; });
            var options = await app.WaitForPage<OptionsView>();
            // The property is set directly rather than through a tap, so the navigation must come
            // from the view model itself.
            await app.Run(() => options.ViewModel.SelectedOption = OptionsViewModel.Options.Information);
            await app.WaitForPage<InformationView>(5);
        }

        // Opens Bilbao from the places list and goes back; only weak references to the page and its view model are kept.
        static async Task<(WeakReference, WeakReference)> OpenAndClosePlace(AppHarness app, PlacesView places)
        {
            // Choosing a map location is what opens PlaceDetailView.
            await app.Run(() => places.ViewModel.SelectedLocation = places.ViewModel.MapLocations.First(l => l.Key == "101"));
            var page = await app.WaitForPage<PlaceDetailView>();
            await app.Until(() => page.ViewModel.CurrentStateAemetPrediction != null && !page.ViewModel.IsBusy, "the place loaded");
            await app.Run(() => page.Navigation.PopAsync());
            await app.WaitForPage<PlacesView>();
            // The strong references stay inside this method, so only the weak references reach the
            // caller.
            return (new WeakReference(page), new WeakReference(page.ViewModel));
        }

        [Fact]
        public async Task AClosedPlaceAndItsViewModelAreFreed()
        {
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Places); });
            var places = await app.WaitForPage<PlacesView>();
            await app.Until(() => places.ViewModel.MapLocations?.Count > 0 && !places.ViewModel.IsBusy, "places loaded");
            var (page, viewModel) = await OpenAndClosePlace(app, places);
            // Repeats collection up to 60 times, with about six seconds of delays in all, and
            // stops as soon as both objects are gone.
            for (var i = 0; i < 60 && (page.IsAlive || viewModel.IsAlive); i++)
            {
                await app.Run(() => true); // the main thread's last task may still hold what it ran
                GC.Collect();
                GC.WaitForPendingFinalizers();
                await Task.Delay(100);
            }
            Assert.False(page.IsAlive, "the page is still held");
            Assert.False(viewModel.IsAlive, "the view model is still held");
        }

        [Fact]
        public async Task SeaStatusForecastDatesFollowTheChosenLayer()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            // Reads the forecast dates straight from the test server's alerts answer, to compare
            // them with what the view shows.
            var preds = JObject.Parse(await new HttpClient().GetStringAsync(app.Server.SimoBaseUrl + "/alerts?lang=es"))["preds"];
            var page = await app.WaitForPage<SeaStatusView>();
            // Three dates and an idle view model mean the first load is done before the layer
            // changes.
            await app.Until(() => page.ViewModel.DateList?.Count == 3 && !page.ViewModel.IsBusy, "sea status loaded");
            await app.Run(() => Tap(page, "PredictionsTab"));
            await app.Run(() => Tap(page, "TapSeaLevelButton"));
            var seaLevel = Enumerable.Range(1, 3).Select(n => (string)preds[$"pred{n}-seaLevel-date"]).ToList();
            // If the first sea-level date equalled the first surf date, the later checks could not
            // tell the layers apart.
            Assert.NotEqual((string)preds["pred1-surf-date"], seaLevel[0]);
            await app.Until(() => page.ViewModel.DateList?.SequenceEqual(seaLevel) == true, "the sea-level dates", 5);
            // The marker label must show the first sea-level date.
            Assert.Equal(seaLevel[0], await app.Run(() => ((Label)page.FindByName<ContentView>("PredictionMarker").Content).Text));
        }

        [Fact]
        public async Task ConfigurationSelectsTheSavedAirUnitFromTheAirUnits()
        {
            // Fahrenheit is saved as the air unit before start, so Init has to read it back from
            // settings.
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetWindTemperatureUnit("FAHRENHEIT_DEGREE"); });
            await app.WaitForPage<SeaStatusView>();
            var vm = await app.Run(() => new ConfigurationViewModel());
            await app.RunAsync(async () => await vm.InitCommand.Execute());
            var (items, selected) = await app.Run(() => (vm.AirTemperatureUnitItems, vm.SelectedWindTemperature));
            Assert.Equal("FAHRENHEIT_DEGREE", selected?.UnitTag);
            // The selection must also be found among AirTemperatureUnitItems under xUnit's default
            // equality, not only carry the right tag.
            Assert.Contains(selected, items);
        }

        [Fact]
        public async Task AFavouriteRefreshedInEditModeStaysInEditMode()
        {
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Favorites);
                s.SetFavorite(new BaseLocation { Key = "101", Name = "Bilbao", LocationType = LocationType.City }, true); });
            var page = await app.WaitForPage<FavoritesView>();
            await app.Until(() => page.ViewModel.Favorites?.Count == 1, "the favourite");
            var list = await app.Run(() => page.FindByName<ListView>("Favorites"));
            // Row reads the single cell the ListView holds now. It is called again after each
            // step, because the refresh can replace the cell.
            Cell Row() => ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>().Single();
            // Edit is tapped while the row is still to be refreshed; the refresh replaces the row's view model.
            await app.Run(() => Tap(page, "EditText"));
            // Sending Appearing to the cell is what starts the row's refresh here.
            await app.Run(() => Row().SendAppearing());
            await app.Until(() => page.ViewModel.Favorites[0].WaveHeight?.Ammount != null, "the refreshed values");
            // DeleteText being visible on the refreshed row shows that edit mode outlived the
            // refresh.
            Assert.True(await app.Run(() => Row().GetViewByName("DeleteText").IsVisible));
            // Fires the first tap gesture on the delete control's parent, as a user's touch would.
            await app.Run(() => { var row = (View)Row().GetViewByName("DeleteText").Parent; row.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row); });
            await app.Until(() => page.ViewModel.Favorites.Count == 0, "the favourite deleted");
            // The app's instrumentation must have recorded no error during the refresh and the
            // delete.
            Assert.Empty(Instrumentation.Errors);
        }
    }
}
