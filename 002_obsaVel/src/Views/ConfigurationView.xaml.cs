/*
 * Connects a configuration screen's controls to its view model with ReactiveUI bindings that exist
 * only while the view is active. Each selector gets its item list one way from the view model and
 * its selected item two ways. Both map-type buttons share one command and differ only by the
 * parameter they send. An advanced-user flag switches between an enabled sea-level reference
 * selector and a notice. When the view model's unit lists have not been loaded yet, activation
 * runs its init command.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using obsaVel.Models;
using obsaVel.ViewModels;
using ReactiveUI;

namespace obsaVel.Views
{
    public partial class ConfigurationView
    {
        public ConfigurationView()
        {
            // This must run first so the named controls exist before the bindings below refer to
            // them.
            InitializeComponent();

            // Every binding is added to the activation's disposables, so it is removed on
            // deactivation and created again on the next activation without piling up duplicates.
            this.WhenActivated(disposables =>
            {
                // OneWay
                this.OneWayBind(ViewModel, vm => vm.Title, v => v.NavigationBar.Title)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.LanguagesItems, v => v.LanguageSelector.ItemsSource).DisposeWith(disposables);
                // The view-to-model converter casts the control's object-typed SelectedItem back
                // to the item type; a null selection passes through the cast as null.
                this.Bind(ViewModel, vm => vm.SelectedLanguage, v => v.LanguageSelector.SelectedItem,
                    v => v, v => (LanguageSelectableItem)v)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.InitialViewItems, v => v.InitialViewSelector.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedInitialView, v => v.InitialViewSelector.SelectedItem,
                    v => v, v => (InitialViewSelectableItem)v)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsSatelliteMapSelected, v => v.SatelliteButton.IsSelected)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.IsVectorialMapSelected, v => v.VectorialButton.IsSelected)
                    .DisposeWith(disposables);

                // The parameter is set before binding so the shared command receives the map type
                // this button stands for. The buttons' selected state then comes back through the
                // one-way IsSelected bindings above.
                VectorialButton.CommandParameter = MapType.Vectorial;
                this.BindCommand(ViewModel, vm => vm.SelectMapTypeCommand, v => v.VectorialButton)
                    .DisposeWith(disposables);

                SatelliteButton.CommandParameter = MapType.Satellite;
                this.BindCommand(ViewModel, vm => vm.SelectMapTypeCommand, v => v.SatelliteButton)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.WindVelocityItems, v => v.WindVelocitySelector.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedWindVelocity, v => v.WindVelocitySelector.SelectedItem,
                    v => v, v => (DimUnitSelectableItem)v)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.SurfHeightUnitItems, v => v.TideHeightSelector.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedTideHeight, v => v.TideHeightSelector.SelectedItem,
                    v => v, v => (DimUnitSelectableItem)v)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.SeaLevelUnitItems, v => v.SeaLevelSelector.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedSealLevel, v => v.SeaLevelSelector.SelectedItem,
                    v => v, v => (DimUnitSelectableItem)v)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.AirTemperatureUnitItems, v => v.WindTemperatureSelector.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedWindTemperature, v => v.WindTemperatureSelector.SelectedItem,
                    v => v, v => (DimUnitSelectableItem)v)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.SeaTemperatureUnitItems, v => v.SeaTemperatureSelector.ItemsSource)
                    .DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedSeaTemperature, v => v.SeaTemperatureSelector.SelectedItem,
                    v => v, v => (DimUnitSelectableItem)v)
                    .DisposeWith(disposables);

                this.OneWayBind(ViewModel, vm => vm.SeaReferenceLevelItems,
                        v => v.SeaLevelReferenceSelector.ItemsSource).DisposeWith(disposables);
                this.Bind(ViewModel, vm => vm.SelectedSeaLevelRefence, v => v.SeaLevelReferenceSelector.SelectedItem,
                    v => v, v => (SeaLevelReferenceSelectableItem)v
                ).DisposeWith(disposables);

                // Together with the inverted binding below, this keeps exactly one of the two
                // visible states: an enabled reference selector for advanced users, or the
                // DisableSeaLevel notice for everyone else.
                this.OneWayBind(ViewModel, vm => vm.IsAdvancedUser,
                        v => v.SeaLevelReferenceSelector.IsEnabled)
                    .DisposeWith(disposables);
                this.OneWayBind(ViewModel, vm => vm.IsAdvancedUser, v => v.DisableSeaLevel.IsVisible,
                        x => !x)
                    .DisposeWith(disposables);

                // WhenAnyValue emits the current pair as soon as it is subscribed. The command
                // runs only while it exists and SeaLevelUnitItems is still null, so a view model
                // that already holds its lists is not initialized again. The pair is mapped to
                // Unit because InvokeCommand passes the emitted value to the command as its
                // parameter.
                this.WhenAnyValue(v => v.ViewModel.InitCommand, v => v.ViewModel.SeaLevelUnitItems)
                    .Where(x => x.Item1 != null && x.Item2 == null)
                    .Select(x => System.Reactive.Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.InitCommand)
                    .DisposeWith(disposables);
            });
        }
    }
}
