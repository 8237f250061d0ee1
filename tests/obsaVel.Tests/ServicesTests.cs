/*
 * Exercises the app's services directly, without the UI. It covers the settings cache round trip
 * through SessionManager, nearest-place ordering, zone overlay names, HttpConnector against a
 * local HttpListener, and CmaService against the SeaDataServer fake. The cache test points HOME at
 * a temporary folder so DroidCacheService writes there, then restores HOME afterwards. The CMA
 * test sets the static ApiCommon base URLs before building its services. Two helpers at the end
 * support these tests: NoCache, whose lookups always miss, and FreePort, which picks a loopback
 * port for the listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Droid;
using obsaVel.Extensions;
using obsaVel.Managers;
using obsaVel.Models;
using obsaVel.Models.CMA;
using obsaVel.Services;
using obsaVel.Services.Api;
using obsaVel.Services.Api.Exceptions;
using Splat;
using Xunit;

namespace obsaVel.Tests
{
    // Tests that register services in Splat or change HOME share this collection, so they never
    // run at the same time.
    [Collection("Splat")]
    public class ServicesTests
    {
        /// <summary>
        /// Builds a city whose key is also its name, so assertions can compare either one.
        /// </summary>
        static BaseLocation Place(string key, double lat, double lon) =>
            new BaseLocation { Key = key, Name = key, Latitude = lat, Longitude = lon, LocationType = LocationType.City };

        // SettingsService takes its cache from Splat; DroidCacheService writes to the Personal
        // folder, which .NET on Linux takes as $HOME/Documents (and as "" when that is missing).
        static SessionManager NewSession()
        {
            // Registered on every call, before SettingsService is built, so that both sessions in
            // the first test find a cache over the same Documents folder.
            Locator.CurrentMutable.RegisterConstant<ICacheService>(new DroidCacheService());
            return new SessionManager(new SettingsService(), null, new GeolocationFinderService());
        }

        [Fact]
        public void SettingsAndFavoritesSurviveANewSessionThroughTheCache()
        {
            var home = Directory.CreateTempSubdirectory().FullName;
            // Created before any session exists, so the Personal folder resolves inside the
            // temporary home and the Documents/Settings check can find the file.
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            var oldHome = Environment.GetEnvironmentVariable("HOME");
            // HOME is process-wide, which is why the class runs in the shared collection and why
            // the old value is restored in finally.
            Environment.SetEnvironmentVariable("HOME", home);
            try
            {
                var session = NewSession();
                Assert.Empty(session.GetFavoriteLocations());
                session.SetTutorialDone(true);
                session.SetSelectedLanguage(SupportedLanguages.English);
                session.SetSurfLevelHeightUnit("FOOT");
                session.SetSeaLevelReference(SeaLevelReference.CeroRedmar);
                session.SetFavorite(Place("a", 1, 1), true);
                session.SetFavorite(Place("b", 2, 2), true);
                // Marking b a second time must still leave a single entry, and unmarking a removes
                // it, so only b should survive the reload.
                session.SetFavorite(Place("b", 2, 2), true);
                session.SetFavorite(Place("a", 1, 1), false);

                // The file must exist before the second session is built, so everything asserted
                // next is read back from it.
                Assert.True(File.Exists(Path.Combine(home, "Documents", "Settings")));
                var reloaded = NewSession();
                Assert.Equal(new[] { "b" }, reloaded.GetFavoriteLocations().Select(x => x.Key));
                Assert.Equal(SupportedLanguages.English, reloaded.GetSelectedLanguage());
                Assert.Equal("FOOT", reloaded.GetSurfHeightUnit());
                Assert.Equal(SeaLevelReference.CeroRedmar, reloaded.GetSeaLevelReference());
                // TutorialDone is checked through a fresh SettingsService rather than through a
                // session.
                Assert.True(new SettingsService().LoadSettings().TutorialDone);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", oldHome);
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void NearPlacesAreNearestFirstAndNeedAUserPosition()
        {
            // From Madrid, Valencia is about 300 km away, Sevilla about 390 km and Barcelona about
            // 505 km, which gives the expected order.
            var madrid = Place("user", 40.4168, -3.7038);
            var places = new List<BaseLocation> { Place("barcelona", 41.3874, 2.1686), Place("valencia", 39.4699, -0.3763), Place("sevilla", 37.3891, -5.9845) };
            var session = new SessionManager(null, null, new GeolocationFinderService());

            Assert.Equal(new[] { "valencia", "sevilla", "barcelona" }, session.GetNearPlaces(madrid, places).Select(x => x.Key));
            // Item2 of each pair is the distance in kilometres, so the last pair, Barcelona, must
            // come out near 505.
            Assert.InRange(new GeolocationFinderService().GetNearPositions(madrid, places).Last().Item2, 500, 510);
            // A missing user position or a missing list yields an empty result rather than an
            // exception.
            Assert.Empty(session.GetNearPlaces(null, places));
            Assert.Empty(session.GetNearPlaces(madrid, null));
        }

        [Fact]
        public void ZoneImagesNameOneOverlayPerZoneWithAKnownLevel()
        {
            // Zone 1 has valid levels on every layer, and the named zone has an unparsable sea
            // level. Zone 2 has surf 7, no sea level and combined 0, so it appears in no overlay.
            var now = new List<Now>
            {
                new Now { Zone = "1", Surf = "2", SeaLevel = "1", Combined = "4" },
                new Now { Zone = "Cantábrico Este", Surf = "3", SeaLevel = "x", Combined = "1" },
                new Now { Zone = "2", Surf = "7", SeaLevel = null, Combined = "0" },
            };
            var service = new ZoneImageService();

            // Names are lower-cased, spaces become underscores and the accented letter becomes an
            // underscore, as "Cantábrico Este" shows.
            Assert.Equal(new[] { "zone_1_2.png", "zone_cant_brico_este_3.png" }, service.GetSurf(now));
            Assert.Equal(new[] { "zone_1_1.png" }, service.GetSeaLevel(now));
            // CreateZoneImages puts the White.png base first, ahead of the overlays returned by
            // GetCombined.
            Assert.Equal(new[] { "White.png", "zone_1_4.png", "zone_cant_brico_este_1.png" }, ZoneImages.CreateZoneImages(service.GetCombined(now)));
            // A null list gives no overlays instead of throwing.
            Assert.Empty(service.GetSurf(null));
        }

        [Fact]
        public async Task HttpConnectorReadsBodiesAndThrowsOnAFailedAnswer()
        {
            var port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves requests until the listener stops: /data answers 200 with a small station
            // JSON, and any other path answers 404 with plain text. The task is discarded, so the
            // exception GetContextAsync throws once the listener is disposed goes unobserved.
            _ = Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    var found = context.Request.Url.AbsolutePath == "/data";
                    context.Response.StatusCode = found ? 200 : 404;
                    var body = Encoding.UTF8.GetBytes(found ? "{\"status\":1,\"content\":[[\"2024-05-01 10:00:00\",1.5,null]]}" : "no such path");
                    await context.Response.OutputStream.WriteAsync(body);
                    context.Response.Close();
                }
            });
            var connector = new HttpConnector(new System.Net.Http.HttpClientHandler());
            var baseUrl = $"http://127.0.0.1:{port}";

            // Asking for string returns the raw body without parsing it.
            Assert.StartsWith("{\"status\":1", await connector.Get<string>(baseUrl + "/data", CancellationToken.None));
            var data = await connector.Get<StationDataResponse>(baseUrl + "/data", CancellationToken.None);
            // The content rows hold mixed values, so the number is converted and the JSON null
            // stays null.
            Assert.Equal(1.5, Convert.ToDouble(data.Content[0][1]));
            Assert.Null(data.Content[0][2]);

            // The failing Uri keeps its query string, the reason phrase is the listener's default
            // for 404, and the message carries the status code.
            var error = await Assert.ThrowsAsync<HttpConnectorException>(() => connector.Get<StationDataResponse>(baseUrl + "/missing?x=1", CancellationToken.None));
            Assert.Equal(new Uri(baseUrl + "/missing?x=1"), error.Uri);
            Assert.Equal("Not Found", error.ReasonPhrase);
            Assert.Contains("404", error.Message);
        }

        [Fact]
        public async Task CmaCurrentValuesMergeTheStationsHourByHourNewestFirst()
        {
            // The fake serves both the CMA and SIMO endpoints locally. Its base URLs go into
            // static fields, so they are set before any service makes a request.
            using var server = SeaData.SeaDataServer.Start();
            var connector = new HttpConnector(new System.Net.Http.HttpClientHandler());
            ApiCommon.CMABaseUrl = server.CmaBaseUrl;
            ApiCommon.SimoBaseUrl = server.SimoBaseUrl;
            // NoCache makes SimoService go to the server for every answer.
            var cma = new CmaService(new CmaApi(connector), new SimoService(new SimoApi(connector, new NoCache())));

            // Bilbao: waves and water temperature from the buoy, sea level from the tide gauge; no wind station.
            var values = await cma.GetCurrentValues("2136", "2136", "3110", null, CancellationToken.None);

            // Hour by hour over about a day gives 24 or 25 entries.
            Assert.InRange(values.Count, 24, 25);
            // Comparing the list with its own descending sort checks that it is already newest
            // first.
            Assert.Equal(values.OrderByDescending(x => x.Date).Select(x => x.Date), values.Select(x => x.Date));
            Assert.All(values, x =>
            {
                Assert.InRange(x.Date, DateTime.UtcNow.AddHours(-25), DateTime.UtcNow);
                // Every measured field must parse as a double, so each hour carries values from
                // the buoy and the tide gauge alike.
                Assert.All(new[] { x.SurfHeight, x.SurfDirection, x.WaterTemp, x.SeaLevel }, v => Assert.NotNull(v.DoubleTryParse()));
                // The wind station argument was null, so wind speed stays empty.
                Assert.Null(x.WindSpeed);
                // ZerosInfo takes the tide gauge code, the third argument.
                Assert.Equal("3110", x.ZerosInfo.Code);
            });
        }

        /// <summary>
        /// Saves nothing, and Load returns default, so every lookup misses.
        /// </summary>
        class NoCache : ICacheService
        {
            public void Save<T>(T data, string name) { }
            public T Load<T>(string name, TimeSpan cacheTime = default) => default;
        }

        /// <summary>
        /// Binds to port 0 so the OS picks a free loopback port, reads that port back, then
        /// releases it for HttpListener to take.
        /// </summary>
        static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
