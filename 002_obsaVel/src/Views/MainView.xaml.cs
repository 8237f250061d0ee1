/*
 * Runs the app's tabbed main screen. Each tab starts as a navigation page holding only an
 * EmptyPage placeholder, and that placeholder is swapped for the real page, built by its view
 * model, once the tab becomes current. Loading is triggered in three ways: when the binding
 * context changes (which also picks the start tab from the session manager), when the tab changes
 * while the view is visible, and by the internal SetCurrentPage call. Every request cancels the
 * previous one through one shared CancellationTokenSource, so a superseded load stops at its next
 * cancellation check. Back presses go first to the inner page.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using obsaVel.Services;
using obsaVel.ViewModels;

using Splat;

using obsaVel.Contracts;

namespace obsaVel.Views
{
    public partial class MainView : BaseTabbedPage<MainViewModel>
    {
        bool shouldSetCurrentPage;
        /// <summary>
        /// Replaced on every load request after cancelling the old source, so only the newest
        /// request keeps a live token.
        /// </summary>
        CancellationTokenSource setCurrentPageTCS;

        public MainView()
        {
            App.StartTimer("MainView.Ctor");
            InitializeComponent();
            // Lays out the tab content inside the iOS safe area.
            On<iOS>().SetUseSafeArea(true);
            App.StopTimer("MainView.Ctor");

            shouldSetCurrentPage = true;
        }

        public MainView(bool shouldSetCurrentPage)
        {
			App.StartTimer("MainView.Ctor");
			InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
			App.StopTimer("MainView.Ctor");

            this.shouldSetCurrentPage = shouldSetCurrentPage;
        }

		protected override void OnAppearing()
        {
			base.OnAppearing();

            // Subscribed here and removed in OnDisappearing. Tab changes while the view is hidden
            // trigger no loading, and repeated appearances don't add duplicate handlers.
            CurrentPageChanged += Handle_CurrentPageChanged;
        }

        protected override void OnDisappearing()
        {
			base.OnDisappearing();
         
            CurrentPageChanged -= Handle_CurrentPageChanged;
        }

        protected override async void OnBindingContextChanged()
        {
            App.StartTimer("MainView.OnBindingContextChanged");
            base.OnBindingContextChanged();

            var sessionManager = Locator.Current.GetService<ISessionManager>();
            if (sessionManager != null)
            {
                // Maps the stored preference to a tab index: Places is 1, Favorites is 2 and Maps
                // is 3. SeaStatus leaves whichever tab is already current.
                switch (sessionManager.GetInitialView())
                {
                    case Models.InitialView.Places:
                        CurrentPage = Children[1];
                        break;
                    case Models.InitialView.Favorites:
                        CurrentPage = Children[2];
                        break;
                    case Models.InitialView.Maps:
                        CurrentPage = Children[3];
                        break;
                    case Models.InitialView.SeaStatus:
                        break;
                }

                // Cancels any pending load before loading the page for the tab chosen above.
                setCurrentPageTCS?.Cancel();
                setCurrentPageTCS = new CancellationTokenSource();

                await SetCurrentPage(false, setCurrentPageTCS.Token);
            }
            App.StopTimer("MainView.OnBindingContextChanged");
        }

        internal async Task SetCurrentPage()
        {
            setCurrentPageTCS?.Cancel();
            setCurrentPageTCS = new CancellationTokenSource();

            await SetCurrentPage(false, setCurrentPageTCS.Token);
        }

		/// <summary>
		/// Acts only when the current tab is a NavigationPage whose stack holds exactly one
		/// EmptyPage. An already loaded tab is therefore never rebuilt, and any other tab is left
		/// unchanged.
		/// </summary>
		public async Task SetCurrentPage(bool isTransition, CancellationToken token)
        {
            try
            {
                var currentPage = base.CurrentPage;
                var navigationPage = currentPage as Xamarin.Forms.NavigationPage;
                if (navigationPage != null &&
                    navigationPage.Navigation.NavigationStack.Count == 1 &&
                    navigationPage.Navigation.NavigationStack.First() is EmptyPage)
                {
                    // Replace
                    Xamarin.Forms.Page newPage = null;
                    // Picks the view model by which named tab is current. A tab matching none of
                    // them leaves newPage null and returns below.
                    if (CurrentPage == SeaStatusNav)
                    {
                        newPage = (new SeaStatusViewModel()).GetView();
                    }
                    else if (CurrentPage == PlacesNav)
                    {
                        newPage = new PlacesViewModel().GetView();
                    }
                    else if (CurrentPage == FavoritesNav)
                    {
                        newPage = new FavoritesViewModel().GetView();
                    }
                    else if (CurrentPage == MapsNav)
                    {
                        newPage = new MapsViewModel().GetView();
                    }
                    else if (CurrentPage == MoreNav)
                    {
                        newPage = new OptionsViewModel().GetView();
                    }

                    if (newPage == null)
                    {
                        return;
                    }

                    token.ThrowIfCancellationRequested();

                    // Cancellation is checked before and after this 333 ms pause. A request
                    // replaced during the wait throws, the catch blocks drop the exception, and
                    // the navigation stack is left untouched.
                    await Task.Delay(333);

                    token.ThrowIfCancellationRequested();

                    // On iOS the new page is inserted under the placeholder and the placeholder is
                    // popped, so the new page becomes the stack root. Other platforms push it on
                    // top, leaving the EmptyPage beneath.
                    if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.iOS)
                    {
                        var emptyPage = CurrentPage.Navigation.NavigationStack.First();
                        navigationPage.Navigation.InsertPageBefore(newPage, emptyPage);
                        await CurrentPage.Navigation.PopAsync();
                    }
                    else
                    {
                        await navigationPage.Navigation.PushAsync(newPage);
                    }
                }
            }
            catch (TaskCanceledException)
            {

            }
            catch (Exception)
            {
			}
        }

        /// <summary>
        /// A tab switch cancels any pending load and starts one for the newly selected tab.
        /// </summary>
        private async void Handle_CurrentPageChanged(object sender, EventArgs e)
        {
            setCurrentPageTCS?.Cancel();
            setCurrentPageTCS = new CancellationTokenSource();

            await SetCurrentPage(true, setCurrentPageTCS.Token);
        }

        protected override bool OnBackButtonPressed()
        {
            // If the inner page implements IMainPageView, its OnBackRequested result decides
            // whether the press is consumed. Otherwise the default handling applies.
            var currentPage = GetCurrentPage() as IMainPageView;
            if (currentPage != null)
            {
                return currentPage.OnBackRequested();
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Returns the visible page of a navigation-page tab, or the tab itself when it isn't a
        /// NavigationPage.
        /// </summary>
        Xamarin.Forms.Page GetCurrentPage()
        {
            // Could be 2 levels deep (MainView-> TabView -> NavigationPage (if its not an EmptyPage)
            if (CurrentPage is Xamarin.Forms.NavigationPage currentPage)
            {
                return currentPage.CurrentPage;
            }

            return CurrentPage;
        }
    }
}
