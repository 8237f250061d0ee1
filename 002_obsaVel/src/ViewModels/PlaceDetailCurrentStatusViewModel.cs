/*
 * View model for the current-status part of a place detail screen, with three tabs: Instruments
 * (index 0), Graphics (1) and Tables (2). Stations come straight from the bundle. Graphics and
 * predictions are fetched through the location detail service only when needed, and each result is
 * exposed as a read-only property. A configuration change sets up a one-time listener for the
 * Appearing lifecycle event that runs InitCommand; both InitCommand and OnAppearing dispose that
 * listener when they finish. The file also holds a prediction bundle type and a date item used for
 * selectable date lists.
 */
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Models;
using obsaVel.Models.Api;
using obsaVel.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using static obsaVel.ViewModels.BaseNotifyViewModel;

namespace obsaVel.ViewModels
{
    public class PlaceDetailCurrentStatusViewModel : BaseViewModel<PlaceDetailCurrentStatusBundle>
    {
        readonly ILocationDetailService _locationDetailService;
        readonly ISessionManager _sessionManager;
        /// <summary>
        /// Private load commands whose results feed the Graphics and Predictions properties through
        /// ToPropertyEx.
        /// </summary>
        ReactiveCommand<Unit, IEnumerable<GraphicViewModel>> LoadGraphicsCommand;
        ReactiveCommand<Unit, IEnumerable<CmaPrediction>> LoadPredictionsCommand;

        /// <summary>
        /// Listener for the next Appearing event; it is replaced on each configuration change and
        /// disposed after the first load attempt.
        /// </summary>
        IDisposable configChangesSubscription;


        #region DataBindings
        [Reactive]
        public bool InstrumentsIsActive { get; set; }
        [Reactive]
        public bool GraphicsIsActive { get; set; }
        [Reactive]
        public bool TablesIsActive { get; set; }
        [Reactive]
        public int CurrentTab { get; set; }
        [Reactive]
        public bool IsAdvanceUser { get; set; }
        [ObservableAsProperty]
        public IEnumerable<StationItem> Stations { get; }
        [ObservableAsProperty]
        public IEnumerable<GraphicViewModel> Graphics { get; }
        [ObservableAsProperty]
        public IEnumerable<CmaPrediction> Predictions { get; }
        #endregion

        public ReactiveCommand<Unit, Task> InitCommand { get; }
        public ReactiveCommand<string, Unit> TabCommand { get; }
        public ReactiveCommand<Unit, Unit> CheckUserCommand { get; }

        /// <summary>
        /// String twin of CurrentTab, used to detect repeated tab taps. It starts as "Instruments"
        /// to match InstrumentsIsActive being set in the constructor, so a first
        /// TabCommand("Instruments") returns at once.
        /// </summary>
        string currentTab = "Instruments";


        public PlaceDetailCurrentStatusViewModel(
            ISessionManager sessionManager = null,
            ILocationDetailService locationDetailService = null
            )
        {
            // Both parameters default to null, so dependencies not passed in are resolved from the
            // Splat locator.
            _sessionManager = sessionManager ?? Splat.Locator.Current.GetService<ISessionManager>();
            _locationDetailService = locationDetailService ?? Splat.Locator.Current.GetService<ILocationDetailService>();
            ResourceManager = Locales.PlaceDetailCurrentStatus.ResourceManager;

            InstrumentsIsActive = true;
            TabCommand = ReactiveCommand.CreateFromTask<string, Unit>(SetCurrentTab);

            // Bundle and CTS.Token are read when the command executes, not when it is built, so
            // Bundle must be set before any load runs.
            LoadGraphicsCommand = ReactiveCommand.CreateFromObservable(() =>
            {
                return _locationDetailService.Graphics(
                    Bundle.Location,
                    CTS.Token
                );
            });

            // Graphics stays null until the first load emits; SetCurrentTab and OnAppearing rely
            // on that to tell "never loaded" apart from "loaded".
            LoadGraphicsCommand
                .ToPropertyEx(
                this,
                x => x.Graphics);

            LoadPredictionsCommand = ReactiveCommand.CreateFromObservable(() =>
            {
                return _locationDetailService.CurrentPredictions(
                    Bundle.SurfStation,
                    Bundle.TemperatureStation,
                    Bundle.SeaLevelStation,
                    Bundle.WindSpeedStation,
                    CTS.Token
                );
            });

            LoadPredictionsCommand
                .ToPropertyEx(
                this,
                x => x.Predictions);

            var culture = _sessionManager?
              .GetSelectedLanguage()
              .ToCultureInfo();

            // When we received new stations, set the list
            this.WhenAnyValue(v => v.Bundle).Where(x => x != null)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Select(x => x.Stations)
                .ToPropertyEx(this, x => x.Stations);

            CheckUserCommand = ReactiveCommand.Create(() => {
                // Refreshes IsAdvanceUser, which gates every automatic load in InitCommand and
                // OnAppearing.
                IsAdvanceUser = _sessionManager.GetUserType() == UserType.Advanced;
            });

            // Loads only for advanced users: tabs 0 and 1 load graphics, tab 2 loads predictions.
            // Any other user loads nothing.
            InitCommand = ReactiveCommand.Create(async () =>
            {
                try
                {
                    IsBusy = true;
                    if (IsAdvanceUser)
                    {
                        if (CurrentTab == 0 || CurrentTab == 1)
                            await LoadGraphicsCommand.Execute();
                        if (CurrentTab == 2)
                            await LoadPredictionsCommand.Execute();

                    }

                }
                catch (Exception e)
                {
                    LogError(e);
                }
                finally
                {
                    IsBusy = false;
                    // Disposing here makes the Appearing listener fire at most once per
                    // configuration change.
                    configChangesSubscription?.Dispose();
                }
            });

            
            // Sends failures from these commands to the base class exception handler.
            CommandsExceptionHandler(
                InitCommand,
                TabCommand,
                LoadGraphicsCommand,
                LoadPredictionsCommand
                );
        }



        /// <summary>
        /// The old listener is disposed first, so only one Appearing subscription exists at a time.
        /// </summary>
        protected override void OnConfigurationChanged(ConfigChanges changes)
        {
            base.OnConfigurationChanged(changes);

            // Load the view once it appears
            configChangesSubscription?.Dispose();
            configChangesSubscription =
                LifecycleObs.Where(e => e == LifecicleEvents.Appearing)
                .Select(x => Unit.Default)
                .InvokeCommand(InitCommand);
        }


        /// <summary>
        /// Switches the visible tab and loads its data if it is missing. Example: "Graphics" sets
        /// GraphicsIsActive, sets CurrentTab to 1, and runs LoadGraphicsCommand only if Graphics is
        /// null or empty. Repeating the current tab returns without doing anything.
        /// </summary>
        async Task<Unit> SetCurrentTab(string arg)
        {
            if (currentTab == arg)
                return Unit.Default;

            currentTab = arg;

            // For a known name exactly one flag is true. An unknown name clears all three flags
            // and leaves CurrentTab unchanged, while currentTab still stores it.
            InstrumentsIsActive = arg.Equals("Instruments");
            GraphicsIsActive = arg.Equals("Graphics");
            TablesIsActive = arg.Equals("Tables");


            try
            {
                IsBusy = true;
                if (InstrumentsIsActive)
                {
                    CurrentTab = 0;

                    if (Stations != null)
                        Stations.Any();
                }

                if (GraphicsIsActive)
                {
                    CurrentTab = 1;

                    // Data already loaded is reused when switching back. An empty result triggers
                    // a reload on each visit.
                    if (Graphics == null || !Graphics.Any())
                        await LoadGraphicsCommand.Execute();
                }

                if (TablesIsActive)
                {
                    CurrentTab = 2;

                    if (Predictions == null || !Predictions.Any())
                        await LoadPredictionsCommand.Execute();
                }
            }
            catch (Exception e )
            {
                LogError(e);
            }
            finally
            {
                IsBusy=false;
            }

            return Unit.Default;

        }

        /// <summary>
        /// Re-checks the user type, then loads only if neither graphics nor predictions exist yet.
        /// Tab 0 loads nothing here, unlike in InitCommand.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                IsAdvanceUser = _sessionManager.GetUserType() == UserType.Advanced;
                if (Graphics == null && Predictions == null  && IsAdvanceUser)
                {
                    if (CurrentTab == 1)
                        await LoadGraphicsCommand.Execute();
                    if (CurrentTab == 2)
                        await LoadPredictionsCommand.Execute();
                }
            }
            catch (Exception e)
            {
                LogError(e);
            }
            finally
            {
                IsBusy = false;
                // Disposes the Appearing listener, as InitCommand does, so a later Appearing event
                // does not start another InitCommand load.
                configChangesSubscription?.Dispose();
            }
        }
    }

    /// <summary>
    /// Read-only carrier of a location, its stations and hourly predictions, all set once in the
    /// constructor.
    /// </summary>
    public class PlaceDetailPredictionBundle : Bundle
    {
        public BaseLocation Location { get; }
        public IEnumerable<StationItem> Stations { get; }
        public IEnumerable<Models.Api.Predictions.HourlyPrediction> Predictions { get; }

        public PlaceDetailPredictionBundle(
            BaseLocation selection,
            IEnumerable<StationItem> stations,
            IEnumerable<Models.Api.Predictions.HourlyPrediction> predictions)
        {
            Location = selection;
            Stations = stations;
            Predictions = predictions;
        }
    }

    /// <summary>
    /// Selectable date whose display name is localized for the given culture.
    /// </summary>
    public class DateSelectableItem : SelectableItem, ISelectableItem
    {
        public DateTime Date { get; }

        public DateSelectableItem(DateTime date, CultureInfo culture)
        {
            Date = date;

            // Compares against the local current day. Today's item is shown as the localized
            // "today" word followed by the parenthesized date; any other day is shown as the
            // culture's weekday name before the same parenthesized date.
            if (date.Date == DateTime.Today.Date)
            {
                DisplayName = Locales.PlacesDetailPrediction.ResourceManager.GetString("today", culture) + date.ToString("(dd-MM-yyy)");
            }
            else
            {
                DisplayName = date.ToString("dddd(dd-MM-yyy)", culture);
            }
        }
    }
}
