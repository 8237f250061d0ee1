/*
 * Wires the places screen's view model to its map, search box, filtered result list, category tabs
 * and list/map toggle, so that values flow both ways through ReactiveUI bindings while the page is
 * active. Changes to CurrentPosition move the map to a fixed region or to the user, through
 * SetMapPositionAsync. A place picked from the search list or from a map pin lands in
 * SelectedLocation, which this view then immediately resets. The two flags are shared between
 * OnDisappearing and SetMapPositionAsync so that the position re-emitted after the page comes back
 * is skipped. OnBackRequested closes the search overlay before back navigation is allowed.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using obsaVel.ViewModels;
using System.Reactive.Disposables;
using obsaVel.Views.Controls;
using obsaVel.Models;
using obsaVel.Helpers;
using System.Threading.Tasks;
using Splat;
using obsaVel.Services;
using Xamarin.Forms;

namespace obsaVel.Views
{
    public partial class PlacesView : BaseView<PlacesViewModel>, IMainPageView
    {
        /// <summary>
        /// Stays true until the first MoveToRegion succeeds. While true, Android gets an extra
        /// delay, and the disappearing skip does not apply.
        /// </summary>
        bool _isFirstInitialization;
        /// <summary>
        /// Set by OnDisappearing and cleared by the next SetMapPositionAsync call, which then
        /// returns without moving the map.
        /// </summary>
        bool _dissapearing;

        public PlacesView()
        {
            InitializeComponent();
            _isFirstInitialization = true;

            this.WhenActivated(disposables =>
            {
                // WhenAnyValue emits the current value on subscription, so InitCommand runs on
                // every activation and whenever a new non-null command instance is assigned.
                this.WhenAnyValue(v => v.ViewModel.InitCommand)
                    .Where(x => x != null)
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.InitCommand)
                    .DisposeWith(disposables);

                // TapList and TapMap share one command; which mode is showing is read back from
                // IsListActive further down.
                this.BindCommand(this.ViewModel, vm => vm.ChangeOptionCommand, v => v.TapList)
                 .DisposeWith(disposables);

                this.BindCommand(this.ViewModel, vm => vm.ChangeOptionCommand, v => v.TapMap)
                .DisposeWith(disposables);

                this.Bind(this.ViewModel, vm => vm.SearchText, v => v.Searcher.Text)
                 .DisposeWith(disposables);

                // The parameter is set before binding so each tab sends its own TabOptions value
                // to the shared TabCommand. IsActive highlights the one tab equal to SelectedTab.
                AllTab.CommandParameter = PlacesViewModel.TabOptions.All;
                this.BindCommand(this.ViewModel, vm => vm.TabCommand, v => v.AllTab)
                 .DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, vm => vm.SelectedTab, v => v.AllTab.IsActive, v => v == PlacesViewModel.TabOptions.All)
                    .DisposeWith(disposables);

                TownsTab.CommandParameter = PlacesViewModel.TabOptions.Cities;
                this.BindCommand(this.ViewModel, vm => vm.TabCommand, v => v.TownsTab)
                 .DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, vm => vm.SelectedTab, v => v.TownsTab.IsActive, v => v == PlacesViewModel.TabOptions.Cities)
                    .DisposeWith(disposables);

                BeachsTab.CommandParameter = PlacesViewModel.TabOptions.Beaches;
                this.BindCommand(this.ViewModel, vm => vm.TabCommand, v => v.BeachsTab)
                 .DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, vm => vm.SelectedTab, v => v.BeachsTab.IsActive, v => v == PlacesViewModel.TabOptions.Beaches)
                    .DisposeWith(disposables);

                PortsTab.CommandParameter = PlacesViewModel.TabOptions.Harbors;
                this.BindCommand(this.ViewModel, vm => vm.TabCommand, v => v.PortsTab)
                 .DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, vm => vm.SelectedTab, v => v.PortsTab.IsActive, v => v == PlacesViewModel.TabOptions.Harbors)
                    .DisposeWith(disposables);

                // The three region buttons and the user-position button all share
                // ChangeLocationCommand; none of them gets a parameter here.
                this.BindCommand(this.ViewModel, vm => vm.ChangeLocationCommand, v => v.Peninsula)
                 .DisposeWith(disposables);
                this.BindCommand(this.ViewModel, vm => vm.ChangeLocationCommand, v => v.Baleares)
                 .DisposeWith(disposables);
                this.BindCommand(this.ViewModel, vm => vm.ChangeLocationCommand, v => v.Canarias)
                 .DisposeWith(disposables);
                this.BindCommand(this.ViewModel, vm => vm.ChangeLocationCommand, v => v.TapUserPosition)
                .DisposeWith(disposables);
                // The user dot on the map and the position button are hidden only when the status
                // is NotAvailable.
                this.OneWayBind(this.ViewModel, vm => vm.UserLocationStatus, v => v.Mapa.IsShowingUser, loc => loc != PlacesViewModel.LocationStatus.NotAvailable)
                    .DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, vm => vm.UserLocationStatus, v => v.UserPosition.IsVisible, loc => loc != PlacesViewModel.LocationStatus.NotAvailable)
                    .DisposeWith(disposables);
                this.WhenAnyValue(v => v.ViewModel.IsListActive)
                    .Subscribe(list =>
                    {
                        // The "_check" images mark whichever of list or map is currently active.
                        if (list)
                        {
                            ListOption.Source = ImageSource.FromFile("list_check");
                            MapOption.Source = ImageSource.FromFile("map");
                        }
                        else
                        {
                            ListOption.Source = ImageSource.FromFile("list");
                            MapOption.Source = ImageSource.FromFile("map_check");
                        }

                        // In list mode the map, the region buttons and the position button are all
                        // hidden; back on the map the position button shows only with a position.
                        Mapa.IsVisible = !list;
                        Peninsula.IsVisible = !list;
                        Baleares.IsVisible = !list;
                        Canarias.IsVisible = !list;
                        // This handler also writes UserPosition.IsVisible, alongside the binding
                        // above, so the button stays hidden in list mode whatever the location
                        // status.
                        UserPosition.IsVisible = !list && ViewModel.UserLocationStatus != PlacesViewModel.LocationStatus.NotAvailable;
                        ItemsList.IsVisible = list;

                    }).DisposeWith(disposables);

                // Subscribe does not await the async lambda, so consecutive position changes can
                // start overlapping SetMapPositionAsync calls.
                this.WhenAnyValue(v => v.ViewModel.CurrentPosition)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(async e =>
                    {
                        await SetMapPositionAsync(e);

                    }).DisposeWith(disposables);

                this.OneWayBind(this.ViewModel, vm => vm.FilteredLocations, v => v.FilteredList.ItemsSource)
                .DisposeWith(disposables);

                this.Bind(this.ViewModel, vm => vm.SelectedLocation, v => v.FilteredList.SelectedItem)
                .DisposeWith(disposables);

                this.WhenAnyValue(v => v.ViewModel.FilteredLocations)
                 .Where(x => x != null)
                 .ObserveOn(RxApp.MainThreadScheduler)
                 .Subscribe(data =>
                 {
                     // The overlay and list appear only when there are results; the height is 36
                     // per row, so 5 matches give 180.
                     BackgroundFilter.IsVisible = data.Count > 0;
                     FilteredList.HeightRequest = data.Count * 36;
                     FilteredList.IsVisible = data.Count > 0;

                 }).DisposeWith(disposables);

                // Each change rebuilds the whole CustomPin list; a null location list is passed to
                // the map as null.
                this.OneWayBind(this.ViewModel, vm => vm.MapLocations, v => v.Mapa.ClusteredPins, v => v == null ? null : v.Select(x => new CustomPin(x))?.ToList())
                .DisposeWith(disposables);

                this.WhenAnyValue(v => v.ViewModel.SelectedLocation)
                 .Where(x => x != null)
                 .ObserveOn(RxApp.MainThreadScheduler)
                 .Subscribe(data =>
                 {
                     // The selection is consumed at once: resetting it to null re-emits, but the
                     // Where filter drops that null, so this does not loop. The search text and
                     // the map pin selection are cleared too.
                     ViewModel.SelectedLocation = null;
                     Searcher.Text = "";
                     Mapa.Selected = null;
                 }).DisposeWith(disposables);

                this.WhenAnyValue(v => v.Mapa.Selected)
                 .Where(x => x != null)
                 .ObserveOn(RxApp.MainThreadScheduler)
                 .Subscribe(pin =>
                 {
                     // The pin is matched by case-insensitive name and equal LocationType; the
                     // first match wins, and an unmatched pin is ignored.
                     var place = ViewModel.MapLocations.FirstOrDefault(x => x.Name.ToLowerInvariant().Equals(pin.Label.ToLowerInvariant()) && x.LocationType == pin.LocationType);
                     if (place != null)
                         ViewModel.SelectedLocation = place;
                 }).DisposeWith(disposables);

                this.WhenAnyValue(v => v.ViewModel.ListedItems)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(listedItems =>
                {
                    // ItemsList.ItemsSource is also set by the OneWayBind below; both write the
                    // same ListedItems value.
                    ItemsList.ItemsSource = listedItems;

                }).DisposeWith(disposables);

                this.Bind(this.ViewModel, vm => vm.mapType, v => v.Mapa.MapType)
                 .DisposeWith(disposables);

                this.OneWayBind(this.ViewModel, vm => vm.ListedItems, v => v.ItemsList.ItemsSource)
                .DisposeWith(disposables);
            });
        }


        void Handle_ItemSelected(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem below raises this event again with null, and this guard
            // ignores that second call.
            if (e.SelectedItem == null)
                return;

            (sender as ListView).SelectedItem = null;

            // The row was deselected first, so tapping the same item again raises a fresh
            // selection.
            ViewModel.HandleSelectedPlaceItem(e.SelectedItem);
        }


        async Task SetMapPositionAsync(MapPosition mapPosition)
        {
            // After the page has disappeared, the next position is skipped once and the flag is
            // reset; on first initialization nothing is skipped.
            if (!_isFirstInitialization && _dissapearing)
            {
                _dissapearing = false;
                return; // When android restore app then location fired
            }

            // Peninsula is the default, used for MapPosition.Peninsula and for any value the
            // switch does not list.
            var radio = MapPositionHelper.PeninsulaRadius;
            var position = MapPositionHelper.Peninsula;

            switch (mapPosition)
            {

                case MapPosition.Baleares:
                    position = MapPositionHelper.Baleares;
                    radio = MapPositionHelper.BalearesRadius;
                    break;
                case MapPosition.Canarias:
                    position = MapPositionHelper.Canarias;
                    radio = MapPositionHelper.CanariasRadius;
                    break;
                case MapPosition.User:
                    // A user position within 0.001 of zero on both latitude and longitude counts
                    // as unknown, so GetUserLocation is awaited before UserPosition is read.
                    if (Math.Abs(MapPositionHelper.UserPosition.Latitude) < 0.001)
                    {
                        if (Math.Abs(MapPositionHelper.UserPosition.Longitude) < 0.001)
                            await ViewModel.GetUserLocation();
                    }


                    position = MapPositionHelper.UserPosition;
                    radio = MapPositionHelper.UserRadius;
                    break;
            }

            // The map move is posted to the main thread; any exception inside it is passed to
            // ViewModel.LogError instead of propagating.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // On Android, only the first move waits 1.5 seconds before running.
                    if (Xamarin.Forms.Device.RuntimePlatform.Equals(Xamarin.Forms.Device.Android) && _isFirstInitialization)
                        await Task.Delay(1500);

                    Mapa.MoveToRegion(MapSpan.FromCenterAndRadius(position, radio));

                    // The flag clears only after MoveToRegion succeeds, so a failed first move
                    // keeps the Android delay for the next attempt.
                    _isFirstInitialization = false;
                }
                catch (Exception ex)
                {
                    ViewModel.LogError(ex);
                }
            });
        }

        void Handle_Tapped(object sender, EventArgs e)
        {
            // A tap on the background behaves like the back button, and the returned value is
            // discarded.
            OnBackRequested();
        }

        public bool OnBackRequested()
        {
            // Returns true when back was used up by closing the search overlay, and false so that
            // the caller continues with normal back navigation.
            if (BackgroundFilter.IsVisible)
            {
                BackgroundFilter.IsVisible = false;
                FilteredList.IsVisible = false;
                // The keyboard is closed only if an IPlatformService is registered.
                Locator.Current.GetService<IPlatformService>()?.CloseKeyboard();

                return true;

            }
            return false;

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This flag makes the next SetMapPositionAsync call skip its move.
            _dissapearing = true;
        }
    }
}
