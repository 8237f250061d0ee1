/*
 * Extends Prediction with a Combined string and inherits its surf, seaLevel and zone fields.
 */
namespace obsaVel.Models
{
    public class Now : Prediction
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "combined")]
        public string Combined { get; set; }
    }
}
