/*
 * View model for a three-page tutorial that moves a page index, loads unit choices from the
 * settings service and pushes each chosen unit to the session manager. Init must run first: it
 * fills the option lists, picks the first entry of each and subscribes to the selections. After
 * that, every non-null selection change is written to the session at once. OnNext, OnBack and
 * SelectPosition move the page. Finishing the last page marks the tutorial done in the session and
 * restarts navigation.
 */
using obsaVel.Contracts;
using obsaVel.Services;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using ReactiveUI;
using System.Reactive;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using obsaVel.Models;
using System.Reactive.Linq;
using Splat;

namespace obsaVel.ViewModels
{
    public class TutorialViewModel : BaseViewModel
    {
        private readonly ISessionManager _sessionManager;
        private readonly ISettingsService _settingsService;
        private readonly IPlatformService _platformService;
        /// <summary>
        /// Holds the six selection subscriptions made by Init, so a later Init can dispose them as
        /// one group before subscribing again.
        /// </summary>
        private CompositeDisposable _unitSubscriptions;



        /// <summary>
        /// Page index. OnNext only raises it while it is below 2 and OnBack only lowers it while it
        /// is above 0. SelectPosition sets any value up to 2.
        /// </summary>
        [Reactive]
        public int Step { get; set; }

        /// <summary>
        /// Set only by OnSelectUser. ShowInformationPopUp does not read it; it asks the session
        /// manager for the user type instead.
        /// </summary>
        [Reactive]
        public bool IsAdvancedUser { get; set; }

        public ReactiveCommand<string, Unit> SelectUserTypeCommand { get; }
        public ReactiveCommand<int, Unit> SelectPositionCommand { get; }
        public ReactiveCommand<Unit, Unit> NextStepCommand { get; }
        public ReactiveCommand<Unit, Unit> InitCommand { get; }
        public ReactiveCommand<Unit, Unit> ShowInfoCommand { get; }
        public ReactiveCommand<Unit, Unit> SendMailCommand { get; }
        public ReactiveCommand<Unit, Unit> OpenLegalConditionsCommand { get; }


        /// <summary>
        /// Each selected item is sent to the session manager through the subscriptions Init
        /// creates. Before Init runs, changes to these properties go nowhere.
        /// </summary>
        [Reactive] public DimUnitSelectableItem SelectedWindVelocity { get; set; }
        [Reactive] public DimUnitSelectableItem SelectedTideHeight { get; set; }
        [Reactive] public DimUnitSelectableItem SelectedSealLevel { get; set; }
        [Reactive] public DimUnitSelectableItem SelectedWindTemperature { get; set; }
        [Reactive] public DimUnitSelectableItem SelectedSeaTemperature { get; set; }
        [Reactive] public SeaLevelReferenceSelectableItem SelectedSeaLevelRefence { get; set; }

        /// <summary>
        /// These lists are rebuilt from the settings service on every Init, so any earlier list
        /// instance is replaced rather than updated.
        /// </summary>
        [Reactive] public List<DimUnitSelectableItem> WindVelocityItems { get; set; }
        [Reactive] public List<DimUnitSelectableItem> SurfVelocityItems { get; set; }
        [Reactive] public List<DimUnitSelectableItem> SeaLevelUnitItems { get; set; }
        [Reactive] public List<DimUnitSelectableItem> SurfHeightUnitItems { get; set; }
        [Reactive] public List<DimUnitSelectableItem> SeaTemperatureUnitItems { get; set; }
        [Reactive] public List<DimUnitSelectableItem> AirTemperatureUnitItems { get; set; }
        [Reactive] public List<SeaLevelReferenceSelectableItem> SeaReferenceLevelItems { get; set; }


        /// <summary>
        /// Step 0 shows the first tutorial info page. Step 1 shows variant 2B for advanced users
        /// and 2A for everyone else. Any other step shows nothing.
        /// </summary>
        private async Task ShowInformationPopUp()
        {
            switch (Step)
            {
                case 0:
                    await _navigationService.ShowPopUp<LevelInfoViewModel, LevelInfoBundle>(
                        new LevelInfoBundle(LevelInfoViewType.Tutorial1));
                    break;
                case 1:
                    await _navigationService.ShowPopUp<LevelInfoViewModel, LevelInfoBundle>(
                        new LevelInfoBundle(_sessionManager.GetUserType() == UserType.Advanced
                            ? LevelInfoViewType.Tutorial2B
                            : LevelInfoViewType.Tutorial2A));
                    break;
            }
        }



        /// <summary>
        /// Each service argument falls back to the Splat locator when null, so callers may pass
        /// their own services or rely on the registered ones.
        /// </summary>
        public TutorialViewModel(ISessionManager sessionManager = null,
            ISettingsService settingsService = null, IPlatformService platformService = null)
        {
            ResourceManager = Locales.TutorialLocal.ResourceManager;

            _platformService = platformService ?? Locator.Current.GetService<IPlatformService>();
            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
            _settingsService = settingsService ?? Locator.Current.GetService<ISettingsService>();

            InitCommand = ReactiveCommand.CreateFromTask(Init);
            NextStepCommand = ReactiveCommand.Create(OnNext);
            ShowInfoCommand = ReactiveCommand.CreateFromTask(ShowInformationPopUp);
            SelectPositionCommand = ReactiveCommand.Create<int, Unit>(SelectPosition);
            SendMailCommand = ReactiveCommand.CreateFromTask(OnSendMail);
            OpenLegalConditionsCommand = ReactiveCommand.Create(OpenLegalConditions);
            SelectUserTypeCommand = ReactiveCommand.Create<string, Unit>(OnSelectUser);

            // InitCommand is not registered here. Init catches and logs its own exceptions
            // instead.
            CommandsExceptionHandler(SelectUserTypeCommand, SelectPositionCommand,
                NextStepCommand, ShowInfoCommand, SendMailCommand, OpenLegalConditionsCommand);
        }

        private async Task Init()
        {
            try
            {
                IsBusy = true;

                // The unit lists are read from the settings service only after this load
                // completes, and the load can be cancelled through the inherited token.
                await _settingsService.GetUnitsAsync(CTS.Token);

                // A null source list yields a null items list, which later gives a null selection.
                // The null filters on the subscriptions then skip it, so nothing is pushed to the
                // session.
                WindVelocityItems = _settingsService?.WindVelocityValues
                    ?.Select(x => new DimUnitSelectableItem(x)).ToList();
                SeaLevelUnitItems = _settingsService?.SeaLevelValues
                    ?.Select(x => new DimUnitSelectableItem(x)).ToList();
                SeaTemperatureUnitItems = _settingsService?.SeaTemperatureUnitItems
                    ?.Select(x => new DimUnitSelectableItem(x)).ToList();
                AirTemperatureUnitItems = _settingsService?.AirTemperatureUnitItems
                    ?.Select(x => new DimUnitSelectableItem(x)).ToList();
                SurfHeightUnitItems = _settingsService?.SurfHeightValues
                    ?.Select(x => new DimUnitSelectableItem(x)).ToList();

                SeaReferenceLevelItems = _sessionManager?.SeaLevelReferenceValues
                    ?.Select(x => new SeaLevelReferenceSelectableItem(x)).ToList();
                SelectedSeaLevelRefence = SeaReferenceLevelItems?.FirstOrDefault();

                // Each selection defaults to the first option. Because WhenAnyValue emits the
                // current value on subscribe, these defaults reach the session as soon as the
                // subscriptions below are made.
                SelectedWindVelocity = WindVelocityItems?.FirstOrDefault();
                SelectedTideHeight = SurfHeightUnitItems?.FirstOrDefault();
                SelectedSealLevel = SeaLevelUnitItems?.FirstOrDefault();
                SelectedWindTemperature = AirTemperatureUnitItems?.FirstOrDefault();
                SelectedSeaTemperature = SeaTemperatureUnitItems?.FirstOrDefault();

                // These subscriptions are made again on every Init call, so the earlier ones are
                // disposed first and each selection change is pushed to the session once.
                _unitSubscriptions?.Dispose();
                _unitSubscriptions = new CompositeDisposable();
                this.WhenAnyValue(vm => vm.SelectedSeaLevelRefence).Where(x => x != null).Subscribe(x => _sessionManager?.SetSeaLevelReference(x.SeaLevelReferenceUnit)).DisposeWith(_unitSubscriptions);
                this.WhenAnyValue(vm => vm.SelectedWindVelocity).Where(x => x != null).Subscribe(x => _sessionManager?.SetWindVelocityUnit(x.UnitTag)).DisposeWith(_unitSubscriptions);
                this.WhenAnyValue(vm => vm.SelectedTideHeight).Where(x => x != null).Subscribe(x => _sessionManager?.SetSurfLevelHeightUnit(x.UnitTag)).DisposeWith(_unitSubscriptions);
                this.WhenAnyValue(vm => vm.SelectedSealLevel).Where(x => x != null).Subscribe(x => _sessionManager?.SetSeaLevelHeightUnit(x.UnitTag)).DisposeWith(_unitSubscriptions);
                this.WhenAnyValue(vm => vm.SelectedWindTemperature).Where(x => x != null).Subscribe(x => _sessionManager?.SetWindTemperatureUnit(x.UnitTag)).DisposeWith(_unitSubscriptions);
                this.WhenAnyValue(vm => vm.SelectedSeaTemperature).Where(x => x != null).Subscribe(x => _sessionManager?.SetSeaTemperatureUnit(x.UnitTag)).DisposeWith(_unitSubscriptions);

            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown, so the screen stays usable with whatever
                // lists were already assigned. The finally block clears IsBusy either way.
                LogError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reruns the full Init after a reconnect. This reloads the lists and resets every
        /// selection to its first option, which discards earlier choices.
        /// </summary>
        public override async void OnInternetConnectionRecovered()
        {
            base.OnInternetConnectionRecovered();

            await Init();
        }

        /// <summary>
        /// The match with "Advanced" is exact and case-sensitive. Convert.ToInt32 maps true to 1
        /// and false to 0, and that number is cast to UserType; for example, "Advanced" gives 1. A
        /// null argument throws on Equals.
        /// </summary>
        private Unit OnSelectUser(string x)
        {

            IsAdvancedUser = x.Equals("Advanced");
            _sessionManager.SetUserType((UserType)Convert.ToInt32(IsAdvancedUser));
            // The sea level reference is written straight to the session. SelectedSeaLevelRefence
            // is not updated, so the two can differ until the user picks again.
            _sessionManager.SetSeaLevelReference(SeaLevelReference.NivelMedio);
            return Unit.Default;
        }

        private void OpenLegalConditions()
        {
            _platformService.OpenExternalUrl("http://www.harbour-authority.example/legal-notice");
        }

        private async Task OnSendMail()
        {
            // SendEmail reports failure through its return value, and only that case shows the
            // generic error alert.
            if (!_platformService.SendEmail("support@harbour-authority.example"))
            {
                await _navigationService.ShowAlert(Locales.ApplicationLocal.genericErrorTitle,
                    Locales.ApplicationLocal.sendMailError, Locales.ApplicationLocal.accept);
            }
        }
        /// <summary>
        /// From step 0 a call goes to 1, then to 2. A call at step 2 or above marks the tutorial
        /// done and calls Initialize(true) on the navigation service instead of advancing.
        /// </summary>
        private void OnNext()
        {
            if (Step < 2)
            {
                Step++;
                return;
            }


            _sessionManager.SetTutorialDone(true);
            _navigationService.Initialize(true);
        }
        /// <summary>
        /// Returns true when it moved back a page. It returns false at step 0 so the caller can
        /// handle the back action itself.
        /// </summary>
        public bool OnBack()
        {
            if (Step > 0)
            {
                Step--;
                return true;
            }
            return false;
        }

        private Unit SelectPosition(int x)
        {
            // Values above 2 are ignored and the step stays as it was.
            if (x <= 2)
            {
                Step = x;
            }
            return Unit.Default;
        }
    }
}
