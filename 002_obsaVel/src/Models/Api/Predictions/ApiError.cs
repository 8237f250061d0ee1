using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace obsaVel.Models.Api.Predictions
{
    /// <summary>
    /// respuesta de error o mensajes
    /// </summary>
    public class ApiError
    {
        /// <summary>
        /// Status is long here while the other responses use int.
        /// </summary>
        [JsonProperty("status")]
        public long Status { get; set; }

        [JsonProperty("content")]
        public string[] Content { get; set; }
    }
}
