/*
 * Wires the current-status screen of a place to its view model. On activation it runs the init and
 * user-check commands, and binds the navigation bar, tab buttons, tab visibility and carousel
 * position to view model state. It also maps predictions into table rows and briefly fades in a
 * notice whenever the tables tab becomes active. Each subscription goes to the activation
 * disposables, so it ends on deactivation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ReactiveUI;
using ReactiveUI.XamForms;

using obsaVel.Models;
using obsaVel.Services;
using obsaVel.ViewModels;
using obsaVel.Views.Controls;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlaceDetailCurrentStatusView : BaseView<PlaceDetailCurrentStatusViewModel>
	{
        public PlaceDetailCurrentStatusView()
		{
			InitializeComponent ();

            this.WhenActivated((Action<IDisposable> disposables) =>
            {
                // InitCommand runs only when it exists and Graphics is null or empty, so loaded
                // graphics stop further triggering.
                disposables(this.WhenAnyValue(v => v.ViewModel.InitCommand, v => v.ViewModel.Graphics)
                    .Where(x => x.Item1 != null && (x.Item2 == null || !x.Item2.Any()))
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.InitCommand));

                // Fires each time a non-null command instance is assigned.
                disposables(this.WhenAnyValue(v => v.ViewModel.CheckUserCommand)
                    .Where(x => x != null)
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.CheckUserCommand));

                disposables(this.OneWayBind(ViewModel, vm => vm.Bundle.Location.Name, v => v.NavBar.Title));

                disposables(this.OneWayBind(ViewModel, vm => vm.Bundle.Location.LocationType, v => v.NavBar.LocationType));

                // One shared TabCommand serves all three tabs; the IsActive bindings below show
                // which tab the view model marks active.
                disposables(this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.Instruments));

                disposables(this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.Graphics));

                disposables(this.BindCommand(ViewModel, vm => vm.TabCommand, v => v.Tables));

                disposables(this.OneWayBind(ViewModel, vm => vm.InstrumentsIsActive, v => v.Instruments.IsActive));

                disposables(this.OneWayBind(ViewModel, vm => vm.GraphicsIsActive, v => v.Graphics.IsActive));

                disposables(this.OneWayBind(ViewModel, vm => vm.TablesIsActive, v => v.Tables.IsActive));

                disposables(this.OneWayBind(ViewModel, vm => vm.IsAdvanceUser, v => v.NavBar.NavigationBottomContainerVisible));

                disposables(this.OneWayBind(ViewModel, vm => vm.IsAdvanceUser, v => v.GridTab.IsVisible));

                // CurrentTab is used directly as the carousel's item index.
                disposables(this.OneWayBind(ViewModel, vm => vm.CurrentTab, v => v.TabCarousel.Position));

                disposables(this.OneWayBind(ViewModel, vm => vm.Predictions, v => v.TablesControl.Items, MapToItem));

                disposables(this.WhenAnyValue(x => x.ViewModel.TablesIsActive)
                    .Subscribe(a =>
                    {
                        // Only a change to true shows the notice; turning false does nothing.
                        if (!a) return;

                        ShowToast();
                    }));
            });
		}

        /// <summary>
        /// Fire-and-forget sequence: wait 300 ms, fade in over 250 ms, hold 2000 ms, then fade out
        /// over 250 ms, about 2.8 s in total.
        /// </summary>
        private async void ShowToast()
        {
            await Task.Delay(300);

            // Starting at zero opacity keeps the notice from appearing at full strength before the
            // fade.
            SurfData.Opacity = 0;
            SurfData.IsVisible = true;

            await SurfData.FadeTo(1, 250, Easing.Linear);

            await Task.Delay(2000);

            await SurfData.FadeTo(0, 250, Easing.Linear);

            SurfData.IsVisible = false;
        }


        private IEnumerable<PredictionTableItemViewModel> MapToItem(IEnumerable<CmaPrediction> arg)
        {
            // Null predictions give null items, not an empty list.
            if (arg == null) return null;

            return arg.Select(x => new PredictionTableItemViewModel(x));
        }
    }
}
