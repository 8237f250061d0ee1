/*
 * Shows a place's list of upcoming-day predictions and connects its "more" tap and info button to
 * the place detail view model. Bindings live only while the view is active, but the info handler
 * stays attached for the view's whole lifetime.
 */
using System;
using System.Reactive.Disposables;
using ReactiveUI;
using Xamarin.Forms;
using obsaVel.ViewModels;
using obsaVel.Views.Controls;
using ReactiveUI.XamForms;
using obsaVel.Views.Places.Detail.Controls;

namespace obsaVel.Views.Places.Detail.Controls
{
    public partial class PredictionsView : ReactiveContentView<PlaceDetailViewModel>
    {
        public PredictionsView()
        {
            InitializeComponent();

            // Subscribed once here rather than on activation, so it is never detached or added
            // twice.
            PredictionsInfo.Clicked += PredictionsInfo_Clicked;

            // Everything registered in this block is disposed on deactivation and recreated on the
            // next activation.
            this.WhenActivated(disposables =>
            {
                this.OneWayBind(ViewModel,
                vm => vm.PredictionItems,
                    v => v.NextDaysPredictionsList.ItemsSource)
                .DisposeWith(disposables);

                this.BindCommand(ViewModel,
                vm => vm.MoreCommandPredictions,
                v => v.TapMorePredictions)
                .DisposeWith(disposables);
            });
        }

        /// <summary>
        /// Must be async void to match the Clicked event signature.
        /// </summary>
        private async void PredictionsInfo_Clicked(object sender, EventArgs e)
        {
            await ViewModel.ShowPredictionsHelp();
        }
    }
}
