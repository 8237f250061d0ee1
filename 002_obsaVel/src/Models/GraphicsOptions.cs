/*
 * Two string settings read from the JSON keys prev and EN.
 */
using Newtonsoft.Json;

namespace obsaVel.Models
{
    public class GraphicsOptions
    {
        [JsonProperty(PropertyName = "prev")]
        public string Previsualization { get; set; }

        [JsonProperty(PropertyName = "EN")]
        public string English { get; set; }
    }
}
