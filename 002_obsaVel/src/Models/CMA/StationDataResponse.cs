using System.Collections.Generic;
using Newtonsoft.Json;

namespace obsaVel.Models.CMA
{

    /// <summary>
    /// Clases de respuesta de un talaider
    /// </summary>

    /// <summary>
    /// Respuesta de la consulta de datos de un talaider
    /// </summary>
    public class StationDataResponse
    {
        /// <summary>
        /// Estado de respuesta de la consulta
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Lista de resultados de la estacion
        /// </summary>
        [JsonProperty("content")]
        public IList<IList<object>> Content { get; set; }
    }
}
