/*
 * Defines two shapes for graphics replies. GraphicsResponse wraps GraphicData, whose properties
 * bind to JSON keys that are full display titles with spaces and accents. Each of those keys
 * resolves to a GraphicBase holding an active flag, two type strings and a URI. GraphicResponseNew
 * instead wraps a status and a GraphicContent, which splits real-time, prediction and option
 * sections under short keys.
 */
namespace obsaVel.Models
{
    public class GraphicsResponse
    {
        public GraphicData data { get; set; }
        public string gname { get; set; }
        public int nif { get; set; }
        public string pd { get; set; }
    }

    public class GraphicData
    {
        /// <summary>
        /// The attribute must match the JSON key's spelling, spaces and accented letters; a key
        /// that does not match leaves the property null and raises no error.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Altura significativa del Oleaje")]
        public GraphicBase AlturaSignificativaDelOleaje { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Velocidad del Viento")]
        public GraphicBase VelocidadDelViento { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Nivel del Mar")]
        public GraphicBase NivelDelMar { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Período Medio de Oleaje")]
        public GraphicBase PeriodoMedioDeOleaje { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Dirección del Viento")]
        public GraphicBase DireccionDelViento { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "Dir. media de prop. del oleaje")]
        public GraphicBase DirMediDePropDelOleaje { get; set; }
        /// <summary>
        /// Resiudo keeps this spelling only on the C# side; the attribute's key alone ties it to
        /// the JSON.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Residuo")]
        public GraphicBase Resiudo { get; set; }
    }

    public class GraphicBase
    {
        public bool actv { get; set; }
        public string infoType { get; set; }
        public string URI { get; set; }
        public string tipoGph { get; set; }
    }

    public class GraphicResponseNew {
        public int Status { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "content")]
        public GraphicContent Content { get; set; }
    }

    public class GraphicContent {
        [Newtonsoft.Json.JsonProperty(PropertyName = "rt")]
        public GraphicsRealTime RealTime { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "pred")]
        public GraphicsPredictions Predictions { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "options")]
        public GraphicsOptions Options { get; set; }
    }
}
