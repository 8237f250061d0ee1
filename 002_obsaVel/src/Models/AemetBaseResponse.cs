/*
 * Holds a reply deserialized with Newtonsoft.Json, whose four properties map to lowercase JSON
 * keys; Datos and Metadatos are kept as plain strings and are not parsed into objects.
 */
namespace obsaVel.Models
{
    public class AemetBaseResponse
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "descripcion")]
        public string Descripcion { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "estado")]
        public int Estado { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "datos")]
        public string Datos { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "metadatos")]
        public string Metadatos { get; set; }
    }
}
