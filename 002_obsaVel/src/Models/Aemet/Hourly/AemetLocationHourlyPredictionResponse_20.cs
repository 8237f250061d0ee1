/*
 * Newtonsoft.Json binding classes for a per-location hourly forecast. They mirror the daily
 * model's root (Origen, Elaborado, Nombre, Provincia, Prediccion), but each Dia holds only
 * per-period lists plus Fecha, Orto and Ocaso strings. Most period entries keep both Value and
 * Periodo as strings. EstadoCielo and Temperatura take an int Periodo, and Temperatura a double
 * Value. These classes live in the Hourly namespace and share names with the daily ones, so
 * references must be qualified when both are imported.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace obsaVel.Models.Aemet.Hourly
{
    public class Origen
    {
        [JsonProperty("productor")]
        public string Productor { get; set; }

        [JsonProperty("web")]
        public string Web { get; set; }

        [JsonProperty("enlace")]
        public string Enlace { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("copyright")]
        public string Copyright { get; set; }

        [JsonProperty("notaLegal")]
        public string NotaLegal { get; set; }
    }

    /// <summary>
    /// Periodo is int here, unlike the string Periodo of the daily EstadoCielo, so the two cannot
    /// be mixed without conversion.
    /// </summary>
    public class EstadoCielo
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public int Periodo { get; set; }

        [JsonProperty("descripcion")]
        public string Descripcion { get; set; }
    }

    public class Precipitacion
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class ProbPrecipitacion
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class ProbTormenta
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class Nieve
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class ProbNieve
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    /// <summary>
    /// Temperatura is the only hourly period class with a numeric Value, so it can be compared
    /// without parsing. Every other class needs string parsing.
    /// </summary>
    public class Temperatura
    {
        [JsonProperty("value")]
        public double Value { get; set; }

        [JsonProperty("periodo")]
        public int Periodo { get; set; }
    }

    public class SensTermica
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class HumedadRelativa
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    /// <summary>
    /// Holds both list-valued Direccion and Velocidad and a single Value. Keys that are absent from
    /// a given entry leave their properties null, so readers must check which ones are set before
    /// using them.
    /// </summary>
    public class VientoAndRachaMax
    {
        [JsonProperty("direccion")]
        public IList<string> Direccion { get; set; }

        [JsonProperty("velocidad")]
        public IList<string> Velocidad { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Orto and Ocaso stay as raw strings and are never parsed into times by this model.
    /// </summary>
    public class Dia
    {
        [JsonProperty("estadoCielo")]
        public IList<EstadoCielo> EstadoCielo { get; set; }

        [JsonProperty("precipitacion")]
        public IList<Precipitacion> Precipitacion { get; set; }

        [JsonProperty("probPrecipitacion")]
        public IList<ProbPrecipitacion> ProbPrecipitacion { get; set; }

        [JsonProperty("probTormenta")]
        public IList<ProbTormenta> ProbTormenta { get; set; }

        [JsonProperty("nieve")]
        public IList<Nieve> Nieve { get; set; }

        [JsonProperty("probNieve")]
        public IList<ProbNieve> ProbNieve { get; set; }

        [JsonProperty("temperatura")]
        public IList<Temperatura> Temperatura { get; set; }

        [JsonProperty("sensTermica")]
        public IList<SensTermica> SensTermica { get; set; }

        [JsonProperty("humedadRelativa")]
        public IList<HumedadRelativa> HumedadRelativa { get; set; }

        /// <summary>
        /// One list mixes entries of both shapes described on VientoAndRachaMax, in the order they
        /// appear in the JSON.
        /// </summary>
        [JsonProperty("vientoAndRachaMax")]
        public IList<VientoAndRachaMax> VientoAndRachaMax { get; set; }

        [JsonProperty("fecha")]
        public string Fecha { get; set; }

        [JsonProperty("orto")]
        public string Orto { get; set; }

        [JsonProperty("ocaso")]
        public string Ocaso { get; set; }
    }

    public class Prediccion
    {
        [JsonProperty("dia")]
        public IList<Dia> Dia { get; set; }
    }

    /// <summary>
    /// Id and Version are strings here, whereas the daily root types them as double.
    /// </summary>
    public class AemetLocationHourlyPredictionResponse
    {
        [JsonProperty("origen")]
        public Origen Origen { get; set; }

        [JsonProperty("elaborado")]
        public string Elaborado { get; set; }

        [JsonProperty("nombre")]
        public string Nombre { get; set; }

        [JsonProperty("provincia")]
        public string Provincia { get; set; }

        [JsonProperty("prediccion")]
        public Prediccion Prediccion { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
    }
}
