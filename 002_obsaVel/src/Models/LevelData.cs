/*
 * Deserializes a station datum reply into a status code and a list of StationZerosInfo records.
 * Each record gives a station Code with its reference levels kept as unparsed strings, so callers
 * must parse them before doing arithmetic.
 */
using System.Collections.Generic;

namespace obsaVel.Models
{
    public class StationDatumResponse
    {
        [Newtonsoft.Json.JsonProperty("status")]
        public int Status { get; set; }

        [Newtonsoft.Json.JsonProperty("content")]
        public IList<StationZerosInfo> Content { get; set; }
    }

    public class StationZerosInfo {

        [Newtonsoft.Json.JsonProperty("CeroHidrografico")]
        public string CeroHidrografico { get; set; }

        [Newtonsoft.Json.JsonProperty("Code")]
        public string Code { get; set; }

        [Newtonsoft.Json.JsonProperty("NivelMedio")]
        public string NivelMedio { get; set; }

        [Newtonsoft.Json.JsonProperty("CotaCero")]
        public string CotaCero { get; set; }
    }
}
