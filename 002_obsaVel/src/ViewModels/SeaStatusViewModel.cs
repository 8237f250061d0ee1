/*
 * Drives the sea status screen by loading real-time readings, a message, update text, predictions
 * and their dates from ISeaStatusManager into reactive properties. RefreshData does the full load.
 * InitCommand, a five-minute timer and a recovered connection all trigger it. Changing
 * PredictionType runs a shorter reload whenever no refresh is in progress. Both loads return early
 * without a live CTS and log errors instead of throwing. SetAnchors has to run before ShowHelp so
 * that the help popup has hints to show.
 */
using obsaVel.Contracts;
using obsaVel.Locales;
using obsaVel.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace obsaVel.ViewModels
{
    public class SeaStatusViewModel : BaseViewModel
    {
        private readonly ISeaStatusManager _seaStatusManager;

        public ReactiveCommand<Unit, Unit> InitCommand;

        public enum StatusTab
        {
            RealTime,
            Predictions
        }

        [Reactive] public StatusTab SelectedTab { get; set; }
        [Reactive] public IList<string> RealTime { get; set; }
        [Reactive] public IList<IList<string>> Predictions { get; set; }
        [Reactive] public PredictionTime PredictionTime { get; set; }
        [Reactive] public PredictionLevel PredictionType { get; set; }
        [Reactive] public List<string> DateList { get; set; }
        [Reactive] public string Updated { get; set; }
        /// <summary>
        /// Only RefreshData reads this, passing it to GetUpdateInfo together with the selected tab.
        /// </summary>
        [Reactive] public int PredictionPosition { get; set; }
        [Reactive] public string Message { get; set; }

        /// <summary>
        /// Built by SetAnchors and null until it has run; ShowHelp passes it on as it is.
        /// </summary>
        List<HelpHint> hints;

        public ReactiveCommand<StatusTab, Unit> TabCommand { get; }

        public ReactiveCommand<PredictionLevel, Unit> PredictionTypeCommand { get; }

        public ReactiveCommand<Unit, Unit> ShowInfoCommand { get; }

        /// <summary>
        /// Opens the level info popup set up for the sea status view.
        /// </summary>
        public async Task ShowInformationPopUp()
        {
            await _navigationService.ShowPopUp<LevelInfoViewModel, LevelInfoBundle>(new LevelInfoBundle(LevelInfoViewType.SeaStatus));
        }

        public SeaStatusViewModel(ISeaStatusManager seaStatusManager = null)
        {
            ResourceManager = SeaStatusLocal.ResourceManager;
            // A manager passed in takes the place of the one registered with the Splat locator.
            _seaStatusManager = seaStatusManager ?? Locator.Current.GetService<ISeaStatusManager>();
            ShowHelpCommand = ReactiveCommand.CreateFromTask(() => ShowHelp());
            ShowInfoCommand = ReactiveCommand.CreateFromTask(() => ShowInformationPopUp());
            TabCommand = ReactiveCommand.Create<StatusTab, Unit>((StatusTab arg) =>
            {
                // Reselecting the current tab does nothing, so the prediction type is not reset.
                if (SelectedTab == arg)
                    return Unit.Default;

                SelectedTab = arg;
                // Predictions do not use Both, so opening that tab while Both is set falls back to
                // Surf. The change then fires the PredictionType subscription below.
                if (SelectedTab == StatusTab.Predictions && PredictionType == PredictionLevel.Both)
                    PredictionType = PredictionLevel.Surf;

                return Unit.Default;
            });

            PredictionTypeCommand = ReactiveCommand.Create<PredictionLevel, Unit>((PredictionLevel p) =>
            {
                PredictionType = p;
                return Unit.Default;
            });
            InitCommand = ReactiveCommand.CreateFromTask(()=> RefreshData());

            // Fires on subscription and on every change of PredictionType or IsBusy while IsBusy
            // is false. The end of a RefreshData, when IsBusy goes back to false, therefore also
            // triggers a partial reload. The async lambda is not awaited by the observable, and
            // ChangePredictionType catches its own errors.
            this.WhenAnyValue(x => x.PredictionType, x => x.IsBusy)
                .Where(x => !x.Item2)
                .Subscribe(async x =>
                {
                    await ChangePredictionType();
                });

            // Polls every five minutes until the view model is disposed; values are marshalled to
            // the main thread before the properties are set.
            var s = Observable.Interval(TimeSpan.FromMinutes(5));
            s.ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(async x =>
                {
                   await RefreshData();
                }).DisposeWith(Disposables);
            CommandsExceptionHandler(InitCommand,ShowInfoCommand);
        }

        /// <summary>
        /// The reload starts after the base handling; because the method is async void, the caller
        /// does not wait for it.
        /// </summary>
        public async override void OnInternetConnectionRecovered()
        {
            base.OnInternetConnectionRecovered();
            await RefreshData();
        }

        /// <summary>
        /// Partial reload after a type change: fetches real-time data without the flag that
        /// RefreshData passes as true, predictions and their dates. It skips when no live token
        /// exists.
        /// </summary>
        private async Task ChangePredictionType()
        {
            try
            {
                if (CTS == null || CTS.IsCancellationRequested)
                    return;

                // Each property is assigned as soon as its call returns. A failure midway leaves
                // the earlier properties updated and the later ones unchanged.
                RealTime = await _seaStatusManager.RealTime(PredictionType, false, CTS.Token);
                Predictions = await _seaStatusManager.Predictions(PredictionType, CTS.Token);
                DateList = await _seaStatusManager.DatesPredictions(PredictionType, CTS.Token);

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Full reload in a fixed order: real-time data with the flag set to true, the message,
        /// update text for the current tab and position, then predictions and dates. IsBusy is true
        /// throughout, which holds back the PredictionType subscription. The finally block clears
        /// IsBusy and stops the named timer even when a call throws.
        /// </summary>
        private async Task RefreshData()
        {
            try
            {

                if (CTS == null || CTS.IsCancellationRequested)
                    return;

                App.StartTimer(nameof(RefreshData));
                IsBusy = true;
                
                RealTime = await _seaStatusManager.RealTime(PredictionType, true, CTS.Token);
                Message = await _seaStatusManager.GetMessage(CTS.Token);
                Updated = await _seaStatusManager.GetUpdateInfo(SelectedTab == StatusTab.Predictions, PredictionPosition, CTS.Token);
                // Clears the old dates before the new predictions and dates are fetched.
                DateList = new List<string>();
                Predictions = await _seaStatusManager.Predictions(PredictionType, CTS.Token);
                DateList = await _seaStatusManager.DatesPredictions(PredictionType, CTS.Token);

            }
            catch (Exception ex)
            {
                LogError(ex);

            }
            finally
            {
                IsBusy = false;
                App.StopTimer(nameof(RefreshData));
            }
        }

        /// <summary>
        /// Pairs the three view positions with their help texts in this order: update time,
        /// predictions tab, prediction message.
        /// </summary>
        public void SetAnchors(Point updateTimeAnchor, Point predictionTabAnchor, Point updateMesssageAnchor)
        {
            SetAnchors((updateTimeAnchor, HelpLocal.seaStatusUpdate),
                (predictionTabAnchor, HelpLocal.seaStatusPredictions),
                (updateMesssageAnchor, HelpLocal.seaStatusPredictionMessage));
        }

        /// <summary>
        /// Replaces any earlier hints with one HelpHint per pair, in argument order.
        /// </summary>
        void SetAnchors(params (Point anchor, string message)[] anchors)
        {
            hints = new List<HelpHint>();

            foreach (var (anchor, message) in anchors)
                hints.Add(new HelpHint(anchor, message));
        }

        public ReactiveCommand<Unit, Unit> ShowHelpCommand { get; }
        /// <summary>
        /// Opens the help popup with the hints from the last SetAnchors call.
        /// </summary>
        public async Task ShowHelp()
        {
            var bundle = new HelpBundle(hints, HelpViewType.PlaceDetail);
            await _navigationService.ShowPopUp<HelpViewModel, HelpBundle>(bundle);
        }
    }
}
