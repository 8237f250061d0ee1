/*
 * Holds one zone's forecast entry as three JSON strings; Now derives from it, so changes here also
 * change how current readings deserialize.
 */
namespace obsaVel.Models
{
    public class Prediction
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "surf")]
        public string Surf { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "seaLevel")]
        public string SeaLevel { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "zone")]
        public string Zone { get; set; }
    }
}
