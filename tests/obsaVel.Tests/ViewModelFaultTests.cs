using System.Linq;
using System.Net.Http;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Android.App;
using Newtonsoft.Json.Linq;
using obsaVel.Helpers;
using obsaVel.Models;
using obsaVel.ViewModels;
using obsaVel.Views;
using Xamarin.Forms;
using Xunit;
using static obsaVel.Tests.Ui;

namespace obsaVel.Tests
{
    // Faults of the first commit's view models, each seen through the running app.
    [Collection("Splat")]
    public class ViewModelFaultTests
    {
        [Fact]
        public async Task SeaStatusForecastDatesFollowTheChosenLayer()
        {
            using var app = await AppHarness.Start(s => s.SetTutorialDone(true));
            var preds = JObject.Parse(await new HttpClient().GetStringAsync(app.Server.SimoBaseUrl + "/alerts?lang=es"))["preds"];
            var page = await app.WaitForPage<SeaStatusView>();
            await app.Until(() => page.ViewModel.DateList?.Count == 3 && !page.ViewModel.IsBusy, "sea status loaded");
            await app.Run(() => Tap(page, "PredictionsTab"));
            await app.Run(() => Tap(page, "TapSeaLevelButton"));
            var seaLevel = Enumerable.Range(1, 3).Select(n => (string)preds[$"pred{n}-seaLevel-date"]).ToList();
            Assert.NotEqual((string)preds["pred1-surf-date"], seaLevel[0]);
            await app.Until(() => page.ViewModel.DateList?.SequenceEqual(seaLevel) == true, "the sea-level dates", 5);
            Assert.Equal(seaLevel[0], await app.Run(() => ((Label)page.FindByName<ContentView>("PredictionMarker").Content).Text));
        }

        [Fact]
        public async Task ConfigurationSelectsTheSavedAirUnitFromTheAirUnits()
        {
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetWindTemperatureUnit("FAHRENHEIT_DEGREE"); });
            await app.WaitForPage<SeaStatusView>();
            var vm = await app.Run(() => new ConfigurationViewModel());
            await app.RunAsync(async () => await vm.InitCommand.Execute());
            var (items, selected) = await app.Run(() => (vm.AirTemperatureUnitItems, vm.SelectedWindTemperature));
            Assert.Equal("FAHRENHEIT_DEGREE", selected?.UnitTag);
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
            Cell Row() => ((ITemplatedItemsView<Cell>)list).TemplatedItems.Cast<Cell>().Single();
            // Edit is tapped while the row is still to be refreshed; the refresh replaces the row's view model.
            await app.Run(() => Tap(page, "EditText"));
            await app.Run(() => Row().SendAppearing());
            await app.Until(() => page.ViewModel.Favorites[0].WaveHeight?.Ammount != null, "the refreshed values");
            Assert.True(await app.Run(() => Row().GetViewByName("DeleteText").IsVisible));
            await app.Run(() => { var row = (View)Row().GetViewByName("DeleteText").Parent; row.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(row); });
            await app.Until(() => page.ViewModel.Favorites.Count == 0, "the favourite deleted");
            Assert.Empty(Instrumentation.Errors);
        }
    }
}
