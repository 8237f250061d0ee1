/*
 * Drives the app through AppHarness from a Places search to a place's current status page and
 * checks the laid-out result: the bottom-row icons come out 50 wide and each chart cell's web view
 * loads its list URL once it has been sized. Every step either runs on the main thread or polls a
 * condition there, because layout, loading and page changes happen asynchronously after each
 * action.
 */
using System.Linq;
using System.Threading.Tasks;
using obsaVel.Helpers;
using obsaVel.Models;
using obsaVel.Views;
using obsaVel.Views.Places.Detail.CurrentStatus.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static obsaVel.Tests.Ui;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace obsaVel.Tests
{
    // The shown page laid out at the screen's size, as on a phone.
    [Collection("Splat")]
    public class LayoutTests
    {

        [Fact]
        public async Task TheCurrentStatusChartsLoadOnceLaidOut()
        {
            // The advanced user type is set because a simple user's current status page hides the
            // tab grid, so the Graphics tab could not be reached; a finished tutorial and Places
            // as the start screen put the search box up first.
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Places); s.SetUserType(UserType.Advanced); });
            var places = await app.WaitForPage<PlacesView>();
            await app.Run(() => places.ViewModel.SearchText = "bilbao");
            await app.Until(() => places.ViewModel.FilteredLocations?.Count > 0, "search results");
            await app.Run(() => places.FindByName<ListView>("FilteredList").SelectedItem = places.ViewModel.FilteredLocations[0]);
            var detail = await app.WaitForPage<PlaceDetailView>();
            // A tap is sent only once the More command can execute; a tap sent earlier would meet
            // a command that cannot run yet.
            await app.Until(() => Find<View>(detail, "CurrentStateMoreContainer").GestureRecognizers.OfType<TapGestureRecognizer>().First().Command?.CanExecute(null) == true, "More enabled");
            // The bottom row's icons are square at their requested height, whatever their content.
            await app.Until(() => Find<View>(detail, "TemperatureImage").Width == 50 && Find<View>(detail, "SeaLevelImage").Width == 50, "square icons");
            await app.Run(() => Tap(Find<View>(detail, "CurrentStateMoreContainer")));
            var page = await app.WaitForPage<PlaceDetailCurrentStatusView>();
            await app.Run(() => Tap(Find<View>(page, "Graphics")));
            await app.Until(() => page.ViewModel.Graphics?.Any() == true, "the charts");

            // Each chart's web view, once sized, loads the chart's list URL.
            await app.Until(() => Find<StackLayout>(page, "GraphicsContainer").Children.Count == page.ViewModel.Graphics.Count(), "the chart cells");
            var cells = await app.Run(() => Find<StackLayout>(page, "GraphicsContainer").Children.Cast<GraphicViewCellMini>().ToList());
            // GetRenderer can return null until a cell's web view has a renderer, so the
            // null-conditional keeps the poll running instead of throwing, and the condition holds
            // only when every cell's native URL equals its ListUrl.
            await app.Until(() => cells.All(c => ((WebViewRenderer)Platform.GetRenderer(c.FindByName<WebView>("WebView")))?.Control.Url == c.ViewModel.ListUrl), "the charts loaded");
            Assert.Equal(360, await app.Run(() => page.Width));
            Assert.Empty(await app.Alerts());
        }
    }
}
