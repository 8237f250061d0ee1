/*
 * Newtonsoft.Json binding classes for a per-location daily forecast, each property tied to its
 * JSON key by JsonProperty, for example "notaLegal" to NotaLegal. The root carries Origen metadata
 * and a Prediccion whose Dia list items each hold a Fecha string. Each Dia groups per-period
 * lists, whose items pair a value with a Periodo string, and three objects with Maxima, Minima and
 * a Dato list. Several classes share names with those in the Hourly namespace, so code that uses
 * both must qualify them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace obsaVel.Models.Aemet.Diary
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
    /// Value is double here while CotaNieveProv, EstadoCielo and RachaMax use string, so any type
    /// change alters what JSON Newtonsoft can bind.
    /// </summary>
    public class ProbPrecipitacion
    {
        [JsonProperty("value")]
        public double Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class CotaNieveProv
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class EstadoCielo
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }

        [JsonProperty("descripcion")]
        public string Descripcion { get; set; }
    }

    /// <summary>
    /// Pairs a direction string with a numeric Velocidad for each Periodo.
    /// </summary>
    public class Viento
    {
        [JsonProperty("direccion")]
        public string Direccion { get; set; }

        [JsonProperty("velocidad")]
        public double Velocidad { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    public class RachaMax
    {
        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("periodo")]
        public string Periodo { get; set; }
    }

    /// <summary>
    /// Temperatura, SensTermica and HumedadRelativa have the same shape and share the Dato class
    /// for their point values.
    /// </summary>
    public class Temperatura
    {
        [JsonProperty("maxima")]
        public double Maxima { get; set; }

        [JsonProperty("minima")]
        public double Minima { get; set; }

        [JsonProperty("dato")]
        public IList<Dato> Dato { get; set; }
    }

    public class SensTermica
    {
        [JsonProperty("maxima")]
        public double Maxima { get; set; }

        [JsonProperty("minima")]
        public double Minima { get; set; }

        [JsonProperty("dato")]
        public IList<Dato> Dato { get; set; }
    }

    /// <summary>
    /// Hora is a double, not a time type, so callers compare it numerically.
    /// </summary>
    public class Dato
    {
        [JsonProperty("value")]
        public double Value { get; set; }

        [JsonProperty("hora")]
        public double Hora { get; set; }
    }

    public class HumedadRelativa
    {
        [JsonProperty("maxima")]
        public double Maxima { get; set; }

        [JsonProperty("minima")]
        public double Minima { get; set; }

        [JsonProperty("dato")]
        public IList<Dato> Dato { get; set; }
    }

    /// <summary>
    /// A JSON key that is absent leaves its property at the default: null for lists and objects, 0
    /// for UvMax. So a zero UvMax cannot be told apart from a missing one.
    /// </summary>
    public class Dia
    {
        [JsonProperty("probPrecipitacion")]
        public IList<ProbPrecipitacion> ProbPrecipitacion { get; set; }

        [JsonProperty("cotaNieveProv")]
        public IList<CotaNieveProv> CotaNieveProv { get; set; }

        [JsonProperty("estadoCielo")]
        public IList<EstadoCielo> EstadoCielo { get; set; }

        [JsonProperty("viento")]
        public IList<Viento> Viento { get; set; }

        [JsonProperty("rachaMax")]
        public IList<RachaMax> RachaMax { get; set; }

        [JsonProperty("temperatura")]
        public Temperatura Temperatura { get; set; }

        [JsonProperty("sensTermica")]
        public SensTermica SensTermica { get; set; }

        [JsonProperty("humedadRelativa")]
        public HumedadRelativa HumedadRelativa { get; set; }

        [JsonProperty("uvMax")]
        public double UvMax { get; set; }

        [JsonProperty("fecha")]
        public string Fecha { get; set; }
    }

    public class Prediccion
    {
        [JsonProperty("dia")]
        public IList<Dia> Dia { get; set; }
    }

    /// <summary>
    /// Id and Version are doubles here but strings in the hourly model.
    /// </summary>
    public class AemetLocationDiaryPredictionResponse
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
        public double Id { get; set; }

        [JsonProperty("version")]
        public double Version { get; set; }
    }
}
