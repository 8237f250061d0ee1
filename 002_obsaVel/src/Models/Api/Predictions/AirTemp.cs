using Newtonsoft.Json;

namespace obsaVel.Models.Api.Predictions
{
    /// <summary>
    /// Model of AirTemp from Predictions Service.
    /// </summary>
    public class AirTemp
    {
        /// <summary>
        /// Date and reading are strings here, unlike Level and Swell where the date is a number.
        /// </summary>
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }

        [JsonProperty("ta")]
        public string Temperature { get; set; }
    }
}
