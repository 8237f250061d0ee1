using Newtonsoft.Json;

namespace obsaVel.Models
{
    /// <summary>
    /// Informacion de mercado pesquero
    /// </summary>
    public class Market
    {
        /// <summary>
        /// Siwana / Nivmar / 
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Longitud
        /// </summary>
        [JsonProperty("lon")]
        public string Lon { get; set; }

        /// <summary>
        /// latitud
        /// </summary>
        [JsonProperty("lat")]
        public string Lat { get; set; }


        /// <summary>
        /// Coordinates and colour stay strings as received; callers must parse them before any
        /// numeric or drawing use.
        /// </summary>
        [JsonProperty("color")]
        public string Color { get; set; }
    }
}
