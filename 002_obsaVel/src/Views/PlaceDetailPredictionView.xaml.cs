/*
 * Binds a place's prediction page to its view model while the page is active, and disposes every
 * subscription when it deactivates. It runs the init command when one exists and no graphics are
 * loaded yet, and copies the location name and type into the nav bar. The three tab taps go to one
 * tab command, and the view shows each tab's active flag and the carousel position. Prediction
 * lists are sorted by date and given to the table control. Each time the tables tab becomes
 * active, a short notice fades in and out.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using ReactiveUI;
using ReactiveUI.XamForms;
using ReactiveUI.Fody.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;
using obsaVel.ViewModels;
using System.Threading.Tasks;

namespace obsaVel.Views
{
    public partial class PlaceDetailPredictionView : BaseView<PlaceDetailPredictionViewModel>
    {
        public PlaceDetailPredictionView()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {                
                // Init runs when the command appears while graphics are null or empty, and runs
                // again if graphics later become empty.
                this.WhenAnyValue(v => v.ViewModel.InitCommand, v => v.ViewModel.Graphics, (a, b) => new { A = a, B = b })
                    .Where(x => x.A != null && (x.B == null || !x.B.Any()))
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.InitCommand)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.Bundle.Location.LocationType, v => v.NavBar.LocationType)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.Bundle.Location.Name, v => v.NavBar.Title)
                    .DisposeWith(disposables);

                //Menu Tabs
                this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.ModelsTap)
                        .DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.GrapsTap)
                        .DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.TablesTap)
                        .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.ModelsIsActive, v => v.ModelsTap.IsActive)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.GraphicsIsActive, v => v.GrapsTap.IsActive)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.TablesIsActive, v => v.TablesTap.IsActive)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.CurrentTab, v => v.TabCarousel.Position)
                    .DisposeWith(disposables);

                // Only advanced users see the tab grid and the nav bar's bottom container.
                this.OneWayBind(this.ViewModel, vm => vm.IsAdvanceUser, v => v.GridTab.IsVisible)
                    .DisposeWith(disposables);

                this.OneWayBind(this.ViewModel, vm => vm.IsAdvanceUser, v => v.NavBar.NavigationBottomContainerVisible)
                    .DisposeWith(disposables);


                // Null or empty lists are skipped, so the table keeps its previous items rather
                // than being cleared; the update is marshalled to the main thread because it
                // touches a control.
                this.WhenAnyValue(v => v.ViewModel.PredictionsList)
                .Where(x => x != null && x.Any())
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(prediction =>
                {
                    TablesPredictionControl.Items = MapToItem(prediction);
                })
                .DisposeWith(disposables);

                // WhenAnyValue emits the current value on activation, so opening the page with
                // tables already active also shows the notice.
                this.WhenAnyValue(x => x.ViewModel.TablesIsActive)                   
                .Subscribe(a =>
                {
                    if (a)
                    {
                        ShowToast();
                    }
                })
                .DisposeWith(disposables);
            });
        }

        /// <summary>
        /// Waits 300 ms, then the notice is visible about 2.5 s in total: a 250 ms fade-in, 2000 ms
        /// hold and 250 ms fade-out.
        /// </summary>
        private async void ShowToast()
        {
            await Task.Delay(300);
            // Opacity is reset to 0 before showing, so the fade always starts from transparent.
            SurfData.Opacity = 0;
            SurfData.IsVisible = true;
            await SurfData.FadeTo(1, 250, Easing.Linear);
            await Task.Delay(2000);
            await SurfData.FadeTo(0, 250, Easing.Linear);
            SurfData.IsVisible = false;
        }

        private IEnumerable<PredictionTableItemViewModel> MapToItem(IEnumerable<HourlyPrediction> arg)
        {
            if (arg == null) return null;
            // Sorts ascending by PredictionDate, so entries at 10:00 and 08:00 come out 08:00
            // first; the projection is lazy, building item view models only when the control
            // enumerates them.
            var values = arg.OrderBy(x => x.PredictionDate)?.Select(x => new PredictionTableItemViewModel(x));
            return values;
        }
    }
}
