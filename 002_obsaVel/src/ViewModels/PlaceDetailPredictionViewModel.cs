/*
 * Backs a place's prediction screen, which has three tabs: graphics, a per-day prediction table,
 * and a models map. Tab flags set by TabCommand, OnAppearing or Init feed SetCurrentTab.
 * SetCurrentTab sets CurrentTab and loads that tab's data only if it is still empty. Init instead
 * reloads the current tab for advanced users, and sends other users to the models tab. Picking a
 * day loads that day's hourly predictions. A configuration change re-runs Init on the next
 * Appearing event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Contracts.Managers;
using obsaVel.Contracts.Services;
using obsaVel.Extensions;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;
using obsaVel.Views.Controls;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace obsaVel.ViewModels
{
    public class PlaceDetailPredictionViewModel:BaseViewModel<PlaceDetailPredictionBundle>
    {
        /// <summary>
        /// Holds the session, which gives the user type and the selected language.
        /// </summary>
        private readonly ISessionManager _sessionManager;
        private readonly ISimoService _apiService;
        private readonly IGraphicsManager _graphicsManager;
        private ILocationDetailService _locationDetailService;
        /// <summary>
        /// Set only by OnConfigurationChanged, and disposed at the end of OnAppearing and Init.
        /// </summary>
        private IDisposable configChangesSubscription;


        #region propertys
        [Reactive] public ReactiveList<CustomPin> MapLocations { get; set; }
        [Reactive] public int MapZoomLevel { get; set; }
        public enum CurrenStatusTap
        {
            Models,
            Graps,
            Tables 
        }
        public ReactiveCommand<string,Unit> TabCommand { get; }
        [Reactive] public bool ModelsIsActive { get; set; }
        [Reactive] public bool GraphicsIsActive { get; set; }
        [Reactive] public bool TablesIsActive { get; set; }

        private string currentTabName = "";


        [Reactive] public bool IsAdvanceUser{ get; set; }
        
        /// <summary>
        /// Tab index set by SetCurrentTab: 0 is graphics, 1 is tables and 2 is models.
        /// </summary>
        [Reactive] public int CurrentTab{ get; set; }
        [Reactive] public DateSelectableItem SelectedDay{ get; set; }
        [Reactive] public List<DateSelectableItem> DatesItems{ get; set; }
        [Reactive] public IEnumerable<HourlyPrediction> PredictionsList {get;set;}
        [Reactive] public IEnumerable<GraphicViewModel> Graphics{ get; set; }


        #endregion

        public ReactiveCommand<Unit, Unit> InitCommand { get; }
        public ReactiveCommand<Unit, Unit> CheckUserCommand { get;  }
        
        /// <summary>
        /// A dependency passed as null is resolved from the Splat service locator instead.
        /// </summary>
        public PlaceDetailPredictionViewModel(ISessionManager sessionManager = null, ISimoService apiService = null,
            IGraphicsManager graphicsManager = null,ILocationDetailService locationDetailService = null)
        {
            GraphicsIsActive = true;
            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
            _apiService = apiService ?? Locator.Current.GetService<ISimoService>();
            _graphicsManager = graphicsManager ?? Locator.Current.GetService<IGraphicsManager>();
            _locationDetailService = locationDetailService ?? Locator.Current.GetService<ILocationDetailService>();

            this.ResourceManager = PlacesDetailPrediction.ResourceManager;
            // OnAppearing compares against this value to find out whether the user type has
            // changed.
            IsAdvanceUser = _sessionManager.GetUserType() == UserType.Advanced;
            InitCommand = ReactiveCommand.CreateFromTask(Init);
            // The argument must be exactly "ModelsTap", "GrapsTap" or "TablesTap". Any other
            // string clears all three flags, so SetCurrentTab selects and loads nothing. The task
            // from SetCurrentTab is not awaited, so the command finishes before loading does.
            TabCommand = ReactiveCommand.Create<string, Unit>(arg =>
            {
                ModelsIsActive = arg.Equals("ModelsTap");
                GraphicsIsActive = arg.Equals("GrapsTap");
                TablesIsActive = arg.Equals("TablesTap");
                SetCurrentTab();
                return Unit.Default;
            });

            // Reloads the prediction list whenever a non-null day is selected. The async handler
            // runs as a fire-and-forget subscriber.
            this.WhenAnyValue(vm => vm.SelectedDay)
                .Where(x => x != null)
                .SubscribeOn(RxApp.MainThreadScheduler)
                .Subscribe(
                    async x =>
                    {
                        // Skips the reload when the list already holds that day.
                        // LoadDateSelectorTable relies on this: it loads the first day before
                        // setting SelectedDay, so that assignment causes no second load.
                        if (PredictionsList != null &&
                            PredictionsList.Any(p => p.PredictionDate.Date == x.Date))
                            return;

                        IsBusy = true;
                        PredictionsList = await LoadPredictions(x.Date);
                        IsBusy = false;

                    });
            
            CommandsExceptionHandler(InitCommand);
        }

        /// <summary>
        /// Runs on the thread pool and waits 320 ms. It then keeps predictions whose calendar date
        /// equals date and sorts them by time. The result is null if Bundle or its Predictions is
        /// null.
        /// </summary>
        private Task<List<HourlyPrediction>> LoadPredictions(DateTime date)
        {
            return Task.Run(() =>
            {
                Task.Delay(320).Wait();
                return Bundle?.Predictions?.Where(y => y.PredictionDate.Date == date).OrderBy(y => y.PredictionDate)
                    .ToList();
            });
        }
        /// <summary>
        /// Acts only when the user type differs from the last known value. If it is unchanged, the
        /// early return still runs the finally block.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                IsBusy = true;

                var isAdvanceUser = _sessionManager.GetUserType() == UserType.Advanced;
                if (isAdvanceUser == IsAdvanceUser)
                    return;
                
                IsAdvanceUser = isAdvanceUser;
              
                // Advanced users start on graphics; other users start on the models map.
                if (IsAdvanceUser)
                {
                    GraphicsIsActive=true;
                    TablesIsActive=false;
                    ModelsIsActive=false;
                }
                else
                {
                    ModelsIsActive=true;
                    TablesIsActive=false;
                    GraphicsIsActive=false;
                }
                await SetCurrentTab();
            }
            catch (Exception e)
            {
                LogError(e);
            }
            finally
            {
                configChangesSubscription?.Dispose();
                IsBusy = false;
            }
           
        }
        
        public async Task Init()
        {
            try
            {
                IsBusy = true;

                // Unlike SetCurrentTab, this reloads the current tab's data even when it is
                // already loaded.
                if (IsAdvanceUser)
                {
                    if (CurrentTab==0)
                        Graphics = await _locationDetailService.Graphics(Bundle.Location, CTS.Token,true);
                        
                    if (CurrentTab==1)
                        await LoadDateSelectorTable();
                    if (CurrentTab==2)
                        await LoadModelsUrl();

                }
                else
                {
                    ModelsIsActive = true;
                    TablesIsActive = false;
                    GraphicsIsActive = false;
                    await SetCurrentTab();
                }
                  


            }
            catch (Exception e)
            {
                LogError(e);
            }
            finally
            {
                // Because InitCommand runs this method, one configuration change causes at most
                // one re-initialisation.
                configChangesSubscription?.Dispose();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Uses the two-letter code of the selected language, for example "en", to fetch station
        /// info for the location key. If the response has no Market, MapLocations stays as it was,
        /// so SetCurrentTab tries again next time.
        /// </summary>
        private async Task LoadModelsUrl()
        {
            var lang = _sessionManager?.GetSelectedLanguage().ToCultureInfo().TwoLetterISOLanguageName;
            var response=await _apiService.GetPredictionStationsInfo(Bundle.Location.Key,lang,CTS.Token);
            

            if (response?.Content?.Market != null)
            {
                var siwana = response.Content.Market.Siwana;
                // A missing station, or a coordinate that cannot be parsed, becomes 0 rather than
                // failing.
                var siwanaPoint = new CustomPin(siwana?.Lon.DoubleTryParse() ?? 0, siwana?.Lat.DoubleTryParse() ?? 0, siwana?.Color);
                var nivmar = response.Content.Market.Nivmar;
                var nivmarPoint = new CustomPin(nivmar?.Lon.DoubleTryParse() ?? 0, nivmar?.Lat.DoubleTryParse() ?? 0,nivmar?.Color);
                
                MapZoomLevel = response.Content.Zoom;

                MapLocations = new ReactiveList<CustomPin>
                               {
                                   siwanaPoint,
                                   nivmarPoint
                               };
            }
        }
        /// <summary>
        /// Replaces any earlier subscription. The next Appearing lifecycle event then runs
        /// InitCommand.
        /// </summary>
        protected override void OnConfigurationChanged(ConfigChanges changes)
        {
            base.OnConfigurationChanged(changes);

            configChangesSubscription?.Dispose();
            configChangesSubscription =
                this.LifecycleObs
                    .Where(e => e == LifecicleEvents.Appearing)
                    .Select(x=>Unit.Default)
                    .InvokeCommand(InitCommand);

        }

        /// <summary>
        /// Builds one selectable item per distinct calendar day in the predictions, sorted by date.
        /// For example, readings on the 3rd at 10:00 and 14:00 and on the 4th at 09:00 give two
        /// items, the 3rd and the 4th.
        /// </summary>
        private async Task LoadDateSelectorTable()
        {
            var dates=new List<DateSelectableItem>();
            var daysAdded = new List<DateTime>();
            var culture = _sessionManager.GetSelectedLanguage().ToCultureInfo();

            foreach (var prediction in Bundle.Predictions)
            {
                var date = new DateTime(prediction.PredictionDate.Year, prediction.PredictionDate.Month,
                                        prediction.PredictionDate.Day);
                if (!daysAdded.Contains(date))
                {
                    daysAdded.Add(date);

                    var dsI = new DateSelectableItem(date, culture);
                    dates.Add(dsI);
                }
            }
            DatesItems = dates.OrderBy(x=>x.Date).ToList();
            
            // With no predictions, DatesItems is empty and the selected day and prediction list
            // are left unchanged.
            if (DatesItems.Count != 0)
            {
                PredictionsList=await LoadPredictions(DatesItems[0].Date);
                SelectedDay = DatesItems[0];
            }
        }

        /// <summary>
        /// Checks the flags in order: graphics, then tables, then models. If more than one is set,
        /// each of them loads and the last one decides CurrentTab. Errors are logged, not rethrown.
        /// </summary>
        private async Task SetCurrentTab()
        {
            try
            {
                IsBusy = true;

                if (GraphicsIsActive)
                {
                    CurrentTab = 0;
                    // Data is fetched only the first time, or when the earlier result was empty.
                    if (Graphics == null || !Graphics.Any())
                        Graphics = await _locationDetailService.Graphics(Bundle.Location, CTS.Token,true);
                }
                if (TablesIsActive)
                {
                    CurrentTab = 1;
                    if (DatesItems == null || !DatesItems.Any())
                        await LoadDateSelectorTable();
                }
                if (ModelsIsActive)
                {
                    CurrentTab = 2;
                    if (MapLocations == null || MapLocations.Count == 0)
                        await LoadModelsUrl();
                }
            }
            catch (Exception e)
            {
                LogError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
