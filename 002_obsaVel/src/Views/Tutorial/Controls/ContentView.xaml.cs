/*
 * Binds a tutorial step's pickers to a tutorial view model. On activation it takes a view model
 * from the Splat service locator if none was set, then wires the pickers. Item lists flow one way
 * from the view model, while selections flow both ways. Each binding is added to the activation's
 * disposables, so all are released on deactivation.
 */
using System.Reactive.Disposables;
using obsaVel.ViewModels;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Tutorial.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepTwo : ReactiveContentView<TutorialViewModel>
    {
        public StepTwo()
        {
            // The generated XAML fields such as the selectors are only usable after this call, so
            // it must come before any binding.
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                // Only resolve when nothing was assigned, so a view model set by the parent view
                // is kept.
                if (ViewModel == null)
                {
                    ViewModel = Locator.Current.GetService<TutorialViewModel>();
                }

                // The sea level reference picker is hidden unless the view model reports an
                // advanced user.
                this.OneWayBind(ViewModel, vm => vm.IsAdvancedUser, v => v.SeaLevelReferenceSelector.IsVisible)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.SeaReferenceLevelItems, v => v.SeaLevelReferenceSelector.ItemsSource)
                    .DisposeWith(disposables);

                // The view converter passes the item unchanged; the reverse converter casts the
                // picker's selection back to the item type and fails on an item of any other type.
                this.Bind(ViewModel, vm => vm.SelectedSeaLevelRefence, v => v.SeaLevelReferenceSelector.SelectedItem, v => v, v => (SeaLevelReferenceSelectableItem) v)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.WindVelocityItems, v => v.WindVelocitySelector.ItemsSource)
                    .DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.SelectedWindVelocity, v => v.WindVelocitySelector.SelectedItem, v => v, v => (DimUnitSelectableItem) v)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.SurfHeightUnitItems, v => v.TideHeightSelector.ItemsSource)
                    .DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.SelectedTideHeight, v => v.TideHeightSelector.SelectedItem, v => v, v => (DimUnitSelectableItem) v)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.SeaLevelUnitItems, v => v.SeaLevelSelector.ItemsSource)
                    .DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.SelectedSealLevel, v => v.SeaLevelSelector.SelectedItem, v => v, v => (DimUnitSelectableItem) v)
                    .DisposeWith(disposables);
                
                // The wind temperature picker lists the air temperature units.
                this.OneWayBind(ViewModel, vm => vm.AirTemperatureUnitItems, v => v.WindTemperatureSelector.ItemsSource)
                    .DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.SelectedWindTemperature, v => v.WindTemperatureSelector.SelectedItem, v => v, v => (DimUnitSelectableItem) v)
                    .DisposeWith(disposables);
                
                this.OneWayBind(ViewModel, vm => vm.SeaTemperatureUnitItems, v => v.SeaTemperatureSelector.ItemsSource)
                    .DisposeWith(disposables);

                this.Bind(ViewModel, vm => vm.SelectedSeaTemperature, v => v.SeaTemperatureSelector.SelectedItem, v => v, v => (DimUnitSelectableItem) v)
                    .DisposeWith(disposables);
            });
        }
    }
}
