/*
 * Fetches a StationDataResponse for one station and one data key over a date range, with both
 * dates passed as strings.
 */
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models.CMA;

namespace obsaVel.Services
{
    public interface ICmaApi
    {
        Task<StationDataResponse> GetStationData(string dataKey, string stationId, string fromDate, string toDate, CancellationToken cancellationToken);
    }
}
