/*
 * Deserializes the detail reply for a single station into a status code and one Content object,
 * whose coordinates, altitude, identifiers and provider all arrive as strings.
 */
namespace obsaVel.Models
{
    public class StationDetailResponse
    {
        [Newtonsoft.Json.JsonProperty("status")]
        public int Status { get; set; }

        [Newtonsoft.Json.JsonProperty("content")]
        public Content Content { get; set; }

    }

    /// <summary>
    /// Content
    /// </summary>
    public class Content
    {

        /// <summary>
        /// Altitude, Longitude and Latitude are strings, so any numeric use must parse them first,
        /// and a malformed value only fails at that point, not during deserialization.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Altitude")]
        public string Altitude { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Longitude")]
        public string Longitude { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Subzone")]
        public string Subzone { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Provider")]
        public string Provider { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Latitude")]
        public string Latitude { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
    }
}
