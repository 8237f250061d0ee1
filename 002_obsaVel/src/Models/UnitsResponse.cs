/*
 * Status code plus content as rows of strings, read from the status and content keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace obsaVel.Models
{
    public class UnitsResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("content")]
        public List<List<string>> Content { get; set; }
    }
}
