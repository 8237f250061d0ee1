/*
 * Drives a places screen that shows a map and a list of favorite and nearby locations, narrowed by
 * tab, region and search text. InitCommand and OnInternetConnectionRecovered both run
 * GetLocations, which loads favorites, every location and the user position, then builds
 * ListedItems. A subscription on SelectedTab and Locations rebuilds MapLocations and ListedItems
 * whenever either changes, reusing the cached favorite and near place sequences that GetLocations
 * fills. Search text passes through a throttled pipeline into SearchCommand, which fills
 * FilteredLocations. Setting SelectedLocation to a non-null value navigates to the place detail
 * screen.
 */
using Plugin.Connectivity.Abstractions;
using obsaVel.Contracts;
using System;
using System.Reactive.Linq;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using obsaVel.Models;
using obsaVel.Helpers;
using System.Threading.Tasks;
using Plugin.Geolocator;
using System.Threading;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using Plugin.Geolocator.Abstractions;
using Xamarin.Forms.Internals;

namespace obsaVel.ViewModels
{
    public class PlacesViewModel : BaseViewModel
    {
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// Holds a deferred Select query, so MapToFavoritePlaceItem runs again each time the
        /// sequence is enumerated.
        /// </summary>
        private IEnumerable<PlaceItem> _allFavoritePlaces;
        /// <summary>
        /// Filled only while it is null or empty, so once nearby places exist GetLocations does not
        /// read the user position again.
        /// </summary>
        private IEnumerable<PlaceItem> _allNearPlaces;

        [Reactive]
        public bool IsListActive { get; set; }

        [Reactive]
        public TabOptions SelectedTab { get; set; }

        [Reactive]
        public LocationStatus UserLocationStatus { get; set; }

        /// <summary>
        /// All and Cities both yield City here, but callers only use this value when the tab is not
        /// All.
        /// </summary>
        LocationType SelectedLocationType
        {
            get
            {
                switch (SelectedTab)
                {
                    case TabOptions.Beaches:
                        return LocationType.Beach;
                    case TabOptions.Harbors:
                        return LocationType.Harbor;
                    default:
                        return LocationType.City;
                }
            }
        }

        [Reactive]
        public string SearchText { get; set; }

        [Reactive]
        public bool IsPeninsula { get; set; }

        [Reactive]
        public bool IsBaleares { get; set; }

        [Reactive]
        public bool IsCanarias { get; set; }

        [Reactive]
        public MapPosition CurrentPosition { get; set; }

        [Reactive]
        public ReactiveList<BaseLocation> MapLocations { get; set; }

        [Reactive]
        public ReactiveList<BaseLocation> FilteredLocations { get; set; }

        [Reactive]
        public BaseLocation SelectedLocation { get; set; }

        [Reactive]
        public ReactiveList<object> ListedItems { get; set; }

        /// <summary>
        /// Reactive so that the assignment in GetLocations reaches the SelectedTab/Locations
        /// subscription.
        /// </summary>
        [Reactive]
        List<BaseLocation> Locations { get; set; }

        public enum TabOptions
        {
            All = 0,
            Cities = 1,
            Beaches = 2,
            Harbors = 3
        };

        /// <summary>
        /// Denied means location permission was refused, NotAvailable means no position could be
        /// read or an error occurred, and Available means a position was returned.
        /// </summary>
        public enum LocationStatus
        {
            Denied = 0,
            Available = 1,
            NotAvailable = 2
        };

        public ReactiveCommand<TabOptions, Unit> TabCommand { get; }
        public ReactiveCommand<string, Unit> ChangeLocationCommand { get; }

        public ReactiveCommand<string, Unit> ChangeOptionCommand { get; }

        public ReactiveCommand<Unit, Unit> InitCommand { get; }

        public ReactiveCommand<string, Unit> SearchCommand { get; }

        [Reactive]
        public MapType mapType { get; set; }

        /// <summary>
        /// Dependencies left null are resolved from the Splat locator. Until GetLocations runs, the
        /// list shows both headers, each followed by its empty message.
        /// </summary>
        public PlacesViewModel(ISessionManager sessionManager = null, ISettingsService settingsService = null) : base()
        {
            _settingsService = settingsService ?? Splat.Locator.Current.GetService<ISettingsService>();
            _sessionManager = sessionManager ?? Splat.Locator.Current.GetService<ISessionManager>();

            ListedItems = GetDefaultListItems();

            mapType = MapType.Satellite;

            ResourceManager = Locales.PlacesLocal.ResourceManager;

            FilteredLocations = new ReactiveList<BaseLocation>();

            IsPeninsula = true;
            SelectedTab = TabOptions.All;

            TabCommand = ReactiveCommand.Create<TabOptions, Unit>(arg =>
            {
                SelectedTab = arg;
                return Unit.Default;
            });

            ChangeOptionCommand = ReactiveCommand.Create<string, Unit>(arg =>
            {
                // Any string other than "List" switches the screen to the map.
                IsListActive = arg.Equals("List");
                return Unit.Default;
            });

            // On the All tab the map shows every location. On other tabs it shows locations of the
            // matching type plus User-type entries, so the user marker stays visible. Near places
            // are filtered by type before Take(5), so a tab shows up to five places of its own
            // type rather than whatever matches among the overall first five.
            this.WhenAnyValue(x => x.SelectedTab, x => x.Locations).ObserveOn(RxApp.MainThreadScheduler).Subscribe(active =>
            {
                if (active.Item1 == TabOptions.All)
                {
                    MapLocations = new ReactiveList<BaseLocation>(Locations);

                    // UserLocationStatus is whatever the last GetLocations run stored, so the
                    // near-places empty message matches that run.
                    ListedItems = GetListedItems(_allFavoritePlaces, _allNearPlaces?.Take(5), UserLocationStatus);
                }
                else
                {
                    var locations = Locations?.Where(x => (x.LocationType == SelectedLocationType || x.LocationType == LocationType.User));

                    MapLocations = new ReactiveList<BaseLocation>(locations);

                    var nearPlaces = _allNearPlaces?.Where(x => x.Location != null && x.Location.LocationType == SelectedLocationType).Take(5);
                    var favorites = _allFavoritePlaces?.Where(x => x.Location != null && x.Location.LocationType == SelectedLocationType);

                    ListedItems = GetListedItems(favorites, nearPlaces, UserLocationStatus);
                }
            });

            ChangeLocationCommand = ReactiveCommand.Create<string, Unit>(arg =>
            {
                // Reactive properties raise only on change, so resetting to None first makes
                // choosing the same region again still emit a new position.
                CurrentPosition = MapPosition.None;

                IsPeninsula = arg.Equals("Peninsula");
                IsBaleares = arg.Equals("Baleares");
                IsCanarias = arg.Equals("Canarias");

                // An argument other than the three region names, such as "User", leaves all three
                // flags false and centres the map on the user.
                if (IsPeninsula)
                    CurrentPosition = MapPosition.Peninsula;
                else if (IsBaleares)
                    CurrentPosition = MapPosition.Baleares;
                else if (IsCanarias)
                    CurrentPosition = MapPosition.Canarias;
                else
                    CurrentPosition = MapPosition.User;

                return Unit.Default;
            });

            InitCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await GetLocations();
            });

            // GetLocations logs its own failures, so this handler only sees exceptions that escape
            // it.
            InitCommand.ThrownExceptions.ObserveOn(RxApp.MainThreadScheduler).Subscribe(x => LogError(x));

            SearchCommand = ReactiveCommand.Create((string filter) =>
            {
                // An empty filter clears the results. With a non-empty filter and Locations still
                // null, FilteredLocations is left unchanged.
                if (string.IsNullOrEmpty(filter))
                {
                    FilteredLocations = new ReactiveList<BaseLocation>();
                }
                else if (Locations != null)
                {
                    // The filter arrives already trimmed and lower-cased, and names are
                    // lower-cased invariantly before the substring test. Matches are ordered by
                    // Key.
                    var source = Locations?.Where(x => x.Name.ToLowerInvariant().Contains(filter)).OrderBy(x => x.Key).ToList();
                    FilteredLocations = source.Any() ? new ReactiveList<BaseLocation>(source) : new ReactiveList<BaseLocation>();
                }
            });

            // Typing is debounced for 300 ms, and DistinctUntilChanged drops repeats after
            // normalisation. For example, "Cadiz " followed by "cadiz" both become "cadiz", so the
            // search runs once.
            this.WhenAnyValue(x => x.SearchText)
                .Select(x => x?.Trim().ToLower())
                .Throttle(TimeSpan.FromMilliseconds(300))
                .DistinctUntilChanged()
                .ObserveOn(RxApp.MainThreadScheduler)
                .InvokeCommand(SearchCommand);

            // Because the property raises only on change, picking the location that is already
            // selected does not navigate again. Navigation errors are logged rather than
            // propagated.
            this.WhenAnyValue(x => x.SelectedLocation).Where(x => x != null).ObserveOn(RxApp.MainThreadScheduler).Subscribe(async data =>
            {
                try
                {
                    await _navigationService.NavigateToAsync<PlaceDetailViewModel, PlaceDetailBundle>(new PlaceDetailBundle(SelectedLocation));
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            });
        }

        public void HandleSelectedPlaceItem(object item)
        {
            // Headers and empty-message rows are ignored. Only a PlaceItem sets SelectedLocation
            // and so triggers navigation.
            if (item is PlaceItem selectedPlace)
            {
                SelectedLocation = selectedPlace.Location;
            }
        }

        /// <summary>
        /// Each read builds a new header instance with its localized text, and the other header and
        /// message properties below work the same way.
        /// </summary>
        PlaceItemHeader FavoriteItemsHeader
        {
            get
            {
                return new PlaceItemHeader(Locales.PlacesLocal.favorites);
            }
        }

        PlaceItemHeader NearItemsHeader
        {
            get
            {
                return new PlaceItemHeader(Locales.PlacesLocal.nearPlaces);
            }
        }

        PlaceItemEmptyMessage FavorteItemsEmptyMessage
        {
            get
            {
                return new PlaceItemEmptyMessage(Locales.PlacesLocal.favoritesMessage);
            }
        }

        PlaceItemEmptyMessage NearPlacesEmptyMessage
        {
            get
            {
                return new PlaceItemEmptyMessage(Locales.PlacesLocal.nearPlacesMessage);
            }
        }

        PlaceItemEmptyMessage NearPlacesNoPermissionsMessage
        {
            get
            {
                return new PlaceItemEmptyMessage(Locales.PlacesLocal.nearPlacesNotAvailableMessage);
            }
        }

        ReactiveList<object> GetDefaultListItems()
        {
            return new ReactiveList<object>() { FavoriteItemsHeader, FavorteItemsEmptyMessage, NearItemsHeader, NearPlacesEmptyMessage };
        }

        /// <summary>
        /// Builds the list in fixed order: favorites header, then favorites or their empty message,
        /// then the near header, then near items or a status-based message. For example, two
        /// favorites, no near items and Denied status give [favorites header, fav1, fav2, near
        /// header, not-available message].
        /// </summary>
        ReactiveList<object> GetListedItems(IEnumerable<PlaceItem> favorites, IEnumerable<PlaceItem> nearItems, LocationStatus locationStatus)
        {
            var result = new ReactiveList<object>()
            {
                FavoriteItemsHeader
            };

            if (favorites == null || !favorites.Any())
            {
                result.Add(FavorteItemsEmptyMessage);
            }
            else
            {
                favorites.ForEach(x => result.Add(x));
            }

            result.Add(NearItemsHeader);

            if (nearItems == null || !nearItems.Any())
            {
                // With a position and no nearby matches the list is empty; without one (denied or
                // not available) the user is told the location is missing.
                var emptyMessage = locationStatus == LocationStatus.Available ? NearPlacesEmptyMessage : NearPlacesNoPermissionsMessage;
                result.Add(emptyMessage);
            }
            else
            {
                nearItems.ForEach(x => result.Add(x));
            }

            return result;
        }

        /// <summary>
        /// Reloads after connectivity returns. Because GetLocations checks its caches, only data
        /// that is still missing is fetched.
        /// </summary>
        public override async void OnInternetConnectionRecovered()
        {
            base.OnInternetConnectionRecovered();

            await GetLocations();
        }

        /// <summary>
        /// Favorites are re-read on every call. All locations are fetched only while MapLocations
        /// is empty, after awaiting the settings units. The user position and near places are
        /// fetched only while none are cached. Errors are logged, and the finally block clears
        /// IsBusy on every path.
        /// </summary>
        async Task GetLocations()
        {
            try
            {
                _allFavoritePlaces = _sessionManager.GetFavoriteLocations()?.Select(x => x.MapToFavoritePlaceItem());

                if (MapLocations?.Any() != true)
                {
                    IsBusy = true;

                    await _settingsService.GetUnitsAsync(CTS.Token);

                    // Assigning Locations also fires the tab subscription, which rebuilds
                    // MapLocations and ListedItems on the main thread.
                    Locations = await _sessionManager.GetLocations(CTS.Token);
                    MapLocations = new ReactiveList<BaseLocation>(Locations);
                }

                BaseLocation userMapLocation = null;

                if (_allNearPlaces?.Any() != true)
                {
                    IsBusy = true;

                    (Position position, LocationStatus locationStatus) = await GetUserLocation();

                    UserLocationStatus = locationStatus;

                    // With no position, userMapLocation stays null and is passed to GetNearPlaces
                    // as null.
                    if (position != null)
                    {
                        MapPositionHelper.SetUserPosition(position.Latitude, position.Longitude);
                        userMapLocation = new BaseLocation
                        {
                            Latitude = position.Latitude,
                            Longitude = position.Longitude,
                            LocationType = LocationType.User,
                            Name = "UserName",
                            Key = "UserKey"
                        };
                    }

                    _allNearPlaces = _sessionManager.GetNearPlaces(userMapLocation, Locations)?.Select(x => x.MapToPlaceItem());
                }

                // Same tab-based selection as the subscription in the constructor, applied to the
                // freshly loaded data.
                if (SelectedTab == TabOptions.All)
                {
                    ListedItems = GetListedItems(_allFavoritePlaces, _allNearPlaces?.Take(5), UserLocationStatus);
                }
                else
                {
                    var favorites = _allFavoritePlaces?.Where(x => x.Location.LocationType == SelectedLocationType);
                    var nearPlaces = _allNearPlaces?.Where(x => x.Location.LocationType == SelectedLocationType).Take(5);
                    ListedItems = GetListedItems(favorites, nearPlaces, UserLocationStatus);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks the location permission and requests it when it is not Granted. It then tries a
        /// live position with a 3.5 s timeout and falls back to the last known position. Any
        /// exception is logged and reported as NotAvailable with no position.
        /// </summary>
        public async Task<(Position, LocationStatus)> GetUserLocation()
        {
            try
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);

                PermissionStatus currentStatus = status;

                if (status != PermissionStatus.Granted)
                {
                    var newStatus = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);

                    if (newStatus.ContainsKey(Permission.Location))
                    {
                        currentStatus = newStatus[Permission.Location];
                    }
                }

                // Unknown is let through, so the position read is still tried. Any other
                // non-Granted status, such as Denied, returns Denied.
                if (currentStatus != PermissionStatus.Granted && currentStatus != PermissionStatus.Unknown)
                {
                    return (null, LocationStatus.Denied);
                }

                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 50;

                // This tests the status from before the request. When that check reported Denied,
                // a fresh CTS is created for the position read.
                if (status == PermissionStatus.Denied)
                {
                    CTS = new CancellationTokenSource();
                }

                var currentPosition = await locator.GetPositionAsync(TimeSpan.FromMilliseconds(3500), CTS.Token);

                // A null live fix falls back to the cached last known position. If that is also
                // null, the result is NotAvailable.
                if (currentPosition == null)
                {
                    currentPosition = await locator.GetLastKnownLocationAsync();

                    if (currentPosition == null)
                    {
                        return (null, LocationStatus.NotAvailable);
                    }
                }

                return (currentPosition, LocationStatus.Available);
            }
            catch (Exception ex)
            {
                LogError(ex);

                return (null, LocationStatus.NotAvailable);
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Replaces the Satellite default set in the constructor with the map type stored in
            // the session each time the page appears.
            mapType = _sessionManager.GetMapType();
        }
    }
}
