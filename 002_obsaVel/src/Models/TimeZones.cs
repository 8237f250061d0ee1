/*
 * Wraps a status and two integer offsets read from the keys canarias and peninsula; Status has no
 * attribute, so it binds by its property name.
 */
namespace obsaVel.Models
{
    public class TimeZonesResponse
    {
        public int Status { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "content")]
        public TimeZones Content { get; set; }
    }

    public class TimeZones {
        [Newtonsoft.Json.JsonProperty(PropertyName = "canarias")]
        public int CanaryIslands { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "peninsula")]
        public int Mainland { get; set; }
    }
}
