using Newtonsoft.Json;

namespace obsaVel.Models
{/// <summary>
/// Clase que representa la respuesta de la informacion de una estacion de prediccions
/// </summary>
    public class PredictionStationInfoServiceResponse
    {
        /// <summary>
        /// Respuesta de cualquier servicio, indica si la ejecucion ha sido correcta o no
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Respuesta del servicio
        /// </summary>
        [JsonProperty("content")]
        public PredictionStationInfoContent Content { get; set; }
    }

    /// <summary>
    /// Informacion de mercado pesquero
    /// </summary>
    public class MarketsInfo
    {
        /// <summary>
        /// Mercado Siwana
        /// </summary>
        [JsonProperty("Siwana")]
        public Market Siwana { get; set; }
        /// <summary>
        /// Mercado Nivmar
        /// </summary>
        [JsonProperty("Nivmar")]
        public Market Nivmar { get; set; }
    }

    /// <summary>
    /// Contenido de la Informacion de prediccion
    /// </summary>
    public class PredictionStationInfoContent {
        /// <summary>
        /// Zoom del mapa
        /// </summary>
        [JsonProperty("zoom")]
        public int Zoom { get; set; }

        /// <summary>
        /// Informacion de mercado pesquero
        /// </summary>
        [JsonProperty("market")]
        public MarketsInfo Market { get; set; }

    }
}
