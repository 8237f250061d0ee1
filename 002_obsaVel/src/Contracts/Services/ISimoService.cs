/*
 * Asynchronous contract returning typed results: locations, alerts, extended, daily and hourly
 * predictions, prediction station info, zone info, station zeros, location chart and time zones.
 * The prediction calls take a LocationType enum, a string location id and a language. Every member
 * accepts a CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;

namespace obsaVel.Contracts.Services
{
    public interface ISimoService
    {
        Task<List<BaseLocation>> GetLocations(CancellationToken cancellationToken);

        /// <summary>
        /// Unlike in the other members, the CancellationToken comes before lang here.
        /// </summary>
        Task<Alerts> Alerts(CancellationToken cancellationToken, string lang);

        Task<SeaStatusExtendedResponse> GetSeaStatusExtendedPredictions(LocationType locationType, string locationId, string lang, CancellationToken cancellationToken);

        Task<List<DailyExtendedPrediction>> GetDailyExtendedPredictions(LocationType locationType, string locationId, string lang, CancellationToken cancellationToken);

        /// <summary>
        /// Among the prediction calls, only this one also takes a sea level station id.
        /// </summary>
        Task<List<HourlyPrediction>> GetHourlyPredictions(LocationType locationType, string locationId, string lang, string seaLevelStationId, CancellationToken cancellationToken);

        Task<PredictionStationInfoServiceResponse> GetPredictionStationsInfo(string locationId, string lang, CancellationToken cancellationToken);

        Task<List<SubZoneInfo>> GetZoneInfoList(CancellationToken cancellationToken);

        Task<List<StationZerosInfo>> GetStationsZerosInfo(CancellationToken cancellationToken);

        Task<GraphicResponseNew> GetLocationChart(string locationId, CancellationToken cancellationToken);

        Task<TimeZones> GetTimezones(CancellationToken cancellationToken);
    }
}
