/*
 * Converts numeric readings into the units and sea-level reference that the user has chosen.
 * GetUnitsAsync fetches the unit catalog and conversion table from the API once and keeps, for
 * each of five magnitudes, a unit list and a default unit tag. LoadSettings reads the user's
 * choices from the cache, and SaveSettings replaces and persists them. GetPredictionValue and
 * GetSealLevelReferenceValue read both kinds of state to turn a raw string into a PredictionValue.
 * LoadSettings must run before GetUnitsAsync, and GetUnitsAsync before any unit conversion,
 * because each step reads state that the earlier one sets. The nested ZeroInfoHandler shifts
 * heights between three vertical datums by using a station's offsets.
 */
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Rg.Plugins.Popup.Services;
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Models;
using obsaVel.Views;
using ReactiveUI;
using Splat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace obsaVel.Services
{
    /// <summary>
    /// Holds one in-memory Settings instance and one copy of the unit catalog, which all conversion
    /// methods share.
    /// </summary>
    public class SettingsService : ISettingsService
    {
        #region Private vars
        private readonly ISimoApi _obsavelApi;
        private readonly ICacheService _cache;
        private Settings settings;

        #endregion

        #region Public vars

        /// <summary>
        /// Maps a magnitude key ("SeaLevel", "Hm0", "WindSpeed", "WaterTemp", "AirTemp") to the
        /// units that share that magnitude's reference unit. It stays null until GetUnitsAsync has
        /// run.
        /// </summary>
        public Dictionary<string, IList<DimUnit>> UnitsDictionary { get; private set; }
        /// <summary>
        /// Maps the same five magnitude keys to the unit tag that the API lists first for that
        /// magnitude.
        /// </summary>
        public Dictionary<string, string> DefaultValuesDictionary { get; private set; }
        public IList<DimUnit> SurfHeightValues => GetUnitsForMagnitude("Hm0");
        public IList<DimUnit> SeaLevelValues => GetUnitsForMagnitude("SeaLevel");
        public IList<DimUnit> WindVelocityValues => GetUnitsForMagnitude("WindSpeed");
        public IList<DimUnit> SeaTemperatureUnitItems => GetUnitsForMagnitude("WaterTemp");
        public IList<DimUnit> AirTemperatureUnitItems => GetUnitsForMagnitude("AirTemp");
        #endregion

        /// <summary>
        /// Returns null, instead of throwing, when the catalog is not loaded yet or the key is
        /// unknown, so the bound pickers can show nothing before GetUnitsAsync completes.
        /// </summary>
        private IList<DimUnit> GetUnitsForMagnitude(string magnitude)
        {
            if (UnitsDictionary != null && UnitsDictionary.ContainsKey(magnitude))
                return UnitsDictionary[magnitude];
            return null;
        }

        /// <summary>
        /// Converts through the reference unit. The value goes from the initial unit to the
        /// reference, then from the reference to the target. The lookup searches every magnitude's
        /// list, so unit tags are expected to be unique across magnitudes.
        /// </summary>
        public double ChangeValues(double value, string initialUnitTag, string targetUnitTag)
        {
            if (initialUnitTag == targetUnitTag)
                return value;

            var units = UnitsDictionary.Values.SelectMany(x => x);
            var initialUnit = units.FirstOrDefault(x => x.UnitTag == initialUnitTag);
            // Shortcut for when the target is itself the reference unit, for example a unit A
            // whose ReferenceUnit is B converting to B. Only ToReference is needed, because B may
            // not appear as a DimUnit with its own FromReference.
            if (initialUnit.ReferenceUnit == targetUnitTag)
                return initialUnit.ToReference(value);

            var valueInReferenceUnit = initialUnit.ToReference(value);
            var targetUnit = units.FirstOrDefault(x => x.UnitTag == targetUnitTag);
            return targetUnit.FromReference(valueInReferenceUnit);
        }

        /// <summary>
        /// Skips the network when both dictionaries already exist, so repeated calls are cheap. The
        /// settings field must already be set by LoadSettings or SaveSettings, because the
        /// blank-filling at the end reads it.
        /// </summary>
        public async Task GetUnitsAsync(CancellationToken token)
        {
            if (UnitsDictionary != null && DefaultValuesDictionary != null)
                return;

            var units = await _obsavelApi.GetUnits(token);
            var conversions = await _obsavelApi.UnitConversions(token);

            // Each API row is indexed positionally, with element 0 as the unit tag and element 1
            // as the magnitude name.
            var unitsAndTags = units.Select(x => (UnitTag: x[0], Magnitude: x[1]));

            var (seaLevelUnits, seaLevelDefault) = GetAvailableUnits(unitsAndTags, conversions, "SeaLevel");
            var (surfLevelUnits, surfLevelDefault) = GetAvailableUnits(unitsAndTags, conversions, "Hm0");
            var (windSpeedUnits, windSpeedDefault) = GetAvailableUnits(unitsAndTags, conversions, "WindSpeed");
            var (waterTempUnits, waterTempDefault) = GetAvailableUnits(unitsAndTags, conversions, "WaterTemp");
            var (airTempUnits, airTempDefault) = GetAvailableUnits(unitsAndTags, conversions, "AirTemp");

            UnitsDictionary = new Dictionary<string, IList<DimUnit>>
            {
                {  "SeaLevel", seaLevelUnits },
                {  "Hm0", surfLevelUnits },
                {  "WindSpeed", windSpeedUnits },
                {  "WaterTemp", waterTempUnits },
                {  "AirTemp", airTempUnits }
            };

            DefaultValuesDictionary = new Dictionary<string, string>
            {
                {  "SeaLevel", seaLevelDefault },
                {  "Hm0", surfLevelDefault },
                {  "WindSpeed", windSpeedDefault },
                {  "WaterTemp", waterTempDefault },
                {  "AirTemp", airTempDefault }
            };

            // Fills only the choices that are null or empty with the API default, so units the
            // user has already picked survive a catalog reload. Air temperature is stored in the
            // WindTemperature setting.
            if (string.IsNullOrEmpty(settings.WindVelocity))
                settings.WindVelocity = windSpeedDefault;
            if (string.IsNullOrEmpty(settings.SurfLevel))
                settings.SurfLevel = surfLevelDefault;
            if (string.IsNullOrEmpty(settings.SeaLevel))
                settings.SeaLevel = seaLevelDefault;
            if (string.IsNullOrEmpty(settings.WindTemperature))
                settings.WindTemperature = airTempDefault;
            if (string.IsNullOrEmpty(settings.SeaTemperature))
                settings.SeaTemperature = waterTempDefault;
        }

        /// <summary>
        /// Takes the first unit tag whose magnitude matches tagName and finds that unit's
        /// conversion row to learn its reference unit. It then gathers every conversion with the
        /// same reference into a DimUnit. OrderByDescending on the boolean puts the default unit
        /// first, and the stable sort keeps the other units in API order. The default tag is
        /// returned alongside the list.
        /// </summary>
        private (IList<DimUnit> Values, string DefaultValue) GetAvailableUnits(IEnumerable<(string, string)> units, IList<UnitConversion> conversions, string tagName)
        {
            var unit = units.FirstOrDefault(x => x.Item2 == tagName).Item1;
            var referenceUnit = conversions.FirstOrDefault(x => x.TagName == unit).Reference;
            var magnitudeUnits = conversions.Where(x => x.Reference == referenceUnit).Select(x => new DimUnit(x)).OrderByDescending(x => x.UnitTag == unit).ToList();
            return (magnitudeUnits, unit);
        }

        /// <summary>
        /// The API can be injected; otherwise it and the cache are resolved from the Splat service
        /// locator.
        /// </summary>
        public SettingsService(ISimoApi marApi = null)
        {

            _obsavelApi = marApi ?? Locator.Current.GetService<ISimoApi>();
            _cache = Locator.Current.GetService<ICacheService>();
        }


        /// <summary>
        /// If the height string does not parse, it returns a null amount labelled with the incoming
        /// reference. Otherwise it converts from the station's reference to the reference saved in
        /// the user's settings.
        /// </summary>
        public PredictionValue GetSealLevelReferenceValue(string heightInMeters, StationZerosInfo stationZerosInfo, SeaLevelReference seaLevelReference)
        {
            if (heightInMeters.DoubleTryParse(out double height))
            {
                var settingReference = settings.SeaLevelReference;
                return ConvertZeros(height, stationZerosInfo, seaLevelReference, settingReference);
            }
            return new PredictionValue(null, seaLevelReference.ToLocalString() ?? "");
        }

        /// <summary>
        /// Metodo que unifica o metodo principal do ceros <see cref="ConvertZeros(double, StationZerosInfo, SeaLevelReference, SeaLevelReference)"/>
        /// inferindo o cero origem para o valor de altura passado a partir de outro cero com valor disponível
        /// </summary>
        /// <param name="height">Allura original do valor a converter</param>
        /// <param name="stationZerosInfo">Metainformação associada à estação com o valor do cero</param>
        /// <param name="targetSeaReference">Cero desejado</param>
        /// <returns></returns>
        private PredictionValue ConvertZeros(double height, StationZerosInfo stationZerosInfo, SeaLevelReference startSeaReference, SeaLevelReference targetSeaReference)
        {
            // Without station offsets no conversion is possible, so the raw height is returned
            // labelled as the target reference.
            if (stationZerosInfo == null)
                return new PredictionValue(height, targetSeaReference.ToLocalString() ?? "");

            var conversor = new ZeroInfoHandler(stationZerosInfo);

            var value = conversor.Convert(height, startSeaReference, targetSeaReference);
            if (value.HasValue)
            {
                return new PredictionValue(value, targetSeaReference.ToLocalString());
            }

            // Fallback order used when the direct conversion fails. The first reference that the
            // station's offsets can reach wins, and the result is labelled with that reference
            // rather than the requested one.
            var supportedCeros = new List<SeaLevelReference>() { SeaLevelReference.NivelMedio, SeaLevelReference.CeroRedmar, SeaLevelReference.CeroHidrografico };

            // Because Convert returns the input unchanged when start equals target, this loop
            // succeeds by the time it reaches the start reference, as long as the start is one of
            // the three. For example, if the start is CeroRedmar, the target is NivelMedio, and
            // the station has no mid level, then NivelMedio fails and CeroRedmar returns the
            // height unchanged, labelled CeroRedmar.
            foreach (var refAux in supportedCeros)
            {
                var valueAux = conversor.Convert(height, startSeaReference, refAux);
                if (valueAux.HasValue)
                {
                    return new PredictionValue(valueAux, refAux.ToLocalString() ?? "");
                }
            }

            return new PredictionValue(height, targetSeaReference.ToLocalString() ?? "");
        }

        /// <summary>
        /// Metodo para cambiar un valor de unidad deseado
        /// </summary>
        /// <param name="value">valor que se quiere cambiar en formato string</param>
        /// <param name="magnitudeTag">clave de magnitud</param>
        /// <param name="originUnitTag">clave de unidad original</param>
        /// <returns></returns>
        public PredictionValue GetPredictionValue(string value, string magnitudeTag, string originUnitTag)
        {
            // Unit is set only on the parse-success path, so an unparsable value yields an empty
            // PredictionValue with a null amount. This method needs GetUnitsAsync to have
            // populated both dictionaries.
            var preValue = new PredictionValue();
            if (value.DoubleTryParse(out double val))
            {
                var settingsUnitTag = GetSavedUnitForMagnitude(magnitudeTag);
                // Searches all magnitudes for the saved tag, because the saved setting stores only
                // the tag and the symbol lives on the DimUnit.
                var dimUnit = UnitsDictionary.Values.SelectMany(x => x).FirstOrDefault(x => x.UnitTag == settingsUnitTag);

                preValue.Unit = dimUnit.Symbol;
                preValue.Ammount = ChangeValues(val, originUnitTag, settingsUnitTag);
            }
            else
            {
                preValue.Ammount = null;
            }
            return preValue;
        }

        private string GetSavedUnitForMagnitude(string magnitudeTag)
        {
            // An unknown magnitude key throws KeyNotFoundException here, through the dictionary
            // indexer, before the switch runs.
            var defaultValue = DefaultValuesDictionary[magnitudeTag];
            switch (magnitudeTag)
            {
                case "Hm0":
                    // The ?? operator falls back only on null, so an empty saved string would pass
                    // through. GetUnitsAsync replaces empty values with defaults, which avoids
                    // that case.
                    return settings.SurfLevel ?? defaultValue;
                case "SeaLevel":
                    return settings.SeaLevel ?? defaultValue;
                case "WaterTemp":
                    return settings.SeaTemperature ?? defaultValue;
                case "AirTemp":
                    return settings.WindTemperature ?? defaultValue;
                case "WindSpeed":
                    return settings.WindVelocity ?? defaultValue;
                default:
                    throw new ArgumentException("Can't find a valid setting for " + magnitudeTag);
            }
        }

        /// <summary>
        /// Metodo para obtener las unidaded guardadas.
        /// </summary>
        /// <returns>Unidades guardadas</returns>
        public Settings LoadSettings()
        {
            // The cache is read lazily once. Later calls return the same instance, so changes made
            // by GetUnitsAsync are visible to anyone holding it. A missing cache entry yields a
            // fresh Settings.
            if (settings == null)
                settings = _cache.Load<Settings>(nameof(Settings), TimeSpan.Zero) ?? new Settings();
            return settings;
        }

        /// <summary>
        /// Metodo que guarda las unidades seleccionadas por el usuario en el objeto de configuración
        /// y la guarda en cache
        /// </summary>
        /// <param name="settings">Unidades seleccionada por el usuario</param>
        public void SaveSettings(Settings settings)
        {
            // The new instance replaces the shared one right away, so the next conversions use it.
            // It is also persisted under the key "Settings", the same key that LoadSettings reads.
            this.settings = settings;
            _cache.Save<Settings>(settings, nameof(Settings));
        }

        /// <summary>
        /// Helper class to handle the most common CeroRedmar, Nivel medio & CeroHidrografico
        /// </summary>
        public class ZeroInfoHandler
        {
            /// <summary>
            /// Offset of the mean level above the CeroRedmar zero. It is null when the station
            /// gives no parsable NivelMedio.
            /// </summary>
            public double? MidLevelBase
            {
                get;
            } = null;
            public double? HidrograficBase
            {
                get;
            } = null;
            public double? RedmarBase
            {
                get;
            } = 0.0; // By definition is always 0.0

            public ZeroInfoHandler(StationZerosInfo info)
            {
                // NivelMedio is divided by 1000 before use. For example, "2000" gives a
                // MidLevelBase of 2.0.
                if (info.NivelMedio.DoubleTryParse(out double mediumLevel))
                    MidLevelBase = mediumLevel / 1000;

                // Calcular el cero hidrografico (medido en metros) = Cero Hidrografico - Cota Cero al tener ambos valores disponibles
                if (info.CeroHidrografico.DoubleTryParse(out double hidrograficZero) && info.CotaCero.DoubleTryParse(out double cotaCero))
                {
                    // The hydrographic offset needs both strings to parse. For example,
                    // CeroHidrografico 3.5 and CotaCero 3.0 give 0.5, and if either string fails
                    // to parse the offset stays null.
                    HidrograficBase = hidrograficZero - cotaCero;
                }
            }

            /// <summary>
            /// Metodo que realiza el cálculo del cambio de control (si es posible basado en las
            /// referencias actualmente soportadas, CeroRedmar [por definición, base 0] y Nivel Medio).
            /// Si no se puede realiza el cálculo devuelve nulo.
            /// 
            /// En caso que las referencias sean commensurables se realiza calculo directo
            /// </summary>
            /// <param name="value"></param>
            /// <param name="start"></param>
            /// <param name="target"></param>
            /// <returns></returns>
            public double? Convert(double value, SeaLevelReference start, SeaLevelReference target)
            {
                // An identical start and target return the input even when no offsets are known,
                // which ConvertZeros relies on for its fallback.
                if (start == target)
                    return value;

                // Every path goes through CeroRedmar as zero. With MidLevelBase 2.0 and
                // HidrograficBase 0.5, CeroRedmar 4.0 becomes NivelMedio 2.0 or CeroHidrografico
                // 4.5, and NivelMedio 1.0 becomes CeroHidrografico 3.5. Each reverse case applies
                // the opposite sign, so a round trip returns the original value.
                switch (start)
                {
                    case SeaLevelReference.CeroRedmar:
                        if (target == SeaLevelReference.NivelMedio)
                        {
                            if (MidLevelBase != null)
                                return value - MidLevelBase.Value;
                        }
                        if (target == SeaLevelReference.CeroHidrografico)
                        {
                            if (HidrograficBase != null)
                                return value + HidrograficBase.Value;
                        }
                        break;
                    case SeaLevelReference.NivelMedio:
                        if (target == SeaLevelReference.CeroRedmar)
                        {
                            if (MidLevelBase != null)
                                return value + MidLevelBase.Value;
                        }
                        if (target == SeaLevelReference.CeroHidrografico)
                        {
                            if (MidLevelBase != null && HidrograficBase != null)
                                return value + MidLevelBase.Value + HidrograficBase.Value;
                        }
                        break;
                    case SeaLevelReference.CeroHidrografico:
                        if (target == SeaLevelReference.CeroRedmar)
                        {
                            if (HidrograficBase != null)
                                return value - HidrograficBase.Value;
                        }
                        if (target == SeaLevelReference.NivelMedio)
                        {
                            if (HidrograficBase != null && MidLevelBase != null)
                                return value - HidrograficBase.Value - MidLevelBase.Value;
                        }
                        break;
                    default:
                        break;
                }
                // Reached when a needed offset is null or the start reference is not one of the
                // three handled here. Callers then try their fallback.
                return null;
            }
        }
    }
}
