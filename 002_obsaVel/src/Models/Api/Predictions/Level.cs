/*
 * One level reading: a numeric date, the reading as a string under the key "nivel", and its
 * station.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace obsaVel.Models.Api.Predictions
{
    public class Level
    {
        [JsonProperty("date")]
        public double Date { get; set; }

        [JsonProperty("nivel")]
        public string Nivel { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }
    }
}
