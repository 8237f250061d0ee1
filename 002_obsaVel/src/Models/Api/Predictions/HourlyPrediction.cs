using System;
using obsaVel.Helpers;
using Newtonsoft.Json;

namespace obsaVel.Models.Api.Predictions
{
    /// <summary>
    /// Prediccion en periodo horario
    /// </summary>
    public class HourlyPrediction
    {
        /// <summary>
        /// These ignored fields are set in code after deserialization and feed
        /// PredictionTableItemViewModel.
        /// </summary>
        [JsonIgnore]
        public DateTime PredictionDate { get; set; }

        [JsonIgnore]
        public string PredictionDateStringValue { get; set; }

        [JsonIgnore]
        public StationZerosInfo ZerosInfo { get; set; }

        /// <summary>
        /// Set locally, not from the JSON; the view model parses it as an integer and falls back to
        /// zero.
        /// </summary>
        [JsonIgnore]
        public string WindAlert { get; set; }

        /// <summary>
        /// Velocidad del viento
        /// </summary>
        [JsonProperty("vv_imd")]
        public string WindSpeed { get; set; }

        /// <summary>
        /// Periodo pico del oleaje
        /// </summary>
        [JsonProperty("mt_tp")]
        public string MtTp { get; set; }

        /// <summary>
        /// Indice de alerta oleaje
        /// </summary>
        [JsonProperty("alert_level")]
        public string AlertLevel { get; set; }

        /// <summary>
        /// Nivel del mar
        /// </summary>
        [JsonProperty("level")]
        public string SeaLevel { get; set; }

        /// <summary>
        /// Direccion del oleaje en grados
        /// </summary>
        [JsonProperty("mt_dmd")]
        public string SurfDirection { get; set; }

        /// <summary>
        /// Periodo medio del oleaje
        /// </summary>
        [JsonProperty("mt_tm02")]
        public string MtTm02 { get; set; }

        /// <summary>
        /// Direccion del viento en grados
        /// </summary>
        [JsonProperty("vv_dmd")]
        public string WindDirection { get; set; }

        /// <summary>
        /// Altura del oleaje
        /// </summary>
        [JsonProperty("mt_hm0")]
        public string SurfHeight { get; set; }



        /// <summary>
        /// Tide fields mirror DailyExtendedPrediction and are not used by the view model.
        /// </summary>
        [JsonProperty("high_tide1_date")]
        public string HighTide1Date { get; set; }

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

        [JsonProperty("high_tide2_date")]
        public string HighTide2Date { get; set; }

        /// <summary>
        /// Separate from AlertLevel, which is the surf alert the view model actually reads.
        /// </summary>
        [JsonProperty("alert_surf")]
        public string AlertSurf { get; set; }

        [JsonProperty("high_tide2_level")]
        public string HighTide2Level { get; set; }
    }
}
