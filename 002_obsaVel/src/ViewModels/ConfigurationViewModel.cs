/*
 * Backs the configuration screen, where each choice is written to the session manager as soon as
 * its property changes, with no separate save step. InitCommand runs LoadData, which fetches unit
 * lists from the settings service, builds the pick lists, preselects the items matching the
 * session's stored values and only then attaches the change subscriptions. For the six unit and
 * reference choices, each subscription stores the pick, asks CheckConfigChanges whether it differs
 * from the remembered original and then makes it the new original, so each real change raises the
 * MeasureUnits flag. A language change is handled in the constructor and rebuilds the main page
 * under the new culture.
 */
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace obsaVel.ViewModels
{
    public class ConfigurationViewModel: BaseViewModel
    {
        #region Private, protected, internal members
		readonly ISessionManager _sessionManager;
        readonly ISettingsService _settingsService;
        /// <summary>
        /// Each original holds the last selection its subscription has processed;
        /// SettingsHadChanged compares the live selection against it before the subscription
        /// replaces it with the new pick.
        /// </summary>
        LanguageSelectableItem originalSelectedLanguage;
        DimUnitSelectableItem originalSelectedWindVelocity;
        DimUnitSelectableItem originalSelectedTideHeight;
        DimUnitSelectableItem originalSelectedSealLevel;
        DimUnitSelectableItem originalSelectedWindTemperature;
        DimUnitSelectableItem originalSelectedSeaTemperature;
        SeaLevelReferenceSelectableItem originalSelectedSeaLevelRefence;
        readonly IPlatformService _platformService;
        #endregion

        #region Properties

        /// <summary>
        /// SwitchMapType sets both flags from one MapType, so for Satellite or Vectorial exactly
        /// one of them is true.
        /// </summary>
        [Reactive] public bool IsSatelliteMapSelected { get; set; }
        [Reactive] public bool IsVectorialMapSelected { get; set; }
        [Reactive] public bool IsAdvancedUser { get; set; }

        [Reactive] public LanguageSelectableItem SelectedLanguage { get; set; }

        [Reactive] public InitialViewSelectableItem SelectedInitialView { get; set; }

        [Reactive] public DimUnitSelectableItem SelectedWindVelocity { get; set; }

        [Reactive] public DimUnitSelectableItem SelectedTideHeight { get; set; }

        [Reactive] public DimUnitSelectableItem SelectedSealLevel { get; set; }

        [Reactive] public DimUnitSelectableItem SelectedWindTemperature { get; set; }

        [Reactive] public DimUnitSelectableItem SelectedSeaTemperature { get; set; }

        [Reactive] public SeaLevelReferenceSelectableItem SelectedSeaLevelRefence { get; set; }

		/// <summary>
		/// Loads lists and selections and wires the persistence subscriptions; the view must run it
		/// before the pickers have any items.
		/// </summary>
		public ReactiveCommand<Unit, Unit> InitCommand { get; }

        [Reactive] public List<LanguageSelectableItem> LanguagesItems { get; set; }

        [Reactive] public List<InitialViewSelectableItem> InitialViewItems { get; set; }

        [Reactive] public List<DimUnitSelectableItem> WindVelocityItems { get; set; }

        [Reactive] public List<DimUnitSelectableItem> SeaLevelUnitItems { get; set; }

        [Reactive] public List<DimUnitSelectableItem> SurfHeightUnitItems { get; set; }

        [Reactive] public List<DimUnitSelectableItem> SeaTemperatureUnitItems { get; set; }

        [Reactive] public List<DimUnitSelectableItem> AirTemperatureUnitItems { get; set; }

        [Reactive] public List<SeaLevelReferenceSelectableItem> SeaReferenceLevelItems { get; set; }


        #endregion

        #region Commands
        public ReactiveCommand<MapType, Unit> SelectMapTypeCommand { get; }
        #endregion

        /// <summary>
        /// Any service left null falls back to the Splat locator, so tests can inject fakes while
        /// the app uses the registered ones.
        /// </summary>
        public ConfigurationViewModel(ISessionManager sessionManager = null, ISettingsService settingsService = null, IPlatformService platformService = null, INavigationService navigationService = null): base()
        {
            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
            _settingsService = settingsService ?? Locator.Current.GetService<ISettingsService>();
            _platformService = platformService ?? Locator.Current.GetService<IPlatformService>();
            ResourceManager = ConfigurationLocal.ResourceManager;
            Title = ConfigurationLocal.title;

            SelectMapTypeCommand = ReactiveCommand.Create<MapType>(SwitchMapType);

            InitCommand = ReactiveCommand.CreateFromTask(LoadData);
            InitCommand.ThrownExceptions.Subscribe(
                e => LogError(e));

			// The subscription is attached before any list exists, so it only acts once LoadData
			// or the user sets a non-null language.
			this.WhenAnyValue(vm => vm.SelectedLanguage)
			    .Where(x => x != null)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(async x =>
                {
                    // LoadData preselects the item equal to the stored language, so that
                    // assignment passes this check and does not rebuild the page; only a different
                    // pick does.
                    if(x.Language != _sessionManager.GetSelectedLanguage())
                    {
                        _sessionManager?.SetSelectedLanguage(x.Language);
                        _localizationManager.CurrentCultureInfo = x.Language.ToCultureInfo();
                        // Replacing MainPage with a fresh MainViewModel view makes every page
                        // re-read its texts under the culture set just above.
                        Application.Current.MainPage = new MainViewModel().GetView();                            
                    }
                });
        }

        #region UI Methods
        private void SwitchMapType(MapType mapType)
        {
            IsSatelliteMapSelected = mapType == MapType.Satellite;
            IsVectorialMapSelected = mapType == MapType.Vectorial;
        }
        #endregion

        /// <summary>
        /// Errors are logged here and IsBusy is reset in finally, whatever step fails.
        /// </summary>
        async Task LoadData()
        {
            try
            {
                IsBusy = true;
                // The units must be fetched before the settings service's value lists below are
                // read.
                await _settingsService.GetUnitsAsync(CTS.Token);
                // Clearing the selections first keeps no item from an earlier load; the null
                // values are filtered out by every subscription.
                ClearData();
                IsAdvancedUser = _sessionManager.GetUserType() == UserType.Advanced;

                LanguagesItems = EnumExtensions.GetAllItems<SupportedLanguages>().Select(x => new LanguageSelectableItem(x)).ToList();
                InitialViewItems = EnumExtensions.GetAllItems<InitialView>().Select(x => new InitialViewSelectableItem(x)).ToList();
                // With ?. a missing source list leaves the Items property null, and the
                // FirstOrDefault call on it below throws; the catch then logs it and the
                // subscriptions further down are not attached.
                WindVelocityItems = _settingsService?.WindVelocityValues?.Select(x => new DimUnitSelectableItem(x)).ToList();
                SeaLevelUnitItems = _settingsService?.SeaLevelValues?.Select(x => new DimUnitSelectableItem(x)).ToList();
                SeaTemperatureUnitItems = _settingsService?.SeaTemperatureUnitItems?.Select(x => new DimUnitSelectableItem(x)).ToList();
                AirTemperatureUnitItems = _settingsService?.AirTemperatureUnitItems?.Select(x => new DimUnitSelectableItem(x)).ToList();
                SurfHeightUnitItems = _settingsService?.SurfHeightValues?.Select(x => new DimUnitSelectableItem(x)).ToList();
                SeaReferenceLevelItems =_sessionManager?.SeaLevelReferenceValues?.Select(x => new SeaLevelReferenceSelectableItem(x)).ToList();

                // The match uses the stored language, so the constructor's language subscription
                // sees no difference and does nothing.
                SelectedLanguage = LanguagesItems.FirstOrDefault(x => x.Language == _sessionManager.GetSelectedLanguage());
                originalSelectedLanguage = SelectedLanguage;
				SelectedInitialView = InitialViewItems.FirstOrDefault(x => x.InitialView == _sessionManager.GetInitialView());
                IsSatelliteMapSelected = _sessionManager.GetMapType() == MapType.Satellite;
                IsVectorialMapSelected = _sessionManager.GetMapType() == MapType.Vectorial;
                // FirstOrDefault leaves the selection null when the stored unit tag is not in the
                // list; SettingsHadChanged then counts any unit picked later as a change.
                SelectedWindVelocity = WindVelocityItems.FirstOrDefault(x => x.UnitTag == _sessionManager.GetWindVelocityUnit());
                originalSelectedWindVelocity = SelectedWindVelocity;
                SelectedTideHeight = SurfHeightUnitItems.FirstOrDefault(x => x.UnitTag == _sessionManager.GetSurfHeightUnit());
                originalSelectedTideHeight = SelectedTideHeight;
                SelectedSealLevel = SeaLevelUnitItems.FirstOrDefault(x => x.UnitTag == _sessionManager.GetSeaLevelHeightUnit());
                originalSelectedSealLevel = SelectedSealLevel;
                SelectedWindTemperature = AirTemperatureUnitItems.FirstOrDefault(x => x.UnitTag == _sessionManager.GetWindTemperatureUnit());
                originalSelectedWindTemperature = SelectedWindTemperature;
                SelectedSeaTemperature = SeaTemperatureUnitItems.FirstOrDefault(x => x.UnitTag == _sessionManager.GetSeaTemperatureUnit());
                originalSelectedSeaTemperature = SelectedSeaTemperature;
                SelectedSeaLevelRefence = SeaReferenceLevelItems.FirstOrDefault(x => x.SeaLevelReferenceUnit == _sessionManager.GetSeaLevelReference());
                originalSelectedSeaLevelRefence = SelectedSeaLevelRefence;

                // Subscriptions are attached only after every selection is set, so loading the
                // stored values does not count as user edits.
                this.WhenAnyValue(vm => vm.SelectedInitialView)
                    .Where(x => x != null)
                    .Subscribe(x =>
                    {
                        _sessionManager?.SetInitialView(x.InitialView);
                    });

                // Only the flag turning true is stored; the other flag turning false in the same
                // switch is ignored, so each switch writes one map type.
                this.WhenAnyValue(vm => vm.IsSatelliteMapSelected)
                    .Where(x => x == true)
                    .Subscribe(x =>
                    {
                        _sessionManager?.SetMapType(MapType.Satellite);
                    });

                this.WhenAnyValue(vm => vm.IsVectorialMapSelected)
                    .Where(x => x == true)
                    .Subscribe(x =>
                    {
                        _sessionManager?.SetMapType(MapType.Vectorial);
                    });

                // WhenAnyValue emits the current value on subscribe: the loaded unit is written
                // back unchanged and equals its original, so no change is flagged. Later, a switch
                // from item A to item B stores B's tag, finds B's tag unequal to A's, flags
                // MeasureUnits and makes B the original.
                this.WhenAnyValue(vm => vm.SelectedWindVelocity)
                    .Where(x => x != null)
                    .Subscribe((x) =>
                    {
                        _sessionManager?.SetWindVelocityUnit(x.UnitTag);
                        CheckConfigChanges();
                        // Updating the original after the check means choosing A again later is
                        // also reported as a change, since it now differs from B.
                        originalSelectedWindVelocity = x;
                    });

                // The tide height selection is stored as the surf level height unit and is picked
                // from SurfHeightUnitItems.
                this.WhenAnyValue(vm => vm.SelectedTideHeight)
                    .Where(x => x != null)
                    .Subscribe((x) =>
                    {
                        _sessionManager?.SetSurfLevelHeightUnit(x.UnitTag);
                        CheckConfigChanges();
                        originalSelectedTideHeight = x;
                    });

                this.WhenAnyValue(vm => vm.SelectedSealLevel)
                    .Where(x => x != null)
                    .Subscribe((x) =>
                    {
                        _sessionManager?.SetSeaLevelHeightUnit(x.UnitTag);
                        CheckConfigChanges();
                        originalSelectedSealLevel = x;
                    });

                this.WhenAnyValue(vm => vm.SelectedWindTemperature)
                    .Where(x => x != null)
                    .Subscribe((x) =>
                    {
                        _sessionManager?.SetWindTemperatureUnit(x.UnitTag);
                        CheckConfigChanges();
                        originalSelectedWindTemperature = x;
                    });

                this.WhenAnyValue(vm => vm.SelectedSeaTemperature)
                    .Where(x => x != null)
                    .Subscribe((x) =>
                    {
                        _sessionManager?.SetSeaTemperatureUnit(x.UnitTag);
                        CheckConfigChanges();
                        originalSelectedSeaTemperature = x;
                    });

                // The sea level reference is compared by its SeaLevelReferenceUnit rather than a
                // unit tag, but it follows the same store, check and update order as the unit
                // pickers.
                this.WhenAnyValue(vm => vm.SelectedSeaLevelRefence)
                    .Where(x => x != null)
                    .Subscribe((x) =>
                    {
                        _sessionManager?.SetSeaLevelReference(x.SeaLevelReferenceUnit);
                        CheckConfigChanges();
                        originalSelectedSeaLevelRefence = x;
                    });
            }
            catch (Exception e)
            {
                // The exception stops the load at the failing step, so the selections or
                // subscriptions after it are left unset.
                LogError(e);
            }
            finally
            {
                IsBusy = false;
            }


        }

        /// <summary>
        /// Only raises the flag and never clears it, so a pick that returns to the original value
        /// does not undo an earlier change.
        /// </summary>
        private void CheckConfigChanges()
        {
            var hasChange = SettingsHadChanged();
            if (hasChange)
            {
                SetConfigurationChanged(ConfigChanges.MeasureUnits);
            }
        }

        /// <summary>
        /// The ?. comparisons treat two null selections as equal, while a null original against a
        /// chosen item counts as a change.
        /// </summary>
        private bool SettingsHadChanged()
        {
            try
            {
                if (SelectedWindVelocity?.UnitTag != originalSelectedWindVelocity?.UnitTag)
                    return true;

                if (SelectedTideHeight?.UnitTag != originalSelectedTideHeight?.UnitTag)
                    return true;

                if (SelectedSealLevel?.UnitTag != originalSelectedSealLevel?.UnitTag)
                    return true;

                if (SelectedWindTemperature?.UnitTag != originalSelectedWindTemperature?.UnitTag)
                    return true;

                if (SelectedSeaTemperature?.UnitTag != originalSelectedSeaTemperature?.UnitTag)
                    return true;

                if (SelectedSeaLevelRefence?.SeaLevelReferenceUnit != originalSelectedSeaLevelRefence?.SeaLevelReferenceUnit)
                    return true;

                return false;
            }
            catch
            {
                // Any exception thrown by a comparison is reported as no change rather than passed
                // on to the subscription.
                return false;
            }
        }
        
        /// <summary>
        /// Setting all eight selections to null triggers the subscriptions, but their non-null
        /// filters keep those values from reaching the session manager.
        /// </summary>
        private void ClearData()
        {
            SelectedLanguage = null;
            SelectedInitialView = null;
            SelectedWindVelocity = null;
            SelectedTideHeight = null;
            SelectedSealLevel = null;
            SelectedWindTemperature = null;
            SelectedSeaTemperature = null;
            SelectedSeaLevelRefence = null;
        }
    }
}
