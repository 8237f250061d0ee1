/*
 * Maps a JSON array of location records to IneLocation objects and back. Each record carries a
 * code, a current name, a longitude and a latitude. Both directions use the one Converter.Settings
 * object. It turns off special handling of $-prefixed metadata properties, keeps date-like strings
 * from being parsed into dates when read as tokens, and reads zone-less date strings as UTC.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Globalization;

namespace obsaVel.ViewModels
{
    public class IneLocation
    {
        [JsonProperty("codIne")]
        public string CodIne { get; set; }

        [JsonProperty("nombreActual")]
        public string NombreActual { get; set; }

        [JsonProperty("longitud")]
        public double Longitud { get; set; }

        [JsonProperty("latitud")]
        public double Latitud { get; set; }

        public static IneLocation[] FromJson(string json) => JsonConvert.DeserializeObject<IneLocation[]>(json, Converter.Settings);
    }

    public static class Serialize
    {
        public static string ToJson(this IneLocation[] self) => JsonConvert.SerializeObject(self, Converter.Settings);
    }

    internal static class Converter
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter { DateTimeStyles = DateTimeStyles.AssumeUniversal }
            }
        };
    }
}
