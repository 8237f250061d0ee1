/*
 * Lower-level API contract whose results are mostly response models. GetPredictions and
 * GetStationsNearLocation instead return raw strings. Location type is a string here, whereas
 * ISimoService takes the LocationType enum. Every member accepts a CancellationToken, so callers
 * can abort any request.
 */
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models;
using obsaVel.Models.Api.Locations;
using obsaVel.Models.Api.Predictions;
using System.Collections.Generic;

namespace obsaVel.Services
{
    public interface ISimoApi
    {
        Task<Locations> GetLocations(CancellationToken cancellationToken);

        /// <summary>
        /// The CancellationToken comes before lang, matching ISimoService.Alerts.
        /// </summary>
        Task<Alerts> Alerts(CancellationToken cancellationToken, string lang);

        /// <summary>
        /// All four identifying arguments are strings, including timeRequest, so argument order
        /// must be kept by hand.
        /// </summary>
        Task<string> GetPredictions(string locationType, string locationId, string lang, string timeRequest, CancellationToken cancellationToken);

        Task<string> GetStationsNearLocation(string locationType, string locationId, CancellationToken cancellationToken);
        Task<SubZoneInfoListResponse> GetZoneInfoList(CancellationToken cancellationToken);

        Task<StationDetailResponse> GetStationDetail(string stationId, CancellationToken cancellationToken);
        Task<StationDatumResponse> GetStationsDatum(CancellationToken cancellationToken);
        /// <summary>
        /// Returns the same GraphicResponseNew type as ISimoService.GetLocationChart.
        /// </summary>
        Task<GraphicResponseNew> GetLocationChart(string locationId, CancellationToken cancellationToken);
        Task<LocationPointsResponse> GetLocationPoints(string locationId, CancellationToken cancellationToken);
        Task<WindAlertForecastResponse> GetWindAlertForecast(string siwanaCode, CancellationToken cancellationToken);
        /// <summary>
        /// Returns nested string lists rather than a typed model.
        /// </summary>
        Task<List<List<string>>> GetUnits(CancellationToken cancellationToken);
        Task<List<UnitConversion>> UnitConversions(CancellationToken cancellationToken);
        /// <summary>
        /// Has the same signature as ISimoService.GetPredictionStationsInfo.
        /// </summary>
        Task<PredictionStationInfoServiceResponse> GetPredictionStationsInfo(string locationId, string lang, CancellationToken cancellationToken);
        Task<TimeZonesResponse> GetTimeZones(CancellationToken cancellationToken);
    }
}
