/*
 * Binds three forecast slots, each a list of Prediction entries under the keys pred1 to pred3,
 * along with separate surf and sea-level date strings for every slot. The hyphenated JSON keys are
 * not valid C# identifiers, so the attributes carry them. Slots pair by name, so PredictionOne
 * goes with PredictionOneSurfDate and PredictionOneSeaLevelfDate.
 */
using System.Collections.Generic;
namespace obsaVel.Models
{
    public class Preds
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "pred1-surf-date")]
        public string PredictionOneSurfDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "pred2-surf-date")]
        public string PredictionTwoSurfDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "pred3-surf-date")]
        public string PredictionThreeSurfDate { get; set; }

        /// <summary>
        /// The "Levelf" spelling exists only on the C# side; the JSON key comes from the attribute.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "pred1-seaLevel-date")]
        public string PredictionOneSeaLevelfDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "pred2-seaLevel-date")]
        public string PredictionTwoSeaLevelfDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "pred3-seaLevel-date")]
        public string PredictionThreeSeaLevelfDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "pred1")]
        public List<Prediction> PredictionOne { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "pred2")]
        public List<Prediction> PredictionTwo { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "pred3")]
        public List<Prediction> PredictionThree { get; set; }
    }
}
