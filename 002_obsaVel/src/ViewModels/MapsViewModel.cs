/*
 * Offers a fixed set of prediction maps for a web view. LoadCommand and every configuration change
 * rebuild MapTypes from localized names and either an English or a default URL. The current
 * selection is then moved to the rebuilt entry with the same Index. CanNavigateToUrl tells whether
 * an address belongs to the allowed prediction pages, and OpenInExternalWebView hands an address
 * to the platform service. Recovering the internet connection re-announces MapSelected so bindings
 * read it again.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Collections.Generic;
using obsaVel.Models;
using Splat;
using obsaVel.Locales;
using obsaVel.Contracts;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using obsaVel.Services;

namespace obsaVel.ViewModels
{
    public class MapsViewModel : BaseViewModel
    {
        private readonly IPlatformService _platformService;
        private bool _isEnglish;
        /// <summary>
        /// This field is static, so the selection is shared by every MapsViewModel instance; a new
        /// instance, such as each one MainViewModel.Maps builds, starts with the previous choice.
        /// </summary>
        private static MapSelectableItems _mapSelected;

        public MapSelectableItems MapSelected
        {
            get => _mapSelected;
            set => this.RaiseAndSetIfChanged(ref _mapSelected, value);
        }

        [Reactive]
        public List<MapSelectableItems> MapTypes { get; set; }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; }

        public MapsViewModel(IPlatformService platformService = null)
        {
            IsBusy = false;
            _platformService = platformService ?? Locator.Current.GetService<IPlatformService>();

            ResourceManager = MapsLocal.ResourceManager;
            // The language is read here and again on each configuration change.
            _isEnglish = Locator.Current.GetService<ISessionManager>().GetSelectedLanguage() == SupportedLanguages.English;
            // MapTypes stays null until LoadCommand runs or the configuration changes.
            LoadCommand = ReactiveCommand.Create(LoadData);

            CommandsExceptionHandler(
                LoadCommand
                );
        }

        // There was a change in the configuration
        protected override void OnConfigurationChanged(ConfigChanges changes)
        {
            // LoadData then rebuilds the list with the refreshed flag and resource strings.
            base.OnConfigurationChanged(changes);
            _isEnglish = Locator.Current.GetService<ISessionManager>().GetSelectedLanguage() == SupportedLanguages.English;
            LoadData();
        }

        // The load data back to the view update all information
        private void LoadData()
        {
            // A new list with fresh localized names and URLs replaces the old one, so the previous
            // MapSelected no longer belongs to it.
            MapTypes = CreateSelectableItems();

            // The selection is re-pointed to the new entry at the same Index. Example: wind is
            // Index 2, so after switching to English, MapSelected becomes the new wind entry with
            // the English address. Index must equal the list position for this to work.
            if (MapSelected != null)
            {
                // Updates data with selected item.
                MapSelected = MapTypes[MapSelected.Index];
            }
        }

        /// <summary>
        /// Builds six entries, Index 0 to 5 in list order. Each display name is read from the map
        /// resources by key. Each URL has two forms that differ only by a trailing English locale
        /// parameter, chosen by _isEnglish.
        /// </summary>
        private List<MapSelectableItems> CreateSelectableItems()
        {
            return new List<MapSelectableItems>
            {
                new MapSelectableItems(this["atlanticWaves"]) // Waves atlantic
                {
                    Index = 0,
                    MapUrl = _isEnglish
                        ? "https://portus.puertos.es/#/predictionWidget?optionId=pred_oleaje_atl&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true&locale=en"
                        : "https://portus.puertos.es/#/predictionWidget?optionId=pred_oleaje_atl&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true"
                },
                new MapSelectableItems(this["mediterraneanWaves"]) // Waves mediterranean
                {
                    Index = 1,
                    MapUrl = _isEnglish
                        ? "https://portus.puertos.es/#/predictionWidget?optionId=pred_oleaje_med&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true&locale=en"
                        : "https://portus.puertos.es/#/predictionWidget?optionId=pred_oleaje_med&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true"
                },
                new MapSelectableItems(this["wind"]) //Wind
                {
                    Index = 2,
                    MapUrl = _isEnglish
                        ? "https://portus.puertos.es/#/predictionWidget?optionId=pred_viento&var=WIND&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true&locale=en"
                        : "https://portus.puertos.es/#/predictionWidget?optionId=pred_viento&var=WIND&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true"
                },
                new MapSelectableItems(this["flowings"]) //Flowings
                {
                    Index = 3,
                    MapUrl = _isEnglish
                        ? "https://portus.puertos.es/#/predictionWidget?optionId=pred_corrientes&var=CURRENTS&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true&locale=en"
                        : "https://portus.puertos.es/#/predictionWidget?optionId=pred_corrientes&var=CURRENTS&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true"
                },
                new MapSelectableItems(this["waterTemperature"]) // Water temperatures
                {
                    Index = 4,
                    MapUrl = _isEnglish
                        ? "https://portus.puertos.es/#/predictionWidget?optionId=pred_temperatura&var=WATER_TEMP&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true&locale=en"
                        : "https://portus.puertos.es/#/predictionWidget?optionId=pred_temperatura&var=WATER_TEMP&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true"
                },
                new MapSelectableItems(this["salinity"]) // Salinity
                {
                    Index = 5,
                    MapUrl = _isEnglish
                        ? "https://portus.puertos.es/#/predictionWidget?optionId=pred_salinidad&var=SALINITY&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true&locale=en"
                        : "https://portus.puertos.es/#/predictionWidget?optionId=pred_salinidad&var=SALINITY&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true"
                },
            };
        }

        /// <summary>
        /// Checks the url for any of eight base addresses: the six used above plus two that no
        /// entry uses. Because the check is Contains, both the plain and the English-locale forms
        /// match, as does any longer URL containing them. A null url throws from Contains.
        /// </summary>
        public bool CanNavigateToUrl(string url)
        {
            if(url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_oleaje_atl&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true")
                     || url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_corrientes&var=CURRENTS&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true")
                     || url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_oleaje_med&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true")
                     || url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_salinidad&var=SALINITY&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true")
                     || url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_nivmar&var=SEA_LEVEL&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true")
                     || url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_temperatura&var=WATER_TEMP&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true")
                     || url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_viento&var=WIND&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true")
                     || url.Contains("https://portus.puertos.es/#/predictionWidget?optionId=pred_oleaje_atl&var=NADA&modelo=ninguno&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true"))
            {
                return true;
            }
            return false;
        } 

        /// <summary>
        /// If the locator returned no platform service, nothing happens.
        /// </summary>
        public void OpenInExternalWebView(string url)
        {
            _platformService?.OpenExternalUrl(url);
        }

        /// <summary>
        /// Raises a change for MapSelected without changing its value, so bound views read it
        /// again; the base implementation is not called here.
        /// </summary>
        public override void OnInternetConnectionRecovered()
        {
            this.RaisePropertyChanged(nameof(MapSelected));
        }
    }
}
