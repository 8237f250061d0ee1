/*
 * Builds the chart view models for a location. GetGraphics fetches the chart URL templates and the
 * station readings, stores both in instance fields, and then builds either the real-time list or
 * the prediction list from them. Each chart URL is made from its template, an optional English
 * option, a preview option and unit query fragments taken from the session manager's settings. The
 * builder methods read those fields, so they only work after GetGraphics has set them, and each
 * call overwrites the state left by the previous call on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Contracts.Managers;
using obsaVel.Contracts.Services;
using obsaVel.Extensions;
using obsaVel.Models;
using obsaVel.Locales;
using obsaVel.Models.Api.Predictions;
using obsaVel.ViewModels;
using Splat;

namespace obsaVel.Managers
{
    public class GraphicsManager : IGraphicsManager
    {
        private readonly ISimoService _api;
        private readonly ISessionManager _sessionManager;
        private const string None = "None";
        private ResourceManager ResourceManager { get; }
        private GraphicsStations _stations { get; set; }
        private GraphicResponseNew _graphicResponse { get; set; }

        public GraphicsManager(ISimoService api = null, ISessionManager sessionManager = null)
        {
            _api = api ?? Locator.Current.GetService<ISimoService>();
            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
            ResourceManager = GraphicsLocal.ResourceManager;
        }

        private bool CurrentLanguageIsEnglish()
        {
            return _sessionManager.GetSelectedLanguage() == SupportedLanguages.English;
        }

        public async Task<IEnumerable<GraphicViewModel>> GetGraphics(BaseLocation location, CancellationToken cancellationToken, bool isPrediction = false)
        {
            // The two service calls run one after the other, and both results are stored before
            // either builder runs, because the builders read them from the fields rather than from
            // parameters.
            _graphicResponse = await _api.GetLocationChart(location.Key, cancellationToken);
            // The language is sent as the two-letter ISO code of the culture for the selected
            // language.
            var stations = await _api.GetSeaStatusExtendedPredictions(location.LocationType, location.Key,
                _sessionManager?.GetSelectedLanguage().ToCultureInfo().TwoLetterISOLanguageName, cancellationToken);

            _stations = new GraphicsStations(stations);

            if (isPrediction)
                return PredictionsGraphics();

            return RealTimeGraphics();
        }

        private IEnumerable<GraphicViewModel> RealTimeGraphics()
        {
            var graphics = new List<GraphicViewModel>();

            // The wave chart needs only a wave station. The other real-time charts also need their
            // template to be present.
            if (!string.IsNullOrEmpty(_stations.waveStation))
            {
                graphics.Add(CreateRealTimeGraphic(_graphicResponse.Content.RealTime.HsDir.Url, GetUnitParams(GraphicType.AlturaDireccionOleaje),
                    GraphicsLocal.HsDir, _stations.waveStation, "waveStation"));
            }

            // The period chart uses the same wave station as the height and direction chart.
            if (!string.IsNullOrEmpty(_stations.waveStation) && _graphicResponse.Content.RealTime.TpTm02 != null)
            {
                graphics.Add(CreateRealTimeGraphic(_graphicResponse.Content.RealTime.TpTm02.Url, GetUnitParams(GraphicType.PeriodoMedioYPeriodoPicoOleaje),
                    GraphicsLocal.TpTm02, _stations.waveStation, "waveStation"));
            }

            if (!string.IsNullOrEmpty(_stations.mareograph) && _graphicResponse.Content.RealTime.Level != null)
            {
                graphics.Add(CreateRealTimeGraphic(_graphicResponse.Content.RealTime.Level.Url, GetUnitParams(GraphicType.NivelDelMar),
                    GraphicsLocal.Level, _stations.mareograph, "mareograph"));
            }

            if (!string.IsNullOrEmpty(_stations.windStation) && _graphicResponse.Content.RealTime.VvDir != null)
            {
                graphics.Add(CreateRealTimeGraphic(_graphicResponse.Content.RealTime.VvDir.Url, GetUnitParams(GraphicType.VelocidadYDireccionViento),
                    GraphicsLocal.VvDir, _stations.windStation, "windStation"));
            }

            if (!string.IsNullOrEmpty(_stations.airPressureStation) && _graphicResponse.Content.RealTime.AirPresure != null)
            {
                graphics.Add(CreateRealTimeGraphic(_graphicResponse.Content.RealTime.AirPresure.Url, GetUnitParams(GraphicType.PresionAtmosferica),
                    GraphicsLocal.AirPresure, _stations.airPressureStation, "airPressureStation"));
            }

            if (!string.IsNullOrEmpty(_stations.airTempStation) && _graphicResponse.Content.RealTime.AirTemp != null)
            {
                graphics.Add(CreateRealTimeGraphic(_graphicResponse.Content.RealTime.AirTemp.Url, GetUnitParams(GraphicType.TemperaturaAire),
                    GraphicsLocal.AirTemp, _stations.airTempStation, "airTempStation"));
            }

            if (!string.IsNullOrEmpty(_stations.waterTempStation) && _graphicResponse.Content.RealTime.WaterTemp != null)
            {
                graphics.Add(CreateRealTimeGraphic(_graphicResponse.Content.RealTime.WaterTemp.Url, GetUnitParams(GraphicType.TemperaturaAgua),
                    GraphicsLocal.WaterTemp, _stations.waterTempStation, "waterTempStation"));
            }

            return graphics;
        }

        /// <summary>
        /// The prediction list always holds these four charts in this order. No station or template
        /// is checked, and no placeholder is replaced.
        /// </summary>
        private IEnumerable<GraphicViewModel> PredictionsGraphics()
        {
            return new List<GraphicViewModel>()
            {
                CreatePredictionGraphic(_graphicResponse.Content.Predictions.HsDir.Url, GetUnitParams(GraphicType.AlturaDireccionOleaje),
                    GraphicsLocal.HsDir, _stations.waveStation),
                CreatePredictionGraphic(_graphicResponse.Content.Predictions.TpTm02.Url, GetUnitParams(GraphicType.PeriodoMedioYPeriodoPicoOleaje),
                    GraphicsLocal.TpTm02, _stations.waveStation),
                CreatePredictionGraphic(_graphicResponse.Content.Predictions.Level.Url, GetUnitParams(GraphicType.NivelDelMar),
                    GraphicsLocal.Level, _stations.mareograph),
                CreatePredictionGraphic(_graphicResponse.Content.Predictions.VvDir.Url, GetUnitParams(GraphicType.VelocidadYDireccionViento),
                    GraphicsLocal.VvDir, _stations.windStation)
            };
        }

        /// <summary>
        /// The "{stationName}" placeholder in the template is replaced by the station value. For
        /// example, with template "t/{windStation}", station "X1" and English selected, the preview
        /// URL is "t/X1" + English option + Previsualization option + unit fragment. The detail URL
        /// is the same without the Previsualization option.
        /// </summary>
        private GraphicViewModel CreateRealTimeGraphic(string url, string unitParams, string title, string station, string stationName)
        {
            var param = "{" + stationName + "}";

            var urlFinal = url.Replace(param, station);

            if (CurrentLanguageIsEnglish())
            {
                urlFinal += _graphicResponse.Content.Options.English;
            }

            string urlParams = urlFinal + _graphicResponse.Content.Options.Previsualization + unitParams;
            string urlParamsDetail = urlFinal + unitParams;

            return new GraphicViewModel(title, urlParams, urlParamsDetail);
        }

        /// <summary>
        /// Each fragment starts with "&amp;" because it is appended after the rest of the URL. The
        /// period, pressure and default cases add no unit parameter. For NivelDelMar the result has
        /// the form "&amp;unit0=&lt;unit&gt;&amp;datum=nMed" when NivelMedio is selected.
        /// </summary>
        private string GetUnitParams(GraphicType graphicType)
        {
            switch (graphicType)
            {
                case GraphicType.AlturaDireccionOleaje:
                    return $"&unit0={_sessionManager.GetSurfHeightUnit()}";
                case GraphicType.NivelDelMar:
                    return $"&unit0={_sessionManager.GetSeaLevelHeightUnit()}&datum={GetSeaLevelReferenceParam()}";
                case GraphicType.PeriodoMedioYPeriodoPicoOleaje:
                    return "";
                case GraphicType.PresionAtmosferica:
                    return "";
                case GraphicType.TemperaturaAgua:
                    return $"&unit0={_sessionManager.GetSeaTemperatureUnit()}";
                case GraphicType.TemperaturaAire:
                    return $"&unit0={_sessionManager.GetWindTemperatureUnit()}";
                case GraphicType.VelocidadYDireccionViento:
                    return $"&unit0={_sessionManager.GetWindVelocityUnit()}";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Maps the session's sea level reference to the datum code. Any value that is not listed
        /// falls back to the same code as NivelMedio.
        /// </summary>
        private string GetSeaLevelReferenceParam()
        {
            switch (_sessionManager.GetSeaLevelReference())
            {
                case SeaLevelReference.CeroHidrografico:
                    return "cHid";
                case SeaLevelReference.CeroRedmar:
                    return "cRef";
                case SeaLevelReference.NivelMedio:
                    return "nMed";
                default:
                    return "nMed";
            }
        }

        /// <summary>
        /// The order differs from real-time charts because the unit fragment is appended before the
        /// Previsualization option: preview = url + English option + units + Previsualization, and
        /// detail = url + English option + units.
        /// </summary>
        private GraphicViewModel CreatePredictionGraphic(string url, string urlParams, string title, string station)
        {
            string urlFinal = url;

            if (CurrentLanguageIsEnglish())
            {
                urlFinal += _graphicResponse.Content.Options.English;
            }

            urlFinal += urlParams;

            return new GraphicViewModel(title, urlFinal + _graphicResponse.Content.Options.Previsualization, urlFinal);
        }

        /// <summary>
        /// Resolves one station identifier for each chart family from the sea status response. An
        /// empty string means there is no usable station, so RealTimeGraphics skips the chart.
        /// </summary>
        private class GraphicsStations
        {
            public string airTempStation { get; }
            public string waveStation { get; }
            public string airPressureStation { get; }
            public string mareograph { get; }
            public string windStation { get; }

            public string waterTempStation { get; }

            public GraphicsStations(SeaStatusExtendedResponse stations)
            {
                // Only the first entry of each station list is read; an empty list throws when
                // indexing. A null entry passes null readings, and CheckProperty skips it.
                airTempStation = stations.AirTemp != null ? CheckProperty(stations.AirTemp[0], new string[] { stations.AirTemp[0]?.Temperature }) : "";

                // The wave station is read directly from the first Swell entry, and its readings
                // are never checked for "None".
                waveStation = stations.Swell != null
                    ? stations.Swell[0] != null ? stations.Swell[0].Station : ""
                    : "";

                airPressureStation = stations.Pressure != null
                    ? CheckProperty(stations.Pressure[0], new string[] { stations.Pressure[0]?.Ps })
                    : "";

                mareograph =
                    stations.Level != null ? CheckProperty(stations.Level[0], new string[] { stations.Level[0]?.Nivel }) : "";

                // The wind station needs both the direction reading and the velocity reading to be
                // present and not "None".
                windStation = stations.Wind != null
                    ? CheckProperty(stations.Wind[0], new string[] { stations.Wind[0]?.DvMd, stations.Wind[0]?.VvMd })
                    : "";

                waterTempStation = stations.Temperature != null
                    ? CheckProperty(stations.Temperature[0], new string[] { stations.Temperature[0]?.Ts })
                    : "";
            }

            /// <summary>
            /// Returns an empty string when the entry is missing or any of its readings is missing or
            /// "None", so the chart is skipped. Otherwise it reads a property named "Station" by
            /// reflection.
            /// </summary>
            private string CheckProperty(object property, string[] values)
            {
                string station = string.Empty;

                if (property == null)
                    return station;

                // The test against "None" uses Equals, so it is an exact, case-sensitive match.
                if (values.Any(x => x == null || x.Equals(None)))
                    return station;

                // The value is read by reflection because the entries are of different types. If a
                // type has no "Station" property, the ?. returns null, which IsNullOrEmpty treats
                // like empty, so the chart is skipped.
                station = property.GetType().GetProperty("Station")?.GetValue(property, null).ToString();

                return station;
            }
        }
        /// <summary>
        /// This enum selects only the unit query fragment in GetUnitParams and is private to this
        /// class.
        /// </summary>
        private enum GraphicType
        {
            AlturaDireccionOleaje,

            PeriodoMedioYPeriodoPicoOleaje,

            NivelDelMar,

            VelocidadYDireccionViento,

            PresionAtmosferica,

            TemperaturaAgua,

            TemperaturaAire
        }
    }
}
