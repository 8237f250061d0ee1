/*
 * Keeps the list of saved favorite locations for the favorites screen. LoadData reads the favorite
 * service and builds or updates an observable collection of FavoriteItemViewModel. It also
 * subscribes to two subjects that every item receives: one lets an item ask to be replaced, the
 * other asks for deletion. Deletion removes the item from the collection and clears the favorite
 * flag through the session manager. InitCommand and internet recovery both run LoadData,
 * EditCommand switches edit mode on every item, and UpdateDate follows the favorite service's
 * LastUpdate.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Splat;
using obsaVel.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System.Reactive;
using System.Reactive.Linq;
using obsaVel.Contracts;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using obsaVel.Locales;

namespace obsaVel.ViewModels
{
    public class FavoritesViewModel : BaseViewModel, IDisposable
    {
        private readonly IFavoriteService _favoriteService;
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsService _settingsService;
        private bool _editMode;
        private ObservableCollection<FavoriteItemViewModel> _favorites;
        /// <summary>
        /// Shared with every item view model; an item pushes itself here so the LoadData
        /// subscription swaps in a rebuilt copy at the same position.
        /// </summary>
        private readonly Subject<FavoriteItemViewModel> itemsLoadingObserver;
        /// <summary>
        /// Shared with every item view model; an item pushed here is removed through
        /// RemoveFavorite.
        /// </summary>
        private readonly Subject<FavoriteItemViewModel> itemDelectedObserver;
        /// <summary>
        /// Each LoadData run disposes and replaces both subscriptions, so repeated loads keep one
        /// handler per subject instead of stacking them.
        /// </summary>
        private IDisposable itemLoadedSubscription;
        private IDisposable itemDeletedSubscription;

        public ObservableCollection<FavoriteItemViewModel> Favorites
        {
            get { return _favorites; }
            set { this.RaiseAndSetIfChanged(ref _favorites, value); }
        }

        [Reactive]
        public bool IsEmptyList { get; set; }

        [ObservableAsProperty]
        public DateTime UpdateDate { get; }

        public ReactiveCommand<Unit, Unit> InitCommand { get; }
        public ReactiveCommand<Unit, Unit> EditCommand { get; }

        /// <summary>
        /// Declared with new, so it runs only when called through a FavoritesViewModel reference;
        /// the base is disposed first, then both item subscriptions.
        /// </summary>
        public new void Dispose()
        {
            base.Dispose();
            itemLoadedSubscription?.Dispose();
            itemDeletedSubscription?.Dispose();
        }

        public FavoritesViewModel(
            ISessionManager sessionManager = null,
            IFavoriteService favoriteService = null,
            ISettingsService settingsService = null)
        {
            // Each service falls back to the Splat locator when no argument is given.
            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
            _favoriteService = favoriteService ?? Locator.Current.GetService<IFavoriteService>();
            _settingsService = settingsService ?? Locator.Current.GetService<ISettingsService>();

            // Subscription management
            itemsLoadingObserver = new Subject<FavoriteItemViewModel>();
            itemDelectedObserver = new Subject<FavoriteItemViewModel>();

            //  Local resources
            ResourceManager = FavoritesLocal.ResourceManager;

            // Commands to call to service
            InitCommand = ReactiveCommand.CreateFromTask(LoadData);
            EditCommand = ReactiveCommand.Create(EditMode);

            //  Reactive
            this
               .WhenAnyValue(x => x._favoriteService.LastUpdate)
               .ToPropertyEx(this, x => x.UpdateDate);

            // Only InitCommand is passed to the shared exception handling; EditCommand is not.
            CommandsExceptionHandler(
                InitCommand
                );
        }

        /// <summary>
        /// This is async void, but LoadData catches and logs its own exceptions, so none escape
        /// here.
        /// </summary>
        public async override void OnInternetConnectionRecovered()
        {
            base.OnInternetConnectionRecovered();
            await LoadData();
        }

        #region Private members
        private async Task LoadData()
        {
            try
            {
                // Loads local favorites
                await _settingsService.GetUnitsAsync(CTS.Token);
                // Entries without a location are dropped. The filter is deferred, so it runs again
                // each time currentFavorites is enumerated below.
                var currentFavorites = _favoriteService.GetFavorites().Where(x => x != null && x.Location != null);
                // On the first load, or when the list is empty, the whole collection is built from
                // the store.
                if (Favorites == null || Favorites.Count == 0)
                {
                    IEnumerable<FavoriteItemViewModel> result = currentFavorites.Select(x => new FavoriteItemViewModel(x, itemsLoadingObserver, itemDelectedObserver, () => CTS.Token));
                    Favorites = new ObservableCollection<FavoriteItemViewModel>(result);
                }
                else
                {
                    // These are the keys shown on screen but no longer in the store. Example:
                    // shown A,B and stored B,C gives A, so the collection is rebuilt from B,C.
                    // Shown A,B and stored A,B,C gives nothing, so C is appended and every item is
                    // rechecked.
                    var updatedFavorites = Favorites.Select(x => x.Key).Where(x => !currentFavorites.Any(y => y.Location.Key == x));
                    if (updatedFavorites != null && updatedFavorites.Any())
                    {
                        IEnumerable<FavoriteItemViewModel> result = currentFavorites.Select(x => new FavoriteItemViewModel(x, itemsLoadingObserver, itemDelectedObserver, () => CTS.Token));
                        Favorites = new ObservableCollection<FavoriteItemViewModel>(result);
                    }
                    else
                    {
                        foreach (var favItem in currentFavorites)
                        {
                            if (!Favorites.Any(x => x.Key == favItem.Location.Key))
                                Favorites.Add(new FavoriteItemViewModel(favItem, itemsLoadingObserver, itemDelectedObserver, () => CTS.Token));
                        }

                        foreach (var x in Favorites)
                        {
                            x.CheckOnAppearing();
                        }
                    }
                }

                // Subscribe to reload the item when data has been upgraded; a later load replaces
                // both subscriptions.
                itemLoadedSubscription?.Dispose();
                itemLoadedSubscription = itemsLoadingObserver
                    .Where(vm => vm != null)
                    .Subscribe(x =>
                    {
                        // IndexOf looks for the emitted instance; if it was already replaced or
                        // removed, the index is -1 and nothing changes.
                        int index = Favorites.IndexOf(x);
                        if (index >= 0)
                        {
                            Favorites[index] = new FavoriteItemViewModel(x, itemsLoadingObserver, itemDelectedObserver, () => CTS.Token);
                            var isChecking = Favorites[index].IsBusy;
                        }
                    });

                // Subscribe to Delete request for favorite items
                itemDeletedSubscription?.Dispose();
                itemDeletedSubscription = itemDelectedObserver
                    .Where(vm => vm != null)
                    .Subscribe(x =>
                    {
                        RemoveFavorite(x.Location);
                    });
            }
            catch (Exception e)
            {
                LogError(e);
            }
            finally
            {
                IsBusy = false;
                // IsEmptyList takes the value of Favorites?.Any(), which is false when the
                // collection is null.
                IsEmptyList = Favorites?.Any() == true;
            }
        }

        private void EditMode()
        {
            if (!_editMode)
            {
                // ToList forces the lazy Select to run; without it no item's EditMode would
                // change.
                Favorites.Select(x =>
                {
                    x.EditMode = true;
                    return x;
                }).ToList();
            }
            else
            {
                Favorites.Select(x =>
                {
                    x.EditMode = false;
                    return x;
                }).ToList();
            }
            _editMode = !_editMode;
        }

        private void RemoveFavorite(BaseLocation location)
        {
            // This takes the first item whose location key matches. If none matches, Remove(null)
            // leaves the collection unchanged, but the store is still updated below.
            var fIvm = Favorites.FirstOrDefault(x => x.Location.Key == location.Key);
            Favorites.Remove(fIvm);
            IsEmptyList = Favorites.Any();

            // Delete the item from the local store
            _sessionManager.SetFavorite(location, false);
        }
        #endregion
    }
}
