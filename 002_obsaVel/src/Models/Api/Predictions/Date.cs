/*
 * Deserializes the first and last date of a range as doubles, not DateTime values.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace obsaVel.Models.Api.Predictions
{
    public class Date
    {
        [JsonProperty("last_date")]
        public double LastDate { get; set; }

        [JsonProperty("first_date")]
        public double FirstDate { get; set; }
    }
}
