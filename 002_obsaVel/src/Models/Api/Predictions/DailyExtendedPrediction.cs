/*
 * Deserialization model for one day of an extended prediction. Every field except the date arrives
 * as a raw string under the JSON key shown, so callers must parse numbers and dates themselves.
 */
using System;
using Newtonsoft.Json;

namespace obsaVel.Models.Api.Predictions
{
    /// <summary>
    /// Modelo de prediccion diaria
    /// </summary>
    public class DailyExtendedPrediction
    {
        /// <summary>
        /// Marked to be ignored by JSON, so it is never read from the payload and must be set by
        /// whatever code builds the object.
        /// </summary>
        [JsonIgnore]
        public DateTime PredictionDate { get; set; }

        /// <summary>
        /// Tides come as two high and two low entries, each split into a date string and a level
        /// string.
        /// </summary>
        [JsonProperty("high_tide1_date")]
        public string HighTide1Date { get; set; }

        [JsonProperty("vv_imd")]
        public string VvImd { get; set; }

        [JsonProperty("low_tide2_level")]
        public string LowTide2Level { get; set; }

        [JsonProperty("low_tide1_date")]
        public string LowTide1Date { get; set; }

        [JsonProperty("low_tide1_level")]
        public string LowTide1Level { get; set; }

        [JsonProperty("high_tide1_level")]
        public string HighTide1Level { get; set; }

        [JsonProperty("low_tide2_date")]
        public string LowTide2Date { get; set; }

        [JsonProperty("vv_dmd")]
        public string VvDmd { get; set; }

        [JsonProperty("high_tide2_date")]
        public string HighTide2Date { get; set; }

        /// <summary>
        /// Indice de alerta oleaje
        /// </summary>
        [JsonProperty("alert_surf")]
        public string AlertSurf { get; set; }

        [JsonProperty("high_tide2_level")]
        public string HighTide2Level { get; set; }

        /// <summary>
        /// Indice de alerta viento
        /// </summary>
        [JsonProperty("alert_wind")]
        public string AlertWind { get; set; }

        /// <summary>
        /// Like the alert fields, this is kept as text and is not parsed here.
        /// </summary>
        [JsonProperty("mt_hm0")]
        public string MtHm0 { get; set; }
    }
}
