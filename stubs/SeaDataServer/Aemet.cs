// Stands in for AEMET OpenData: the api_key check, the `datos` link and the /sh/{id} payloads (daily, hourly, stations).
using System.Collections.Specialized;

namespace SeaData
{
    public sealed class Aemet
    {
        static readonly string[] Compass = { "N", "NE", "E", "SE", "S", "SO", "O", "NO" };
        static readonly object Origen = new
        {
            productor = "Agencia Estatal de Meteorología - AEMET. Gobierno de España",
            web = "https://www.aemet.es",
            enlace = "https://www.aemet.es/es/eltiempo/prediccion/municipios",
            language = "es",
            copyright = "© AEMET. Autorizado el uso de la información y su reproducción citando a AEMET como autora de la misma.",
            notaLegal = "https://www.aemet.es/es/nota_legal",
        };

        readonly Data _data;
        readonly string _baseUrl;

        public Aemet(Data data, string baseUrl)
        {
            _data = data;
            _baseUrl = baseUrl;
        }

        // AEMET's own error body: {descripcion, estado}, with estado as the HTTP status.
        static ApiException Error(int estado, string descripcion) =>
            new ApiException(Reply.Json(new { descripcion, estado }, estado));

        static ApiException NoData() => Error(404, "No hay datos que satisfagan esos criterios");

        public Reply Answer(string[] p, NameValueCollection q)
        {
            if (p.Length == 2 && p[0] == "sh")
                return Reply.Json(Datos(p[1]));
            if (p.Length == 0 || p[0] != "api")
                throw NoData();
            // Any non-empty api_key is accepted here, whereas AEMET OpenData answers 401 to a key
            // it has not issued.
            if (string.IsNullOrEmpty(q["api_key"]))
                throw Error(401, "API key invalido");
            var route = string.Join("/", p.Skip(1));
            if (p.Length == 6 && route.StartsWith("prediccion/especifica/municipio/") && (p[4] == "diaria" || p[4] == "horaria"))
                return Link($"{p[4]}-{(Town(p[5]) ?? throw NoData()).Ine.PadLeft(5, '0')}");
            if (route == "valores/climatologicos/inventarioestaciones/todasestaciones")
                return Link("estaciones");
            throw NoData();
        }

        Reply Link(string id) => Reply.Json(new
        {
            descripcion = "exito", estado = 200, datos = $"{_baseUrl}/sh/{id}", metadatos = $"{_baseUrl}/sh/meta-{id.Split('-')[0]}",
        });

        // The municipality (5-digit INE code, a leading zero optional) as its first location with an air-temperature station.
        Location Town(string ine) => _data.Locations.FirstOrDefault(l =>
            l.Ine.PadLeft(5, '0') == ine.PadLeft(5, '0') && _data.StationFor(l, "AirTemp") != null);

        object Datos(string id)
        {
            var (kind, ine) = (id.Split('-')[0], id.Split('-').Skip(1).FirstOrDefault() ?? "");
            if (id.StartsWith("meta-"))
                return new { unidad_generadora = "Grupo Funcional de Predicción", descripcion = "Metadatos: " + id.Substring(5), formato = "application/json" };
            // Every station in this inventory reports altitud 0 and an empty indsinop, whereas
            // AEMET's inventory gives each station's real altitude and synoptic index.
            if (id == "estaciones")
                return _data.Stations.Where(s => s.Has("AirTemp")).Select(s => new
                {
                    latitud = s.Lat, provincia = _data.Locations.First(l => l.Stations.Contains(s.Id)).Province.ToUpperInvariant(), altitud = 0.0,
                    indicativo = s.Id, nombre = s.Name.Replace(':', ' ').ToUpperInvariant(), indsinop = "", longitud = s.Lon,
                });
            var town = Town(ine) ?? throw NoData();
            return kind switch
            {
                "diaria" => new[] { Diaria(new Weather(_data, town)) },
                "horaria" => new[] { Horaria(new Weather(_data, town)) },
                _ => throw NoData(),
            };
        }

        // The weather of a municipality, worked out from its first air-temperature station and its first wind station.
        sealed class Weather
        {
            readonly Data _data;
            readonly Station _air, _wind;
            public readonly Location Town;
            public readonly DateTime Today;

            /// <summary>
            /// Every value below is worked out from the stations' sine series in data.json at the
            /// instant asked for, not taken from an AEMET forecast. A town with no wind station
            /// gets wind 0 and direction "C".
            /// </summary>
            public Weather(Data data, Location town)
            {
                (_data, Town, _air, _wind) = (data, town, data.StationFor(town, "AirTemp"), data.StationFor(town, "WindSpeed"));
                Today = DateTime.UtcNow.AddHours(Offset(DateTime.UtcNow)).Date;
            }

            public string Name => Town.Town ?? Town.Name;
            public int Offset(DateTime utc) => Wire.Offset(Town.IsCanarias, utc);

            // The UTC instant of a local hour of a local day.
            public DateTime Utc(DateTime day, int hour) => DateTime.SpecifyKind(day.AddHours(hour), DateTimeKind.Utc).AddHours(-Offset(day.AddHours(hour)));

            public double Temp(DateTime t) => _air.Value("AirTemp", t);
            public double Cloud(DateTime t) => _air.Value("Cloud", t);
            public double Rain(DateTime t) => _air.Value("RainProb", t);
            public double Wind(DateTime t) => _wind == null ? 0 : _wind.Value("WindSpeed", t) * 3.6;
            public string Direction(DateTime t) => Wind(t) < 2 || !_wind.Has("WindDir") ? "C" : Compass[(int)Math.Round(_wind.Value("WindDir", t) / 45) % 8];
            public double Feel(DateTime t) => Temp(t) - Wind(t) / 15;
            public double Humidity(DateTime t) => Math.Clamp(55 + 0.3 * Cloud(t) + 0.2 * Rain(t) - (Temp(t) - 15), 20, 100);

            // The AEMET estadoCielo code: cloud cover picks 11..16; rain chance >= 30 % gives the "lluvia escasa"
            // codes 43..46, >= 60 % the "lluvia" codes 23..26.
            public string Sky(double cloud, double rain)
            {
                var i = cloud < 15 ? 0 : cloud < 30 ? 1 : cloud < 50 ? 2 : cloud < 70 ? 3 : cloud < 85 ? 4 : 5;
                return (rain >= 60 ? 23 + Math.Max(0, i - 2) : rain >= 30 ? 43 + Math.Max(0, i - 2) : 11 + i).ToString();
            }

            public string Describe(string code) => _data.Sky[code.TrimEnd('n')];

            // Sunrise and sunset in local hours, from the solar declination of the day.
            public (double Rise, double Set) Sun(DateTime day)
            {
                var declination = -23.44 * Math.Cos(2 * Math.PI * (day.DayOfYear + 10) / 365) * Math.PI / 180;
                var cosW = -Math.Tan(Town.Lat * Math.PI / 180) * Math.Tan(declination);
                var w = Math.Acos(Math.Clamp(cosW, -1, 1)) * 180 / Math.PI / 15;
                var noon = 12 - Town.Lon / 15 + Offset(day.AddHours(12));
                return (noon - w, noon + w);
            }
        }

        static string Clock(double hours) => TimeSpan.FromMinutes(Math.Round(hours * 60)).ToString(@"hh\:mm");

        static int Round5(double v) => (int)Math.Round(v / 5) * 5;

        static string I(double v) => Math.Round(v).ToString(Wire.Invariant);

        object Root(Weather w, object dias, object id, object version) => new
        {
            origen = Origen,
            elaborado = DateTime.UtcNow.AddHours(w.Offset(DateTime.UtcNow)).ToString("yyyy-MM-dd'T'HH:mm:ss", Wire.Invariant),
            nombre = w.Name, provincia = w.Town.Province, prediccion = new { dia = dias }, id, version,
        };

        // Seven local days; the first two split into 00-24, 00-12, 12-24 and four 6-hour periods, the next two
        // into 00-24, 00-12, 12-24, the last three whole.
        object Diaria(Weather w)
        {
            // cotaNieveProv is always an empty string here, while AEMET fills the snow level from
            // its forecast.
            var dias = Enumerable.Range(0, 7).Select(d =>
            {
                var day = w.Today.AddDays(d);
                var periods = d < 2 ? new[] { "00-24", "00-12", "12-24", "00-06", "06-12", "12-18", "18-24" } : d < 4 ? new[] { "00-24", "00-12", "12-24" } : new string[] { null };
                List<DateTime> Hours(string periodo) => periodo == null
                    ? Enumerable.Range(0, 24).Select(h => w.Utc(day, h)).ToList()
                    : Enumerable.Range(int.Parse(periodo[..2]), int.Parse(periodo[3..]) - int.Parse(periodo[..2])).Select(h => w.Utc(day, h)).ToList();
                object Daily(Func<DateTime, double> f) => new
                {
                    maxima = Math.Round(Hours(null).Max(f)), minima = Math.Round(Hours(null).Min(f)),
                    dato = new[] { 6, 12, 18, 24 }.Select(h => new { value = Math.Round(f(w.Utc(day, h))), hora = h }),
                };
                return new
                {
                    probPrecipitacion = periods.Select(p => new { value = Round5(Hours(p).Max(w.Rain)), periodo = p }),
                    cotaNieveProv = periods.Select(p => new { value = "", periodo = p }),
                    estadoCielo = periods.Select(p =>
                    {
                        var code = w.Sky(Hours(p).Average(w.Cloud), Hours(p).Max(w.Rain));
                        return new { value = code, periodo = p, descripcion = w.Describe(code) };
                    }),
                    viento = periods.Select(p => new { direccion = w.Direction(Hours(p)[Hours(p).Count / 2]), velocidad = Math.Round(Hours(p).Average(w.Wind)), periodo = p }),
                    rachaMax = periods.Select(p => new { value = Hours(p).Max(w.Wind) * 1.4 > 40 ? I(Hours(p).Max(w.Wind) * 1.4) : "", periodo = p }),
                    temperatura = Daily(w.Temp),
                    sensTermica = Daily(w.Feel),
                    humedadRelativa = Daily(w.Humidity),
                    uvMax = Math.Max(1, Math.Round((5.5 + 4.5 * Math.Cos(2 * Math.PI * (day.DayOfYear - 172) / 365)) * (1 - 0.006 * Hours(null).Average(w.Cloud)))),
                    fecha = day.ToString("yyyy-MM-dd'T'00:00:00", Wire.Invariant),
                };
            }).ToList();
            return Root(w, dias, double.Parse(w.Town.Ine), 1.0);
        }

        // Three local days of 24 hours; probabilities in 6-hour periods "0107", "0713", "1319", "1901".
        object Horaria(Weather w)
        {
            // nieve and probNieve are always "0" here, and probTormenta is only "0" or "10", while
            // AEMET fills these from its forecast.
            var dias = Enumerable.Range(0, 3).Select(d =>
            {
                var day = w.Today.AddDays(d);
                var (rise, set) = w.Sun(day);
                var hours = Enumerable.Range(0, 24).ToList();
                var blocks = new[] { 1, 7, 13, 19 };
                List<DateTime> Block(int start) => Enumerable.Range(start, 6).Select(h => w.Utc(day, h)).ToList();
                object Hourly(Func<DateTime, string> f) => hours.Select(h => new { value = f(w.Utc(day, h)), periodo = h.ToString("00") });
                object Blocks(Func<List<DateTime>, string> f) => blocks.Select(b => new { value = f(Block(b)), periodo = $"{b:00}{(b + 6) % 24:00}" });
                return new
                {
                    estadoCielo = hours.Select(h =>
                    {
                        var t = w.Utc(day, h);
                        var code = w.Sky(w.Cloud(t), w.Rain(t));
                        var night = h < rise || h >= set;
                        return new { value = code + (night && string.CompareOrdinal(code, "13") <= 0 ? "n" : ""), periodo = h, descripcion = w.Describe(code) };
                    }),
                    precipitacion = Hourly(t => w.Rain(t) >= 60 ? Wire.Num((w.Rain(t) - 55) / 15, 1) : "0"),
                    probPrecipitacion = Blocks(b => I(Round5(b.Max(w.Rain)))),
                    probTormenta = Blocks(b => b.Max(w.Rain) >= 70 ? "10" : "0"),
                    nieve = Hourly(t => "0"),
                    probNieve = Blocks(b => "0"),
                    temperatura = hours.Select(h => new { value = Math.Round(w.Temp(w.Utc(day, h))), periodo = h }),
                    sensTermica = Hourly(t => I(w.Feel(t))),
                    humedadRelativa = Hourly(t => I(w.Humidity(t))),
                    vientoAndRachaMax = hours.SelectMany(h =>
                    {
                        var t = w.Utc(day, h);
                        return new object[]
                        {
                            new { direccion = new[] { w.Direction(t) }, velocidad = new[] { I(w.Wind(t)) }, periodo = h.ToString("00") },
                            new { value = I(w.Wind(t) * 1.4), periodo = h.ToString("00") },
                        };
                    }),
                    fecha = day.ToString("yyyy-MM-dd'T'00:00:00", Wire.Invariant),
                    orto = Clock(rise),
                    ocaso = Clock(set),
                };
            }).ToList();
            return Root(w, dias, w.Town.Ine.PadLeft(5, '0'), "1.0");
        }
    }
}
