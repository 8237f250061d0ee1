/*
 * Each graph type is a distinct empty subclass of one url-plus-version record, so GraphicsRealTime
 * and GraphicsPredictions can hold one typed property per graph.
 */
using System;
using Newtonsoft.Json;

namespace obsaVel.Models
{
    public class GraphicsDataBase
    {
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "ver")]
        public string Version { get; set; }
    }

    /// <summary>
    /// Shares its name with the prediction AirTemp model; code inside
    /// obsaVel.Models.Api.Predictions resolves to that other type.
    /// </summary>
    public class AirTemp : GraphicsDataBase { }

    public class HsDir : GraphicsDataBase { }

    public class AirPresure : GraphicsDataBase { }

    public class TpTm02 : GraphicsDataBase { }

    public class Level : GraphicsDataBase { }

    public class VvDir : GraphicsDataBase { }

    public class WaterTemp : GraphicsDataBase { }
}
