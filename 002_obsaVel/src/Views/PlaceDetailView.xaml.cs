/*
 * Code-behind for a place detail page that, once activated, binds a ReactiveUI view model to a tab
 * carousel, two tab headers, a favorite image and a navigation bar. Each change of the selected
 * tab runs a short fade-in and fade-out of the SurfData element. Activation also registers the
 * page as the view model's anchor provider, whose getters return screen points of named child
 * views. Appearing and disappearing are passed on to the current-state subview.
 */
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Helpers;
using obsaVel.ViewModels;
using obsaVel.ViewModels.Places;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Point = obsaVel.ViewModels.Point;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceDetailView : BaseView<PlaceDetailViewModel>, IAnchorsProvider
    {
        /// <summary>
        /// Token source of the latest toast run; replacing it cancels the earlier run.
        /// </summary>
        CancellationTokenSource animationCTS;
        Task toastAnimation = null;

        public PlaceDetailView()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                // InitCommand fires only when the command exists and LastInfoDate still has its
                // default value, so a page whose data is already loaded is not loaded again when
                // it reactivates.
                this.WhenAnyValue(v => v.ViewModel.InitCommand, v => v.ViewModel.LastInfoDate)
                    .Where(x => x.Item1 != null && x.Item2 == default(System.DateTime))
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.InitCommand)
                    .DisposeWith(disposables);

                // The carousel position and the tab enum convert by plain casts, so the carousel
                // page order must match the enum value order.
                this.Bind(ViewModel, vm => vm.SelectedTab, v => v.TabCarousel.Position, v => (int)v, v => (PlaceDetailViewModel.DetailTab)v)
                    .DisposeWith(disposables);
                // A header switched off hands selection to the other tab: false here yields
                // Predictions, and false on the next header yields CurrentState.
                this.Bind(ViewModel, vm => vm.SelectedTab, v => v.CurrentStateTab.IsActive, vm => vm == PlaceDetailViewModel.DetailTab.CurrentState, v => v ? PlaceDetailViewModel.DetailTab.CurrentState : PlaceDetailViewModel.DetailTab.Predictions)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedTab, v => v.PredictionsTab.IsActive, vm => vm == PlaceDetailViewModel.DetailTab.Predictions, v => v ? PlaceDetailViewModel.DetailTab.Predictions : PlaceDetailViewModel.DetailTab.CurrentState)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.NavBar.Title)
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel, vm => vm.FavoriteCommand, v => v.IsFavoriteImage)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsFavorite, v => v.IsFavoriteImage.ImageName, arg => arg ? "PlaceDetailFavoriteChecked" : "PlaceDetailFavorite")
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.Location.LocationType, v => v.NavBar.LocationType)
                    .DisposeWith(disposables);

                ViewModel.SetAnchorsProvider(this);

                // WhenAnyValue emits the current value on subscription, so the toast also runs
                // once on activation, not only on later tab changes.
                this.WhenAnyValue(x => x.ViewModel.SelectedTab)
                    .Subscribe(a =>
                    {
                        ShowToast();
                    })
                    .DisposeWith(disposables);
            });
        }

        async void ShowToast()
        {
            // Cancelling stops an earlier run only at its next token check; a fade already in
            // progress still completes.
            animationCTS?.Cancel();
            animationCTS = new CancellationTokenSource();
            await StartToastAnimation(animationCTS.Token);
        }

        async Task StartToastAnimation(CancellationToken token)
        {
            try
            {
                // The 300 ms wait lets quick successive tab changes cancel earlier runs before
                // anything appears.
                await Task.Delay(300);
                // The thrown cancellation ends in the empty catch, which also swallows any other
                // exception from the animation.
                token.ThrowIfCancellationRequested();
                SurfData.Opacity = 0;
                SurfData.IsVisible = true;
                await SurfData.FadeTo(1, 250, Easing.Linear);
                // A full run takes about 300 + 250 + 2000 + 250 ms; if it is cancelled during this
                // wait, SurfData stays fully visible until the newer run resets its opacity.
                await Task.Delay(2000);
                token.ThrowIfCancellationRequested();
                await SurfData.FadeTo(0, 250, Easing.Linear);
                SurfData.IsVisible = false;
            }
            catch
            { }
        }

        public Point GetCurrentStateAemetAnchor()
        {
            // Each anchor getter looks up a child view by name inside Content and converts its
            // position to screen coordinates on the given side.
            return UIHelper.GetScreenCoordinates(this.Content.GetViewByName("AemetPrediction"), AnchorDirection.Left);
        }

        public Point GetCurrentStateMoreAnchor()
        {
            return UIHelper.GetScreenCoordinates(this.Content.GetViewByName("CurrentStateMoreContainer"), AnchorDirection.Bottom);
        }

        public Point GetFavoritesAnchor()
        {
            return UIHelper.GetScreenCoordinates(this.Content.GetViewByName("IsFavoriteImage"), AnchorDirection.Bottom);
        }

        public Point GetNotificationsAnchor()
        {
            return UIHelper.GetScreenCoordinates(this.Content.GetViewByName("Indicator"), AnchorDirection.Top);
        }

        public Point GetPredictionsAemetAnchor()
        {
            return UIHelper.GetScreenCoordinates(this.Content.GetViewByName("AemetPredictionItem"), AnchorDirection.Left);
        }

        public Point GetPredictionsMoreAnchor()
        {
            return UIHelper.GetScreenCoordinates(this.Content.GetViewByName("PredictionMoreContainer"), AnchorDirection.Bottom);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CurrentStateView.OnAppear();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CurrentStateView.OnDisappear();
        }
    }
}
