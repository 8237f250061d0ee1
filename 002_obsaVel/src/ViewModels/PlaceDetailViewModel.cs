/*
 * Drives a place detail screen with a current-state tab and a predictions tab. Init runs from
 * InitCommand, from connection recovery, or from the next Appearing event after a configuration
 * change. It takes Location from the bundle, sets the favorite flag and title, and starts one
 * daily extended predictions request. It then loads the current state, the predictions, or both.
 * Switching tabs loads a tab's data lazily when it is still empty. LoadCurrentState fills
 * stations, the three status cards and Location.AemetStation, and LoadPredictions, MoreCommand and
 * the sea-level reading all read that shared state afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models;
using obsaVel.Models.Api;
using obsaVel.Models.Api.Predictions;
using obsaVel.Contracts;
using obsaVel.Contracts.Services;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.ViewModels.Places;
using obsaVel.ViewModels.Places.Detail;
using obsaVel.Locales;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using obsaVel.Managers;
using System.Globalization;
using Splat;

namespace obsaVel.ViewModels
{
    /// <summary>
    /// Bundle supplies the Location; _navigationService, CTS, IsBusy, LogError and LifecycleObs
    /// come from BaseViewModel.
    /// </summary>
    public class PlaceDetailViewModel : BaseViewModel<PlaceDetailBundle>
    {
        private readonly ISettingsService _settingsService;
        private readonly ISessionManager _sessionManager;
        private readonly IPredictionsManager _predictionsManager;
        private readonly ISimoService _apiService;

        /// <summary>
        /// The three cards are kept as fields because MoreCommand and LoadPredictions read their
        /// station ids after LoadCurrentState has built them. They stay null until the current
        /// state loads.
        /// </summary>
        private WindStatusCardInfoViewModel WindPredictionCard;
        private SurfStatusCardInfoViewModel SurfPredictionCard;
        private SeaLevelStatusCardInfoViewModel SeaLevelPredictionCard;
        /// <summary>
        /// Holds the Appearing subscription set up by OnConfigurationChanged, so a later load can
        /// dispose it.
        /// </summary>
        private IDisposable configChangesSubscription;

        /// <summary>
        /// Kept reactive so that MoreCommand's can-execute observable sees each new station list
        /// set by LoadCurrentState.
        /// </summary>
        [Reactive] private IEnumerable<StationItem> stations { get; set; }

        /// <summary>
        /// Set by LoadPredictions. Its reactivity enables MoreCommandPredictions once at least one
        /// hourly row exists.
        /// </summary>
        [Reactive] private IEnumerable<HourlyPrediction> hourlyPredictions { get; set; }

        [Reactive] public bool IsFavorite { get; set; }

        [Reactive] public BaseLocation Location { get; private set; }

        [Reactive] public DateTime FirstInfoDate { get; private set; }

        [Reactive] public DateTime LastInfoDate { get; private set; }

        [Reactive] public DetailTab SelectedTab { get; set; }

        [Reactive] public AemetPredictionViewModel CurrentStateAemetPrediction { get; set; }

        public ReactiveCommand<Unit, Unit> FavoriteCommand { get; }

        public ReactiveCommand<Unit, Unit> InitCommand { get; }

        public ReactiveCommand<Unit, Unit> MoreCommand { get; }

        public ReactiveCommand<Unit, Unit> MoreCommandPredictions { get; }

        public ReactiveCommand<Unit, Unit> ShowHelpCommand { get; }

        [Reactive] public List<StatusCardInfoViewModel> CurrentStatePredictions { get; set; }

        [Reactive] public bool ShowPredictionsToast { get; set; }

        [Reactive] public List<NextDayPredictionItemViewModel> PredictionItems { get; internal set; }

        [Reactive] public PredictionItemViewModel SurfHeightPrediction { get; set; }

        [Reactive] public PredictionItemViewModel SeaTemperaturePrediction { get; set; }

        [Reactive] public PredictionItemViewModel SeaLevelPrediction { get; set; }

        /// <summary>
        /// Any dependency passed as null is resolved from Splat's Locator. Passing a value replaces
        /// the registered service.
        /// </summary>
        public PlaceDetailViewModel(ISessionManager sessionManager = null,
                                    ISettingsService settingsService = null,
                                    ISimoService apiService = null,
                                    IPredictionsManager predictionsManager = null)
        {
            ResourceManager = PlaceDetailLocal.ResourceManager;

            _predictionsManager = predictionsManager ?? Locator.Current.GetService<IPredictionsManager>();

            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();

            _apiService = apiService ?? Locator.Current.GetService<ISimoService>();

            _settingsService = settingsService ?? Locator.Current.GetService<ISettingsService>();

            // The flag is flipped before SetFavorite so the session manager receives the new
            // state. For example, a place that is not a favorite is stored with true.
            FavoriteCommand = ReactiveCommand.Create(() =>
            {
                IsFavorite = !IsFavorite;
                _sessionManager.SetFavorite(Location, IsFavorite);
            });

            // Enabled only when stations holds at least one item. This also guarantees that
            // stations.ToList() below has a list to copy.
            var moreCommandCanExecite = this.WhenAnyValue(x => x.stations, (n) => n != null && n.Any());

            // Sends the detail page the place plus the station id behind each card: surf, sea
            // temperature, sea level and wind. A card that has not been built yet contributes a
            // null id.
            MoreCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                var bundle = new PlaceDetailCurrentStatusBundle(Bundle?.Location,
                                                                SurfPredictionCard?.StationId,
                                                                SeaTemperaturePrediction?.StationId,
                                                                SeaLevelPredictionCard?.StationId,
                                                                WindPredictionCard?.StationId,
                                                                stations.ToList());

                await _navigationService.NavigateToAsync<PlaceDetailCurrentStatusViewModel, PlaceDetailCurrentStatusBundle>(bundle);
            }, moreCommandCanExecite);

            MoreCommand.ThrownExceptions.Subscribe(e =>
            {
                LogError(e);
            });

            var moreCommandPredictionsCanExecite = this.WhenAnyValue(x => x.hourlyPredictions, (n) => n != null && n.Any());

            MoreCommandPredictions = ReactiveCommand.CreateFromTask(async () =>
            {
                // Keeps only hourly rows dated before the calendar day three days ahead. For
                // example, at 23:00 on day D the cutoff is D+3 at 00:00, so rows dated D, D+1 and
                // D+2 pass.
                await _navigationService.NavigateToAsync<PlaceDetailPredictionViewModel, PlaceDetailPredictionBundle>(new PlaceDetailPredictionBundle(Bundle.Location, stations, hourlyPredictions.Where(x => x.PredictionDate.Date < DateTime.Now.AddDays(3).Date)));
            }, moreCommandPredictionsCanExecite);

            // The command path never forces a refresh, so it loads only the tab currently
            // selected.
            InitCommand = ReactiveCommand.CreateFromTask(() => Init(false));

            CommandsExceptionHandler(FavoriteCommand, InitCommand, MoreCommand, MoreCommandPredictions);

            ShowHelpCommand = ReactiveCommand.CreateFromTask(ShowHelp);

            // WhenAnyValue also emits the current tab on subscription. That happens during
            // construction, while Location is still null, so the guard below makes it a no-op
            // until Init has set a Location.
            this.WhenAnyValue(x => x.SelectedTab).Subscribe(async x =>
            {
                try
                {
                    if (Location == null)
                        return;

                    if (x == DetailTab.Predictions)
                    {
                        // A tab counts as loaded once it has prediction items. A null or empty
                        // list triggers a fresh request for the daily list and then
                        // LoadPredictions.
                        if (PredictionItems == null || !PredictionItems.Any())
                        {
                            IsBusy = true;

                            // Two-letter ISO code of the selected language's culture, passed to
                            // the API. For example, a Spanish culture gives "es".
                            var lang = _sessionManager?.GetSelectedLanguage().ToCultureInfo().TwoLetterISOLanguageName;
                            Task<List<DailyExtendedPrediction>> dailyExtendedPredictionsTask = _apiService.GetDailyExtendedPredictions(Location.LocationType, Location.Key, lang, CTS.Token);
                            await LoadPredictions(lang, dailyExtendedPredictionsTask, CTS.Token);
                        }
                    }
                    else if (x == DetailTab.CurrentState)
                    {
                        //Cargar el estado actual solo si no hay información cargada
                        if (SeaLevelPrediction == null)
                        {
                            // The current state is treated as loaded once SeaLevelPrediction is
                            // set. LoadCurrentState assigns it near its end, so a load that failed
                            // earlier is retried on the next switch to this tab.
                            IsBusy = true;
                            var lang = _sessionManager?.GetSelectedLanguage().ToCultureInfo().TwoLetterISOLanguageName;
                            Task<List<DailyExtendedPrediction>> dailyExtendedPredictionsTask = _apiService.GetDailyExtendedPredictions(Location.LocationType, Location.Key, lang, CTS.Token);
                            await LoadCurrentState(lang, dailyExtendedPredictionsTask, CTS.Token);
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed, so a failed tab load leaves earlier data in
                    // place.
                    LogError(e);
                }
                finally
                {
                    IsBusy = false;
                    configChangesSubscription?.Dispose();
                }
            });
        }

        /// <summary>
        /// After connectivity returns, both tabs are reloaded through Init with forceRefresh.
        /// </summary>
        public async override void OnInternetConnectionRecovered()
        {
            base.OnInternetConnectionRecovered();
            
            await Init(true);
        }

        /// <summary>
        /// With forceRefresh, both loaders share the same daily extended predictions task. Awaiting
        /// a finished task twice just returns its result again, so only one request is made.
        /// Without forceRefresh, only the selected tab is loaded.
        /// </summary>
        public async Task Init(bool forceRefresh)
        {
            try
            {
                IsBusy = true;

                // When Bundle is null, the Location from an earlier run is kept.
                if (Bundle != null)
                {
                    Location = Bundle.Location;
                    _logger.Write("LOCATION: Id: " + Location.Key + " AemetId: " + Location.AemetStation, Splat.LogLevel.Debug);
                }

                // Favorites are matched by Key, so another location object with the same Key still
                // counts as a favorite.
                if (_sessionManager.GetFavoriteLocations() != null)
                    IsFavorite = _sessionManager.GetFavoriteLocations()?.FirstOrDefault(x => x.Key == Location.Key) != null;

                Title = Location.Name;

                var lang = _sessionManager?.GetSelectedLanguage().ToCultureInfo().TwoLetterISOLanguageName;

                // Started before either loader so that its request runs while the sea status and
                // hourly requests are in flight.
                Task<List<DailyExtendedPrediction>> dailyExtendedPredictionsTask = _apiService.GetDailyExtendedPredictions(Location.LocationType, Location.Key, lang, CTS.Token);

                if (forceRefresh)
                {
                    await LoadCurrentState(lang, dailyExtendedPredictionsTask, CTS.Token);
                    await LoadPredictions(lang, dailyExtendedPredictionsTask, CTS.Token);
                }
                else
                {
                    if (SelectedTab == DetailTab.CurrentState)
                    {
                        await LoadCurrentState(lang, dailyExtendedPredictionsTask, CTS.Token);
                    }
                    else
                    {
                        await LoadPredictions(lang, dailyExtendedPredictionsTask, CTS.Token);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure, including a missing Location or a failed API call, is logged rather
                // than rethrown. IsBusy is cleared in the finally block.
                LogError(e);
            }
            finally
            {
                IsBusy = false;
                configChangesSubscription?.Dispose();
            }
        }

        protected override void OnConfigurationChanged(ConfigChanges changes)
        {
            base.OnConfigurationChanged(changes);
            // After a configuration change, the next Appearing event reloads everything. Each call
            // disposes the earlier subscription before replacing it, and a load disposes it.
            configChangesSubscription?.Dispose();
            configChangesSubscription = LifecycleObs.Where(e => e == LifecicleEvents.Appearing)
             .Subscribe(async (e) =>
             {
                 await Init(true);
             });
        }

        /// <summary>
        /// Awaits the sea status and daily requests together, then derives every current-state
        /// view-model value from the one sea status response. Call order inside matters: stations
        /// must be set before the cards and GetSeaLevelPrediction read it. The sea level card must
        /// exist before GetSeaLevelPrediction reads its MainDataType.
        /// </summary>
        private async Task LoadCurrentState(string lang, Task<List<DailyExtendedPrediction>> dailyExtendedPredictionsTask, CancellationToken cancellationToken)
        {
            var seaLevelPredictionTask = _apiService.GetSeaStatusExtendedPredictions(Location.LocationType, Location.Key, lang,cancellationToken);

            // WhenAll lets both requests run concurrently. The await on the next line then returns
            // the finished result without waiting again.
            await Task.WhenAll(seaLevelPredictionTask, dailyExtendedPredictionsTask);
            SeaStatusExtendedResponse seaLevelPrediction = await seaLevelPredictionTask;

            // Overwrites the AEMET station with the response's value, which may be null.
            // LoadPredictions and the AEMET current prediction below both use this value.
            Location.AemetStation = seaLevelPrediction?.AemetStation;

            // Only the first date entry is used. Its UTC first and last timestamps are converted
            // and bound as the information window.
            var currentPredictionInfo = seaLevelPrediction?.Dates?.FirstOrDefault();
            if (currentPredictionInfo != null)
            {
                LastInfoDate = DateTimeHelper.GetDateTimeFromUtc(currentPredictionInfo.LastDate);
                FirstInfoDate = DateTimeHelper.GetDateTimeFromUtc(currentPredictionInfo.FirstDate);
            }

            // The first alert, if any, is shared by every card and reading built below.
            Alert currentAlert = seaLevelPrediction?.Alert?.FirstOrDefault();

            stations = seaLevelPrediction.Stations;

            WindPredictionCard = new WindStatusCardInfoViewModel(currentAlert, seaLevelPrediction, stations, _settingsService, _sessionManager,_navigationService);

            List<DailyExtendedPrediction> dailyExtendedPredictions = await dailyExtendedPredictionsTask;
            // The sea level card receives only today's daily entry, matched against
            // DateTime.Today. When no entry has today's date, it receives null.
            SeaLevelPredictionCard = new SeaLevelStatusCardInfoViewModel(currentAlert, stations, seaLevelPrediction, dailyExtendedPredictions?.FirstOrDefault(x => x.PredictionDate.Date == DateTime.Today.Date), _settingsService, _sessionManager, _navigationService);

            SurfPredictionCard = new SurfStatusCardInfoViewModel(currentAlert, seaLevelPrediction, stations, _settingsService, _sessionManager, _navigationService);
            // Drops cards whose MainData is null and orders the rest by Type. For example, if the
            // surf card has no main data, the list holds only the wind and sea level cards in Type
            // order.
            CurrentStatePredictions = new List<StatusCardInfoViewModel>() { WindPredictionCard, SeaLevelPredictionCard, SurfPredictionCard }.Where(x => x.MainData != null).OrderBy(x=>x.Type).ToList();

            SurfHeightPrediction = GetSurfPrediction(seaLevelPrediction, currentAlert);
            SeaTemperaturePrediction = GetSeaTemperaturePrediction(seaLevelPrediction);
            SeaLevelPrediction = GetSeaLevelPrediction(seaLevelPrediction, currentAlert);

            // Runs last, after Location.AemetStation has been refreshed from the sea status
            // response.
            CurrentStateAemetPrediction = await _predictionsManager.GetAEMETCurrentPrediction(Location, cancellationToken);
        }

        private async Task LoadPredictions(string lang, Task<List<DailyExtendedPrediction>> dailyExtendedPredictionsTask, CancellationToken cancellationToken)
        {
            // Uses the station id of SeaLevelPredictionCard, which only LoadCurrentState creates.
            // This is why Init with forceRefresh loads the current state before the predictions;
            // without it the hourly rows come with no sea-level gauge.
            hourlyPredictions = await _apiService.GetHourlyPredictions(Location.LocationType, Location.Key, lang, SeaLevelPredictionCard?.StationId, cancellationToken);

            // Usually already finished, since it was started before the hourly request.
            List<DailyExtendedPrediction> dailyExtendedPredictions = await dailyExtendedPredictionsTask;

            // The daily dates are sorted so that First and Last bound the AEMET request range. An
            // empty daily list makes First throw, and that exception reaches the caller's catch
            // block.
            var datesAtePredictions = dailyExtendedPredictions.Select(x => x.PredictionDate.Date).OrderBy((x) => x);

            var firstDate = datesAtePredictions.First();
            var lastDate = datesAtePredictions.Last();
            IList<AemetPredictionViewModel> aemetPredictions = await _predictionsManager.GetNextDaysAEMETPrediction(Location.AemetStation, firstDate, lastDate, CTS.Token);

            // Builds one item per daily entry. Each item gets the hourly rows with the same date,
            // the AEMET prediction for that date if one exists, and three converters: wind in
            // km/h, Hm0 in metres, and sea level in metres.
            PredictionItems = dailyExtendedPredictions?.Select(x => NextDayPredictionItemViewModel.GetPrediction(x, SeaLevelPredictionCard?.Station, hourlyPredictions.Where(h => h.PredictionDate.Date == x.PredictionDate.Date),
                                                                                                                 aemetPredictions?.FirstOrDefault(y => y.Date.Date == x.PredictionDate.Date),
                                                                                                                 (a) => _settingsService.GetPredictionValue(a, "WindSpeed", "KILOMETER_PER_HOUR"),
                                                                                                                 (b) => _settingsService.GetPredictionValue(b, "Hm0", "METER"),
                                                                                                                 (c) =>
                                                                                                                 {
                                                                                                                     // The sea-level converter first rebases the raw
                                                                                                                     // value against the station's zeros info using the
                                                                                                                     // mean-level reference. It then formats the rebased
                                                                                                                     // amount as a string for GetPredictionValue. When
                                                                                                                     // there is no amount, it returns an empty
                                                                                                                     // PredictionValue.
                                                                                                                     var zerosInfo = SeaLevelPredictionCard?.Station?.ZerosInfo;
                                                                                                                     PredictionValue seaLevelReference = _settingsService.GetSealLevelReferenceValue(c, zerosInfo, SeaLevelReference.NivelMedio);
                                                                                                                     if (seaLevelReference.Ammount.HasValue)
                                                                                                                     {
                                                                                                                         string strValue = seaLevelReference.Ammount.Value.ToDoubleString();
                                                                                                                         return _settingsService.GetPredictionValue(strValue, "SeaLevel", "METER");
                                                                                                                     }
                                                                                                                     return new PredictionValue();
                                                                                                                 }))?.ToList();
        }

        /// <summary>
        /// Always returns an item typed SurfVelocity. The alert level, value and direction are
        /// filled only when an alert or swell entry exists.
        /// </summary>
        private PredictionItemViewModel GetSurfPrediction(SeaStatusExtendedResponse response, Alert alert)
        {
            PredictionItemViewModel prediction = new PredictionItemViewModel();

            prediction.PredictionType = PredictionType.SurfVelocity;
            if (alert != null)
            {
                prediction.AlertLevel = new AlertLevel { Level = alert.Surf };
            }

            var currentSwell = response?.Swell?.FirstOrDefault();
            if (currentSwell != null)
            {
                prediction.StationId = currentSwell.Station;
                prediction.Value = _settingsService.GetPredictionValue(currentSwell.Hm0, "Hm0", "METER");
                // Parsed with the invariant culture, allowing only a decimal point. For example,
                // "225.5" gives 225.5 degrees, while "-10" or "1,000" fail to parse and leave
                // Direction unset.
                if (double.TryParse(currentSwell.Dmd, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double degrees))
                    prediction.Direction = new Direction() { Degrees = degrees };
            }
            return prediction;
        }

        /// <summary>
        /// Uses the first temperature entry's Ts value in Celsius. Without an entry, the item
        /// carries only its type.
        /// </summary>
        private PredictionItemViewModel GetSeaTemperaturePrediction(SeaStatusExtendedResponse response)
        {
            PredictionItemViewModel prediction = new PredictionItemViewModel();

            prediction.PredictionType = PredictionType.SeaTemperature;

            var currentTemperature = response?.Temperature?.FirstOrDefault();
            if (currentTemperature != null)
            {
                prediction.StationId = currentTemperature.Station;
                prediction.Value = _settingsService.GetPredictionValue(currentTemperature.Ts, "WaterTemp", "CELSIUS_DEGREE");
            }

            return prediction;
        }

        /// <summary>
        /// Starts as NeutralTide. The type changes to the sea level card's main data type only when
        /// the rebased level yields an amount, and falls back to NeutralTide if that card is null.
        /// </summary>
        private PredictionItemViewModel GetSeaLevelPrediction(SeaStatusExtendedResponse response, Alert alert)
        {
            PredictionItemViewModel prediction = new PredictionItemViewModel()
            {
                PredictionType = PredictionType.NeutralTide,
            };
            if (alert != null)
            {
                prediction.AlertLevel = new AlertLevel { Level = alert.SeaLevel };
            }

            var level = response?.Level?.FirstOrDefault();
            if (level != null)
            {
                prediction.StationId = level.Station;
                // The station is looked up in the stations field that LoadCurrentState set just
                // before. If no station id matches, the zeros info passed below is null.
                var currentStation = stations?.FirstOrDefault(x => x.Id == level.Station);
                PredictionValue seaLevelReference = _settingsService.GetSealLevelReferenceValue(level.Nivel, currentStation?.ZerosInfo, SeaLevelReference.NivelMedio);
                if (seaLevelReference.Ammount.HasValue)
                {
                    prediction.Value = _settingsService.GetPredictionValue(seaLevelReference.Ammount.Value.ToDoubleString(), "SeaLevel", "METER");
                }
                if (prediction.Value != null)
                {
                    if (prediction.Value.Ammount.HasValue)
                        prediction.PredictionType = SeaLevelPredictionCard?.MainDataType ?? PredictionType.NeutralTide;
                }
            }
            return prediction;
        }

        #region Ayuda

        /// <summary>
        /// Set by SetAnchorsProvider. While it is null, the help popups below open with no hints.
        /// </summary>
        private IAnchorsProvider _provider;

        public void SetAnchorsProvider(IAnchorsProvider anchorsProvider)
        {
            _provider = anchorsProvider;
        }

        /// <summary>
        /// Builds three hints: favorites, current-state "more" and AEMET. Each pairs an anchor from
        /// the provider with its localized text, then shows them as a PlaceDetail help popup.
        /// </summary>
        public async Task ShowCurrentStateHelp()
        {
            List<HelpHint> hints = new List<HelpHint>();
            if (_provider != null)
            {
                hints.Add(new HelpHint(_provider.GetFavoritesAnchor(), HelpLocal.placeDetailFavorite));
                hints.Add(new HelpHint(_provider.GetCurrentStateMoreAnchor(), HelpLocal.placeDetailMore));
                hints.Add(new HelpHint(_provider.GetCurrentStateAemetAnchor(), HelpLocal.placeDetailAemet));
            }
            var bundle = new HelpBundle(hints, HelpViewType.PlaceDetail);
            await _navigationService.ShowPopUp<HelpViewModel, HelpBundle>(bundle);
        }

        /// <summary>
        /// Same as the current-state help, except that the "more" and AEMET anchors and the AEMET
        /// text belong to the predictions tab.
        /// </summary>
        public async Task ShowPredictionsHelp()
        {
            List<HelpHint> hints = new List<HelpHint>();
            if (_provider != null)
            {
                hints.Add(new HelpHint(_provider.GetFavoritesAnchor(), HelpLocal.placeDetailFavorite));
                hints.Add(new HelpHint(_provider.GetPredictionsMoreAnchor(), HelpLocal.placeDetailMore));
                hints.Add(new HelpHint(_provider.GetPredictionsAemetAnchor(), HelpLocal.placeDetailPredictionAemet));
            }

            var bundle = new HelpBundle(hints, HelpViewType.PlaceDetail);
            await _navigationService.ShowPopUp<HelpViewModel, HelpBundle>(bundle);
        }

        /// <summary>
        /// Run by ShowHelpCommand. It shows the level information popup for the place detail view.
        /// </summary>
        public async Task ShowHelp()
        {
            await _navigationService.ShowPopUp<LevelInfoViewModel, LevelInfoBundle>(new LevelInfoBundle(LevelInfoViewType.PlaceDetail));
        }

        #endregion Ayuda

        /// <summary>
        /// CurrentState is value 0, so a new view model starts on that tab, and Init without a
        /// forced refresh loads the current state first.
        /// </summary>
        public enum DetailTab
        {
            CurrentState = 0,
            Predictions = 1
        }
    }
}
