/*
 * Deserializes an alert payload: Preds groups the forecast lists with their dates, Now lists
 * current per-zone readings, and Version, Time, Date and Message stay raw strings, which
 * RealTimeViewModel joins into a display label.
 */
using System.Collections.Generic;

namespace obsaVel.Models
{
    public class Alerts
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "preds")]
        public Preds Preds { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "version")]
        public string Version { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "time")]
        public string Time { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "date")]
        public string Date { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "now")]
        public List<Now> Now { get; set; }
    }
}
