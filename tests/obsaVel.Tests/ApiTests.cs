using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Droid;
using obsaVel.Models;
using obsaVel.Services;
using obsaVel.Services.Api;
using obsaVel.Services.Api.Exceptions;
using Splat;
using Xunit;

namespace obsaVel.Tests
{
    // The app's own SimoApi, CmaApi and AemetApi over its HttpConnector, against SeaDataServer in-process;
    // what each answer must hold is read from the server's data file and the request.
    [Collection("Splat")]
    public class ApiTests : IDisposable
    {
        static readonly CancellationToken None = CancellationToken.None;
        readonly SeaData.SeaDataServer server = SeaData.SeaDataServer.Start(0);
        readonly SeaData.Data data = SeaData.Data.Load();
        /// <summary>
        /// A fresh temporary HOME for each test; the old value is kept so Dispose can put it back.
        /// </summary>
        readonly string home = Directory.CreateTempSubdirectory().FullName, oldHome = Environment.GetEnvironmentVariable("HOME");
        readonly HttpConnector connector;

        public ApiTests()
        {
            Environment.SetEnvironmentVariable("HOME", home);
            // HOME must be set first, since the Personal folder is read from it here. DoNotVerify
            // returns the path before the folder exists, and the folder is then created so the
            // units cache can be written into it.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            (ApiCommon.SimoBaseUrl, ApiCommon.CMABaseUrl, ApiCommon.AemetBaseUrl) = (server.SimoBaseUrl, server.CmaBaseUrl, server.AemetBaseUrl);
            // As AppBootstrapper does: the connector takes ModernHttpClient's handler from Splat.
            Locator.CurrentMutable.RegisterLazySingleton(() => new ModernHttpClient.NativeMessageHandler(), typeof(HttpClientHandler));
            // The base URLs and the handler must be in place before the connector is built.
            connector = new HttpConnector();
        }

        public void Dispose()
        {
            server.Dispose();
            Environment.SetEnvironmentVariable("HOME", oldHome);
            // The recursive delete also removes the cache files the APIs wrote under Personal.
            Directory.Delete(home, true);
        }

        // The range a series of data.json keeps to: its mean plus or minus the sum of its amplitudes.
        static (double, double) Range(SeaData.Station station, string tag, double slack = 0)
        {
            // The first value of a series is its mean. For example, a mean of 2.0 with amplitudes
            // summing to 1.5 and no slack gives (0.5, 3.5).
            var mean = station.Series[tag][0];
            return (mean - station.Range(tag) - slack, mean + station.Range(tag) + slack);
        }

        [Fact]
        public async Task SimoAnswersFollowTheLocationTheLanguageAndTheUnits()
        {
            var simo = new SimoApi(connector, new DroidCacheService());

            Assert.Equal(data.Locations.Where(l => l.Type == "city").Select(l => l.Key), (await simo.GetLocations(None)).Cities.Select(c => c.Key));
            foreach (var key in new[] { "101", "102" })
            {
                var points = (await simo.GetLocationPoints(key, None)).Content;
                Assert.Equal((data.Location(key).Siwana.Id, data.Location(key).Nivmar.Id), (points.Siwana, points.Nivmar));
            }
            foreach (var lang in new[] { "es", "en" })
            {
                var message = (await simo.Alerts(None, lang)).Message;
                // The "some alerts" text is a format string, so only its part before the first '{'
                // is fixed and compared.
                Assert.True(message == data.Text("alertsNone", lang) || message.StartsWith(data.Text("alertsSome", lang).Split('{')[0]), message);
            }

            // Units come from the API, then stay in the cache file in the Personal folder.
            var units = data.Params.SelectMany(p => p.Value.Select(unit => unit + " " + p.Key));
            // Each row is joined with spaces and compared in the data file's order of parameters
            // and units.
            Assert.Equal(units, (await simo.GetUnits(None)).Select(row => string.Join(" ", row)));
            Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "UnitsResponse")));

            var error = await Assert.ThrowsAsync<HttpConnectorException>(() => simo.GetLocationPoints("999", None));
            Assert.Equal(("127.0.0.1", "Not Found"), (error.Uri.Host, error.ReasonPhrase));
        }

        [Fact]
        public async Task CmaRowsAreTheAskedHoursOfTheAskedStation()
        {
            var cma = new CmaApi(connector);
            var now = DateTime.UtcNow;
            // This is the start of the previous full hour in UTC. At 14:37 it is 13:00, and at
            // 00:xx it rolls back to 23:00 of the day before. The six hours run from five hours
            // earlier up to it, both ends included.
            var to = now.Date.AddHours(now.Hour - 1);
            // The invariant culture keeps the wire format the same whatever the machine's culture
            // is.
            string Wire(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            var hours = Enumerable.Range(0, 6).Select(h => Wire(to.AddHours(h - 5)));

            // The buoy measures waves and no sea level, the tide gauge the other way round.
            var buoy = (await cma.GetStationData("Hm0,SeaLevel", "2136", Wire(to.AddHours(-5)), Wire(to), None)).Content;
            Assert.Equal(hours, buoy.Select(row => (string)row[0]));
            var (low, high) = Range(data.Station("2136"), "Hm0");
            // Columns follow the asked fields: row[1] is Hm0 and row[2] is SeaLevel.
            Assert.All(buoy, row => { Assert.InRange(Convert.ToDouble(row[1]), low, high); Assert.Null(row[2]); });

            var gauge = (await cma.GetStationData("Hm0,SeaLevel", "3110", Wire(to.AddHours(-5)), Wire(to), None)).Content;
            (low, high) = Range(data.Station("3110"), "SeaLevel");
            // The gauge's levels are shifted by the datum's NivelMedio divided by 1000, relative
            // to the series in data.json.
            var zero = data.Station("3110").Datum.NivelMedio / 1000;
            Assert.All(gauge, row => { Assert.Null(row[1]); Assert.InRange(Convert.ToDouble(row[2]), zero + low, zero + high); });

            var error = await Assert.ThrowsAsync<HttpConnectorException>(() => cma.GetStationData("Hm0", "0000", Wire(to), Wire(to), None));
            Assert.Equal(("127.0.0.1", "Not Found"), (error.Uri.Host, error.ReasonPhrase));
        }

        [Fact]
        public async Task AemetDailyForecastIsTheAskedTownsThroughItsDatosLink()
        {
            var aemet = new AemetService(new AemetApi(connector));

            // Bilbao, Vigo and Barcelona, whose 4-digit INE code the service pads.
            foreach (var town in new[] { "101", "102", "105" }.Select(data.Location))
            {
                var forecast = await aemet.GetAemetLocationDiaryPrediction(town.Ine, None);
                // The id is compared as a number, so the padded code and the code in data.json
                // match.
                Assert.Equal((town.Name, town.Province, double.Parse(town.Ine)), (forecast.Nombre, forecast.Provincia, forecast.Id));
                // The half-degree slack allows for the forecast's rounding.
                var (low, high) = Range(data.StationFor(town, "AirTemp"), "AirTemp", 0.5);
                Assert.Equal(7, forecast.Prediccion.Dia.Count);
                Assert.All(forecast.Prediccion.Dia, day => Assert.InRange(day.Temperatura.Maxima, low, high));
            }

            var error = await Assert.ThrowsAsync<AemetException>(() => aemet.GetAemetLocationDiaryPrediction("99999", None));
            Assert.Contains("404 Not Found", error.Message);
        }
    }
}
