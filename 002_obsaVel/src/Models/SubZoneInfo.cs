using System.Collections.Generic;
using Newtonsoft.Json;

namespace obsaVel.Models
{
    /// <summary>
    /// Informacion referente a una subzona
    /// </summary>
    public class SubZoneInfo
    {
        /// <summary>
        /// Id de la Subzona
        /// </summary>
        [JsonProperty("Id")]
        public string Id { get; set; }


        /// <summary>
        /// Id de la Zona a la que pertenece esta subzona.
        /// </summary>
        [JsonProperty("Zone")]
        public string ZoneId { get; set; }


        /// <summary>
        /// Nombre de la Subzona
        /// </summary>
        [JsonProperty("Name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Respuesta del servicio con la lista de subzonas
    /// </summary>
    public class SubZoneInfoListResponse
    {
        /// <summary>
        /// Respuesta de cualquier servicio, indica si la ejecucion ha sido correcta o no
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// lista de subZonas
        /// </summary>
        [JsonProperty("content")]
        public IList<SubZoneInfo> Content { get; set; }
    }
}
