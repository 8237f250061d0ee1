/*
 * Generic page base that binds a view model and drives BaseView's loading/no-connection overlay
 * from the view model's IsBusy and InternetAvailable flags. Both subscriptions are made when the
 * page activates and disposed when it deactivates. Page lifecycle events and the overlay's reload
 * tap are passed on to the view model.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.ViewModels;
using ReactiveUI;
using Xamarin.Forms;

namespace obsaVel.Views
{
    public class BaseView<TViewModel> : BaseView, IViewFor<TViewModel> where TViewModel : BaseViewModel
    {
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create("ViewModel", typeof(TViewModel), typeof(BaseView<TViewModel>), default(TViewModel), BindingMode.OneWay, null, OnViewModelChanged);

        public TViewModel ViewModel
        {
            get
            {
                return (TViewModel)GetValue(ViewModelProperty);
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            set { ViewModel = (TViewModel)value; }
        }

        private static void OnViewModelChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            bindable.BindingContext = newvalue;
        }

        public BaseView() : base()
        {
            // Both handlers change UI elements, so they are moved to the main thread. WhenAnyValue
            // also emits the current value when it subscribes, so the overlay is set as soon as
            // the page activates.
            this.WhenActivated(disposables =>
            {
                this.WhenAnyValue(x => x.ViewModel.IsBusy)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    // While offline, busy changes leave the no-connection overlay up; a load that
                    // ends offline puts it up, since going offline while busy did not.
                    if (!ViewModel.InternetAvailable)
                    {
                        if (!x)
                        {
                            noConnectionImage.IsVisible = true;
                            loadingLabel.Text = ApplicationLocal.noConnectionErrorMessage;
                            ActivityIndicator.IsVisible = true;
                        }
                        return;
                    }
                    // When online, the no-connection image is hidden and the overlay shows the
                    // loading text only while busy; for example, IsBusy false hides the overlay.
                    noConnectionImage.IsVisible = false;
                    loadingLabel.Text = ApplicationLocal.loading;
                    ActivityIndicator.IsVisible = x;
                }).DisposeWith(disposables);


                this.WhenAnyValue(x => x.ViewModel.InternetAvailable)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    // A load in progress controls the overlay, so connectivity changes are ignored
                    // until it ends. When idle, going online (x true) hides the overlay, and the
                    // image and message stay set inside it while hidden. Going offline shows the
                    // overlay with the message.
                    if (ViewModel.IsBusy) return;
                    noConnectionImage.IsVisible = true;
                    loadingLabel.Text = ApplicationLocal.noConnectionErrorMessage;
 					ActivityIndicator.IsVisible = !x;
       
                }).DisposeWith(disposables);
            });

        }

		protected override void OnAppearing()
		{
			base.OnAppearing();
            ViewModel?.OnAppearing();
		}

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel?.OnDisAppearing();
        }

        protected override void ReloadPage()
        {
            base.ReloadPage();
            ViewModel?.OnInternetConnectionRecovered();
        }
    }
}
