/*
 * One temperature reading: date, station and the ts value, all kept as raw strings.
 */
using Newtonsoft.Json;

namespace obsaVel.Models.Api.Predictions
{
    public class Temperature
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }

        [JsonProperty("ts")]
        public string Ts { get; set; }
    }
}
