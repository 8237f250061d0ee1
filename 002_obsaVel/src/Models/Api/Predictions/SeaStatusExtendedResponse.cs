/*
 * Top-level deserialization target for an extended sea status response. Each JSON array maps to a
 * list of records, and the station descriptions arrive under stationInfo.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace obsaVel.Models.Api.Predictions
{
    public class SeaStatusExtendedResponse
    {
        /// <summary>
        /// Reads the JSON key ineCode into a property named AemetStation, so the JSON and C# names
        /// differ here.
        /// </summary>
        [JsonProperty("ineCode")]
        public string AemetStation { get; set; }

        /// <summary>
        /// Resolves to the AirTemp in this namespace rather than the graphics AirTemp in
        /// obsaVel.Models, because the nearer namespace wins name lookup; the same applies to
        /// Level.
        /// </summary>
        [JsonProperty("AirTemp")]
        public IList<AirTemp> AirTemp { get; set; }

        [JsonProperty("dates")]
        public IList<Date> Dates { get; set; }

        [JsonProperty("temperature")]
        public IList<Temperature> Temperature { get; set; }

        [JsonProperty("level")]
        public IList<Level> Level { get; set; }

        [JsonProperty("swell")]
        public IList<Swell> Swell { get; set; }

        [JsonProperty("salinity")]
        public IList<Salinity> Salinity { get; set; }

        [JsonProperty("pressure")]
        public IList<Pressure> Pressure { get; set; }

        [JsonProperty("alert")]
        public IList<Alert> Alert { get; set; }

        [JsonProperty("ocean")]
        public IList<Ocean> Ocean { get; set; }

        [JsonProperty("wind")]
        public IList<Wind> Wind { get; set; }

        [JsonProperty("stationInfo")]
        public IList<StationItem> Stations { get; set; }
    }
}
