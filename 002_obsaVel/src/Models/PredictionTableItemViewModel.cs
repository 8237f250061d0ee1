/*
 * Turns one prediction into display-ready values for a table row; the source is either a CMA
 * prediction or an hourly backend prediction. Both constructors get the settings and session
 * services from Splat's Locator. They convert sea level to a reference datum, convert each measure
 * through GetPredictionValue, and format the date with the selected language's culture. Alerts are
 * parsed only from hourly predictions, and only the CMA path rotates the wind direction.
 */
using Splat;

using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Models.Api.Predictions;
using obsaVel.Services;

namespace obsaVel.Models
{
    /// <summary>
    /// Visualization ViewModel for PredictionTableItems.
    /// </summary>
    public class PredictionTableItemViewModel
    {
        /// <summary>
        /// Both services are resolved in the constructors and stay null when the hourly constructor
        /// gets a null prediction.
        /// </summary>
        private readonly ISettingsService _settingsService;
        private readonly ISessionManager _sessionManager;

        public string Date { get; set; }
        public PredictionValue SurfHeight { get; set; }
        public PredictionValue SeaTemperature { get; set; }
        public PredictionValue SeaLevel { get; set; }
        public PredictionValue WindSpeed { get; set; }
        public double? WindDirection { get; set; }
        public double? SurfDirection { get; set; }

        /// <summary>
        /// Get-only, so only the hourly constructor sets it; it stays null for CMA rows.
        /// </summary>
        public string DateStringValue { get; }

        /// <summary>
        /// Each alert stays 0 unless an integer is parsed from the prediction.
        /// </summary>
        public int SurfAlert { get; set; }
        public int WindAlert { get; set; }
        public int SeaLevelAlert { get; set; }

        /// <summary>
        /// Constructor using WS Entity
        /// </summary>
        /// <param name="prediction">The prediction.</param>
        public PredictionTableItemViewModel(CmaPrediction prediction)
        {

            _settingsService = Locator.Current.GetService<ISettingsService>();
            _sessionManager = Locator.Current.GetService<ISessionManager>();

            // CMA sea level is converted against the CeroRedmar reference using the station zeros;
            // the hourly path uses NivelMedio instead.
            PredictionValue seaLevelValue = _settingsService.GetSealLevelReferenceValue(
                prediction.SeaLevel,
                prediction.ZerosInfo,
                SeaLevelReference.CeroRedmar);
            // When the reference conversion yields no amount, SeaLevel stays null.
            if (seaLevelValue.Ammount != null)
            {
                // The converted amount is turned back into a string so it can go through the same
                // string-based unit conversion as the other measures.
                SeaLevel = _settingsService.GetPredictionValue(seaLevelValue.Ammount.Value.ToDoubleString(), "SeaLevel", "METER");
            }

            // This constructor passes METER_PER_SECOND for wind speed, while the hourly
            // constructor passes KILOMETER_PER_HOUR.
            WindSpeed = _settingsService.GetPredictionValue(prediction.WindSpeed, "WindSpeed", "METER_PER_SECOND");
            SurfHeight = _settingsService.GetPredictionValue(prediction.SurfHeight, "Hm0", "METER");
            // Only the CMA constructor fills SeaTemperature; hourly rows leave it null.
            SeaTemperature = _settingsService.GetPredictionValue(prediction.WaterTemp, "WaterTemp", "CELSIUS_DEGREE");
            var culture = _sessionManager.GetSelectedLanguage().ToCultureInfo();
            Date = prediction.Date.ToGMTTimeFormat(culture);



            // A direction that does not parse leaves WindDirection null; a parsed value goes
            // through GetRotatedFixedValue, which the hourly path does not apply.
            double? windDirection = prediction.WindDirection.DoubleTryParse();
            if (windDirection != null)
            {
                WindDirection = windDirection.Value.GetRotatedFixedValue();
            }

            // Surf direction is taken as parsed, without rotation.
            SurfDirection = prediction.SurfDirection.DoubleTryParse();
        }

        /// <summary>
        /// Constructor with backend entity.
        /// </summary>
        /// <param name="prediction">The prediction.</param>
        public PredictionTableItemViewModel(HourlyPrediction prediction)
        {
            // A null prediction leaves every property at its default and both services null.
            if (prediction == null)
            {
                return;
            }

            DateStringValue = prediction.PredictionDateStringValue;

            // The settings service must be resolved here, before the sea level conversion below
            // uses it.
            _settingsService = Locator.Current.GetService<ISettingsService>();

            PredictionValue seaLevelValue = _settingsService.GetSealLevelReferenceValue(
                prediction.SeaLevel,
                prediction.ZerosInfo,
                SeaLevelReference.NivelMedio);
            if (seaLevelValue.Ammount != null)
            {
                SeaLevel = _settingsService.GetPredictionValue(seaLevelValue.Ammount.Value.ToDoubleString(), "SeaLevel", "METER");
            }

            WindSpeed = _settingsService.GetPredictionValue(prediction.WindSpeed, "WindSpeed", "KILOMETER_PER_HOUR");
            SurfHeight = _settingsService.GetPredictionValue(prediction.SurfHeight, "Hm0", "METER");
            // The session manager is resolved just before the date is formatted in its selected
            // language.
            _sessionManager = Locator.Current.GetService<ISessionManager>();
            var culture = _sessionManager.GetSelectedLanguage().ToCultureInfo();

            // Formats PredictionDate; DateStringValue above keeps the separate string copy
            // unchanged.
            Date = prediction.PredictionDate.ToGMTTimeFormat(culture);
            WindDirection = prediction.WindDirection.DoubleTryParse();
            SurfDirection = prediction.SurfDirection.DoubleTryParse();

            // Alerts arrive as strings. For example, "2" gives 2, while "high" or null leaves the
            // alert at 0.
            if (int.TryParse(prediction.WindAlert, out int value))
                WindAlert = value;

            // SurfAlert comes from the hourly prediction's AlertLevel, not from its AlertSurf.
            if (int.TryParse(prediction.AlertLevel, out int b))
                SurfAlert = b;
        }
    }
}
