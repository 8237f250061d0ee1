using System.Collections.Generic;
using Newtonsoft.Json;

namespace obsaVel.Models
{
    /// <summary>
    /// Conversiones de unidades
    /// </summary>
    public class UnitConversionsResponse
    {
        /// <summary>
        /// Estado de la respuesta
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Contenido
        /// </summary>
        [JsonProperty("content")]
        public IList<IList<object>> Content { get; set; }
    }
}
