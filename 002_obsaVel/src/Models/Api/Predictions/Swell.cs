using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace obsaVel.Models.Api.Predictions
{
    /// <summary>
    /// Wave values are strings; Date is a number, as in Level.
    /// </summary>
    public class Swell
    {
        /// <summary>
        /// Periodo media
        /// </summary>
        [JsonProperty("tm")]
        public string Tm { get; set; }

        /// <summary>
        /// Direccion oleaje
        /// </summary>
        [JsonProperty("dmd")]
        public string Dmd { get; set; }

        /// <summary>
        /// Altura oleaje
        /// </summary>
        [JsonProperty("hm0")]
        public string Hm0 { get; set; }

        /// <summary>
        /// Periodo pico del oleaje
        /// </summary>
        [JsonProperty("tp")]
        public string Tp { get; set; }

        /// <summary>
        /// Identifies the station the reading belongs to, matching StationItem entries by value.
        /// </summary>
        [JsonProperty("station")]
        public string Station { get; set; }

        [JsonProperty("date")]
        public double Date { get; set; }

        /// <summary>
        /// Periodo medio
        /// </summary>
        [JsonProperty("tm02")]
        public string Tm02 { get; set; }
    }
}
