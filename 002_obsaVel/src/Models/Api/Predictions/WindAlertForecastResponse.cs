/*
 * Newtonsoft.Json binding classes for prediction-related API payloads. The root
 * WindAlertForecastResponse carries an int status and Content as rows of strings, so every cell
 * arrives as text and numeric use needs parsing. The other classes are flat records: Alert with
 * four int fields, and station readings. Salinity and Pressure keep Date as a string, while Ocean
 * and Wind take it as a double.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace obsaVel.Models.Api.Predictions
{
    public class Salinity
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("sa")]
        public string Sa { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }
    }

    public class Pressure
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("ps")]
        public string Ps { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }
    }

    public class Alert
    {
        [JsonProperty("surf")]
        public int Surf { get; set; }

        [JsonProperty("seaLevel")]
        public int SeaLevel { get; set; }

        [JsonProperty("wind")]
        public int Wind { get; set; }

        [JsonProperty("combined")]
        public int Combined { get; set; }
    }

    /// <summary>
    /// Snake-case keys such as "dc_md" map to PascalCase properties such as DcMd. Renaming a
    /// property is harmless, but changing a key breaks binding.
    /// </summary>
    public class Ocean
    {
        [JsonProperty("date")]
        public double Date { get; set; }

        [JsonProperty("dc_md")]
        public string DcMd { get; set; }

        [JsonProperty("vc_md")]
        public string VcMd { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }
    }

    public class Wind
    {
        [JsonProperty("date")]
        public double Date { get; set; }

        [JsonProperty("station")]
        public string Station { get; set; }

        [JsonProperty("dv_md")]
        public string DvMd { get; set; }

        [JsonProperty("vv_md")]
        public string VvMd { get; set; }
    }

    /// <summary>
    /// Content is a jagged list of lists. Rows may differ in length, and a row or cell may be null
    /// if the JSON holds null.
    /// </summary>
    public class WindAlertForecastResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("content")]
        public IList<IList<string>> Content { get; set; }
    }
}
