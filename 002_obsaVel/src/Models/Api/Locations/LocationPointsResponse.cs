/*
 * Binds a JSON response with an int status and a Content object holding two strings, Siwana and
 * Nivmar, mapped by their exact capitalized keys.
 */
using Newtonsoft.Json;

namespace obsaVel.Models.Api.Locations
{
    public class LocationPointsResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("content")]
        public Content Content { get; set; }
    }

    public class Content
    {
        [JsonProperty("Siwana")]
        public string Siwana { get; set; }

        [JsonProperty("Nivmar")]
        public string Nivmar { get; set; }
    }
}
