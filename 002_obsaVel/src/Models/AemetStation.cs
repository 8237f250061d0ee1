/*
 * Maps one station record from JSON onto typed properties through Newtonsoft.Json attributes;
 * latitude, longitude and altitude deserialize as doubles, while the identifiers, name and
 * province stay strings.
 */
namespace obsaVel.Models
{
    public class AemetStation
    {
        /// <summary>
        /// These three coordinates are non-nullable doubles, so a JSON value that cannot convert to
        /// a number makes deserialization throw.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "latitud")]
        public double Latitud { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "provincia")]
        public string Provincia { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "altitud")]
        public double Altitud { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "indicativo")]
        public string Indicativo { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "nombre")]
        public string Nombre { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "indsinop")]
        public string Indsinop { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "longitud")]
        public double Longitud { get; set; }
    }
}
