// Stands in for the data behind the SIMO, CMA and AEMET APIs: the model of data.json and the series maths.
using System.Globalization;
using Newtonsoft.Json;

namespace SeaData
{
    public sealed class Data
    {
        public Dictionary<string, string> Zones;
        public List<Subzone> Subzones;
        public Dictionary<string, List<string>> Params;
        public List<Unit> Units;
        public Dictionary<string, double[]> AlertThresholds;
        public Dictionary<string, Dictionary<string, string>> Texts;
        public Dictionary<string, string> Sky;
        public List<Station> Stations;
        public List<Location> Locations;

        public static Data Load()
        {
            using var stream = typeof(Data).Assembly.GetManifestResourceStream("SeaData.data.json");
            using var reader = new StreamReader(stream);
            return JsonConvert.DeserializeObject<Data>(reader.ReadToEnd());
        }

        public Station Station(string id) => Stations.FirstOrDefault(s => s.Id == id);

        public Location Location(string key) => Locations.FirstOrDefault(l => l.Key == key);

        // The first station of the location that measures the tag, or null.
        public Station StationFor(Location location, string tag) =>
            location.Stations.Select(Station).FirstOrDefault(s => s != null && s.Has(tag));

        public string Text(string name, string lang) => Texts[name][lang];

        // Alert level 1..4: one more than the number of the tag's thresholds the value is above.
        public int Alert(string tag, double value) => 1 + AlertThresholds[tag].Count(t => value > t);

        // Sea-level alert: the level as a share of the station's tidal range (sum of the term amplitudes).
        public int SeaLevelAlert(Station gauge, DateTime t) =>
            Alert("SeaLevel", gauge.Value("SeaLevel", t) / gauge.Range("SeaLevel"));
    }

    public sealed class Subzone
    {
        public string Id, Name, Zone;
    }

    // A unit and its linear conversion to its reference unit: reference = (value + offset) * multiplier / divisor.
    public sealed class Unit
    {
        public string Tag, Reference, Symbol;
        public double? Offset, Multiplier, Divisor;

        public double FromReference(double v) => v * (Divisor ?? 1) / (Multiplier ?? 1) - (Offset ?? 0);
    }

    public sealed class Point
    {
        public string Id;
        public double Lat, Lon;
    }

    public sealed class Location
    {
        public string Key, Name, Type, Region, Province, Town, Ine;
        public double Lat, Lon;
        public double WaveFactor = 1;
        public List<string> Stations;
        public Point Siwana, Nivmar;

        public bool IsCanarias => Region == "canarias";
    }

    public sealed class Datum
    {
        public double NivelMedio, CeroHidrografico, CotaCero;
    }

    public sealed class Station
    {
        public string Id, Name, Type, Subzone, Model, Since;
        public double Lat, Lon, Depth;
        public int Cadence;
        public Datum Datum;
        // tag -> [mean, amplitude1, period1 (h), phase1 (h), amplitude2, period2, phase2, ...]
        public Dictionary<string, double[]> Series;

        static readonly string[] Directions = { "MeanDir", "WindDir", "CurrentDir" };
        static readonly string[] Signed = { "SeaLevel", "AirTemp", "WaterTemp" };

        // mean + sum of amplitude * sin(2 pi (t - phase) / period), t in hours since 1970; directions wrap
        // to 0..360, percentages stay in 0..100, other magnitudes stay >= 0.
        public double Value(string tag, DateTime t)
        {
            var s = Series[tag];
            var hours = (t - DateTime.UnixEpoch).TotalHours;
            var v = s[0];
            for (var i = 1; i + 2 < s.Length; i += 3)
                v += s[i] * Math.Sin(2 * Math.PI * (hours - s[i + 2]) / s[i + 1]);
            if (Directions.Contains(tag))
                return (v % 360 + 360) % 360;
            if (tag == "Cloud" || tag == "RainProb")
                return Math.Clamp(v, 0, 100);
            return Signed.Contains(tag) ? v : Math.Max(0, v);
        }

        public double Range(string tag) => Series[tag].Where((_, i) => i % 3 == 1).Sum(Math.Abs);

        public bool Has(string tag) => Series.ContainsKey(tag);

        // The time of the latest reading: now rounded down to the station's cadence.
        public DateTime LastReading(DateTime now) =>
            new DateTime(now.Ticks - now.Ticks % TimeSpan.FromMinutes(Cadence).Ticks, DateTimeKind.Utc);

        // High and low waters of the UTC day from the sea-level series, sampled every 6 minutes.
        public List<(DateTime Time, double Level, bool High)> Tides(DateTime day)
        {
            var step = TimeSpan.FromMinutes(6);
            var result = new List<(DateTime, double, bool)>();
            for (var t = day; t < day.AddDays(1); t += step)
            {
                double before = Value("SeaLevel", t - step), v = Value("SeaLevel", t), after = Value("SeaLevel", t + step);
                if (v > before && v >= after) result.Add((t, v, true));
                if (v < before && v <= after) result.Add((t, v, false));
            }
            return result;
        }
    }

    public static class Wire
    {
        public static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        public static string Date(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", Invariant);

        public static long Ms(DateTime t) => (long)(t - DateTime.UnixEpoch).TotalMilliseconds;

        public static string Num(double v, int decimals) => Math.Round(v, decimals).ToString("0." + new string('#', Math.Max(1, decimals)), Invariant);

        public static DateTime Hour(DateTime t) => new DateTime(t.Year, t.Month, t.Day, t.Hour, 0, 0, DateTimeKind.Utc);

        // UTC offset in hours of Spain's mainland (and Baleares) or of Canarias: EU summer time runs from
        // the last Sunday of March to the last Sunday of October, 01:00 UTC.
        public static int Offset(bool canarias, DateTime utc)
        {
            DateTime LastSunday(int month)
            {
                var d = new DateTime(utc.Year, month + 1, 1, 1, 0, 0, DateTimeKind.Utc).AddDays(-1);
                return d.AddDays(-(int)d.DayOfWeek);
            }
            var summer = utc >= LastSunday(3) && utc < LastSunday(10);
            return (canarias ? 0 : 1) + (summer ? 1 : 0);
        }
    }
}
