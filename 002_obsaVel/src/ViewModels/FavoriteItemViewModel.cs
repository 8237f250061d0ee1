/*
 * Row view model for one favorite location, holding its latest wind, wave and sea readings. It is
 * built from a FavoriteItem model or copied from another row. It refreshes through the favorite
 * service when it becomes visible or CheckOnAppearing runs. It refreshes only if no fetch is
 * running and the data is unloaded, invalidated or at least five minutes old. A finished refresh
 * pushes the row to the items observer, and DeleteItem pushes it to the delete observer.
 */
using obsaVel.Contracts;
using obsaVel.Models;
using obsaVel.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Rg.Plugins.Popup.Extensions;
using Splat;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace obsaVel.ViewModels
{
    public class FavoriteItemViewModel : BaseViewModel
    {       

        readonly IFavoriteService _favoriteService;
        readonly IObserver<FavoriteItemViewModel>
            _itemsObserver;

        readonly IObserver<FavoriteItemViewModel>
           _deleteSelectedOserver;
        /// <summary>
        /// Called at the start of each refresh, so a fetch uses whatever token the owner holds at
        /// that moment.
        /// </summary>
        readonly Func<CancellationToken> _cancellationTokenSource;



        /// <summary>
        /// False while a fetch runs and after a failed one; true once fetched data has been copied
        /// in.
        /// </summary>
        public bool dataUpdated;
        /// <summary>
        /// default(DateTime) marks the data as stale, so the next check always fetches.
        /// </summary>
        public DateTime lastUpdateTime;

        /// <summary>
        /// The last fetch; RequiresUpdate reads it so a second fetch does not start while one is
        /// running.
        /// </summary>
        Task<FavoriteItem> updatedTask;

       

        /// <summary>
        /// Any configuration change marks the readings stale, so the next visibility or appearing
        /// check fetches them again.
        /// </summary>
        protected override void OnConfigurationChanged(ConfigChanges changes)
        {
            lastUpdateTime = default(DateTime);
        }

        [Reactive]
        public BaseLocation Location { get; set; }
        [Reactive]
        public PredictionValue WindSpeed { get; set; }
        [Reactive]
        public PredictionValue SpeedMesure { get; set; }
        [Reactive]
        public PredictionValue WaveHeight { get; set; }
        [Reactive]
        public PredictionValue SeaHeight { get; set; }
        [Reactive]
        public int WindAlert { get; set; }
        [Reactive]
        public double? WindDegree { get; set; }
        [Reactive]
        public int WaveAlert { get; set; }
        [Reactive]
        public double? WaveDegree { get; set; }
        [Reactive]
        public int SeaHeightAlert { get; set; }
        [Reactive]
        public bool EditMode { get; set; }

        [Reactive]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Copies another row's readings and stamps now as the update time, so no fetch happens for
        /// five minutes. Unlike the model constructor, it also copies EditMode and clears IsBusy.
        /// </summary>
        public FavoriteItemViewModel(FavoriteItemViewModel favoriteItem,
            IObserver<FavoriteItemViewModel> itemsObserver,
            IObserver<FavoriteItemViewModel> deleteSelectedOserver,
            Func<CancellationToken> cancellationTokenSource) : base()
        {
            _cancellationTokenSource = cancellationTokenSource;
            _favoriteService = Locator.Current.GetService<IFavoriteService>();
            _reportsService = Locator.Current.GetService<IReportsService>();
            _logger = Locator.Current.GetService<Splat.ILogger>();
            _itemsObserver = itemsObserver;
            _deleteSelectedOserver = deleteSelectedOserver;
            IsBusy = false;
            Location = favoriteItem.Location;
            WindSpeed = favoriteItem.WindSpeed;
            SpeedMesure = favoriteItem.SpeedMesure;
            WaveHeight = favoriteItem.WaveHeight;
            SeaHeight = favoriteItem.SeaHeight;
            WindAlert = favoriteItem.WindAlert;
            WaveAlert = favoriteItem.WaveAlert;
            WaveDegree = favoriteItem.WaveDegree;
            WindDegree = favoriteItem.WindDegree;
            SeaHeightAlert = favoriteItem.SeaHeightAlert;
            EditMode = favoriteItem.EditMode;
            dataUpdated = true;
            lastUpdateTime = DateTime.Now;

            // WhenAnyValue first emits the current value, false by default, so nothing runs until
            // IsVisible becomes true; each later switch to true checks staleness.
            this.WhenAnyValue(x => x.IsVisible)
                .Subscribe(x =>
                {
                    if (x)
                    {
                        if (RequiresUpdate())
                            Update(_cancellationTokenSource());
                        else
                            IsBusy = false;
                    }
                });
        }
        /// <summary>
        /// Leaves lastUpdateTime at default, so the first time the row becomes visible it always
        /// fetches; IsBusy stays true from the base constructor until then.
        /// </summary>
        public FavoriteItemViewModel(FavoriteItem favoriteItem,
          IObserver<FavoriteItemViewModel> itemsObserver, 
          IObserver<FavoriteItemViewModel> deleteSelectedOserver,
          Func<CancellationToken> cancellationTokenSource) : base()
        {
            _cancellationTokenSource = cancellationTokenSource;
            _favoriteService = Locator.Current.GetService<IFavoriteService>();
            _reportsService = Locator.Current.GetService<IReportsService>();
            _logger = Locator.Current.GetService<Splat.ILogger>();
            _itemsObserver = itemsObserver;
            _deleteSelectedOserver = deleteSelectedOserver;
            Location = favoriteItem.Location;
            WindSpeed = favoriteItem.WindSpeed;
            SpeedMesure = favoriteItem.SpeedMesure;
            WaveHeight = favoriteItem.WaveHeight;
            SeaHeight = favoriteItem.SeaHeight;
            WindAlert = favoriteItem.WindAlert;
            WaveAlert = favoriteItem.WaveAlert;
            WaveDegree = favoriteItem.WaveDegree;
            WindDegree = favoriteItem.WindDegree;
            SeaHeightAlert = favoriteItem.SeaHeightAlert;
            this.WhenAnyValue(x => x.IsVisible)
                .Subscribe(x =>
                {
                    if (x)
                    {
                        if (RequiresUpdate())
                            Update(_cancellationTokenSource());
                        else
                            IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Empty string when Location or its key is null.
        /// </summary>
        public String Key => Location?.Key ?? "";




        /// <summary>
        /// Only notifies the delete observer; what happens to the row is up to that observer's
        /// subscriber.
        /// </summary>
        public void DeleteItem()
        {
            _deleteSelectedOserver?.OnNext(this);
        }

        /// <summary>
        /// A loaded row refreshes once 5 or more minutes have passed: loaded 4 minutes ago gives 4
        /// &lt; 5 and no fetch, loaded 5 minutes ago gives a fetch.
        /// </summary>
        bool RequiresUpdate()
        {
            // A faulted task counts as completed, so a failed fetch does not block the next one.
            if (updatedTask != null &&
                !updatedTask.IsCompleted &&
                !updatedTask.IsCanceled) return false;
            if (lastUpdateTime == default(DateTime)) return true;

            return (DateTime.Now - lastUpdateTime).TotalMinutes >= 5;
        }
        public void CheckOnAppearing()
        {
            if (RequiresUpdate())
            Update(_cancellationTokenSource());
            else
                IsBusy = false;
        }
      
        /// <summary>
        /// async void, so callers return at the first await and never see its exceptions; all of
        /// them are handled here. A token that is already cancelled returns early, yet finally
        /// still clears IsBusy.
        /// </summary>
        public async void Update(CancellationToken cancellationToken)
        {
            try
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                IsBusy = true;
                dataUpdated = false;

                // Stored before awaiting so RequiresUpdate can see the fetch in progress.
                updatedTask = _favoriteService.GetUpdatedFavorite(Location,cancellationToken);              

                var updatedFavorite = await updatedTask;

                // Location is kept; only the readings are taken from the fetched item.
                WindSpeed = updatedFavorite.WindSpeed;
                SpeedMesure = updatedFavorite.SpeedMesure;
                WaveHeight = updatedFavorite.WaveHeight;
                SeaHeight = updatedFavorite.SeaHeight;
                WindAlert = updatedFavorite.WindAlert;
                WaveAlert = updatedFavorite.WaveAlert;
                WindDegree = updatedFavorite.WindDegree;
                WaveDegree = updatedFavorite.WaveDegree;
                SeaHeightAlert = updatedFavorite.SeaHeightAlert;

                dataUpdated = true;
                lastUpdateTime = DateTime.Now;
                // The owner is notified only after a successful fetch, once every field is
                // updated.
                _itemsObserver?.OnNext(this);
            }
            catch (TaskCanceledException)
            {
                // Cancellations are logged at debug level and not reported; other failures are
                // reported and leave dataUpdated false and lastUpdateTime unchanged.
                _logger.Write($"TaskCanceledException", LogLevel.Debug);
            }
            catch (OperationCanceledException)
            {
                _logger.Write($"OperationCanceledException", LogLevel.Debug);
            }
            catch (Exception ex)
            {
                _logger.Write($"{ex.Message}", LogLevel.Error);
                _reportsService.Report(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }


    }
}
