/*
 * Starts the app through AppHarness and checks the first page shown. A fresh install should show
 * the tutorial; once the tutorial is done, MainView should open on the saved tab. Both tests also
 * check that no errors were recorded.
 */
using System.Threading.Tasks;
using Android.App;
using obsaVel.Models;
using obsaVel.Views;
using Xamarin.Forms;
using Xunit;

namespace obsaVel.Tests
{
    [Collection("Splat")]
    public class StartTests
    {
        [Fact]
        public async Task AFreshInstallShowsTheTutorial()
        {
            using var app = await AppHarness.Start();
            await app.WaitForPage<TutorialView>();
            Assert.Empty(Instrumentation.Errors);
        }

        [Fact]
        public async Task WithTheTutorialDoneMainViewOpensOnTheSavedInitialTab()
        {
            using var app = await AppHarness.Start(s => { s.SetTutorialDone(true); s.SetInitialView(InitialView.Places); });
            await app.WaitForPage<PlacesView>();
            // Children[1] is the tab expected when InitialView.Places is saved.
            Assert.True(await app.Run(() => Application.Current.MainPage is MainView main && main.CurrentPage == main.Children[1]));
            Assert.Empty(Instrumentation.Errors);
        }
    }
}
