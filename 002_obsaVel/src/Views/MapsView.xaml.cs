/*
 * Shows a web map in a WebView and keeps it in step with the view model. On activation it runs
 * LoadCommand if no map types are loaded, binds the selector both ways, and points the WebView at
 * each newly selected map's URL. Navigation handlers are attached only while the page is visible.
 * The view model decides which URLs stay in the view; others are cancelled and opened externally.
 * After each navigation the busy state is cleared after a delay, and failures raise an alert.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using obsaVel.Locales;
using obsaVel.ViewModels;
using ReactiveUI;
using Splat;
using Xamarin.Forms;

namespace obsaVel.Views
{
    public partial class MapsView : BaseView<MapsViewModel>, IMainPageView
    {
        /// <summary>
        /// Holds the last URL that MainWebOnNavigating allowed, so selecting the map already shown
        /// does not reload it.
        /// </summary>
        private string _currentUrl = "";

        public MapsView()
        {


            InitializeComponent();
            MainWeb.Source = new UrlWebViewSource { Url = "https://maps.example/#/predictionWidget?optionId=pred_oleaje_atl&var=NADA&modelo=ninguno&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true" };
            this.WhenActivated(disposables =>
            {
                // Runs LoadCommand only when the command exists and the list is null or empty, so
                // reactivating the view with maps already loaded does not load them again.
                this.WhenAnyValue(v => v.ViewModel.LoadCommand, v => v.ViewModel.MapTypes)
                    .Where(x => x.Item1 != null && (x.Item2 == null || !x.Item2.Any()))
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.LoadCommand)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.MapTypes, v => v.MapTypeSelector.ItemsSource)
                    .DisposeWith(disposables);

                // SelectedItem is typed as object, so values going back to the view model are cast
                // to MapSelectableItems.
                this.Bind(ViewModel, vm => vm.MapSelected, v => v.MapTypeSelector.SelectedItem,
                        v => v, v => (MapSelectableItems)v)
                    .DisposeWith(disposables);

                this.WhenAnyValue(v => v.ViewModel.MapSelected)
                    .Where(x => x != null)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(async map =>
                    {
                        if (_currentUrl.Equals(map.MapUrl)) return;

                        MainWeb.Source = map.MapUrl;

                    })
                    .DisposeWith(disposables);
            });
        }

        private void MainWebOnNavigating(object sender, WebNavigatingEventArgs e)
        {

            var url = e.Url;
            var canceledPrefix = "";

            // If the URL is allowed, it is recorded as current; otherwise navigation is cancelled,
            // the URL is handed to the external view, and the log line is tagged "-Canceled-".
            if (ViewModel.CanNavigateToUrl(url))
            {
                _currentUrl = url;
            }
            else
            {
                canceledPrefix = "-Canceled-";
                ViewModel.OpenInExternalWebView(url);
                e.Cancel = true;
            }
            _logger.Write($"Navigating {canceledPrefix} {url}", LogLevel.Info);
        }

        private async void MainWebOnNavigated(object sender, WebNavigatedEventArgs e)
        {
            _logger.Write($"Navigated {e.Url}", LogLevel.Info);
            _logger.Write($"Navigated {e.Result.ToString()}", LogLevel.Info);

            // Waits five seconds before hiding the indicator and clearing IsBusy, whatever the
            // navigation result.
            await Task.Delay(5000);

            ActivityIndicator.IsVisible = false;
            ViewModel.IsBusy = false;

            if (e.Result == WebNavigationResult.Failure || e.Result == WebNavigationResult.Timeout)
            {

                var loadErrorMessage = string.Format(ApplicationLocal.communitacionErrorMessageFormat, "mobile.example");
                await DisplayAlert(ApplicationLocal.communitacionErrorTitle,
                                   loadErrorMessage, ApplicationLocal.accept);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Detached again in OnDisappearing, so repeated appearances do not stack duplicate
            // handlers.
            MainWeb.Navigating += MainWebOnNavigating;
            MainWeb.Navigated += MainWebOnNavigated;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            MainWeb.Navigating -= MainWebOnNavigating;
            MainWeb.Navigated -= MainWebOnNavigated;
        }

        public bool OnBackRequested()
        {
            return false;
        }
    }
}
