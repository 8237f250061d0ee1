using Newtonsoft.Json;

namespace obsaVel.Models.Api
{
    /// <summary>
    /// Api Model talaider mareografo
    /// </summary>
    public class StationItem
    {

        /// <summary>
        /// Every field, including coordinates and depth, is kept as text as delivered by the
        /// service.
        /// </summary>
        [JsonProperty("stationId")]
        public string Id { get; set; }


        [JsonProperty("anchor_date")]
        public string AnchorDate { get; set; }

        [JsonProperty("depth")]
        public string Depth { get; set; }

        [JsonProperty("image_url")]
        public string ImageUrl { get; set; }

        [JsonProperty("longitude")]
        public string Longitude { get; set; }

        [JsonProperty("station_type")]
        public string StationType { get; set; }

        [JsonProperty("latitude")]
        public string Latitude { get; set; }

        [JsonProperty("model")]
        public string Model { get; set; }

        [JsonProperty("cadence")]
        public string Cadence { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Ignored fields are filled locally after deserialization and are never read from or
        /// written to JSON.
        /// </summary>
        [JsonIgnore]
        public StationZerosInfo ZerosInfo { get; set; }

        /// <summary>
        /// Id de la subzona
        /// </summary>
        [JsonIgnore]
        public string SubZoneId { get; set; }

        /// <summary>
        /// Id de la zona a la que pertenece
        /// </summary>
        [JsonIgnore]
        public string ZoneId { get; set; }

        /// <summary>
        /// Nombre de la subzona a la que pertenece
        /// </summary>
        [JsonIgnore]
        public string SubZoneName { get; set; }
    }
}
