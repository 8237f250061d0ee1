/*
 * Returns AemetBaseResponse for stations and for hourly or daily predictions per municipio, each
 * call taking an apiKey. GetValue fetches a string by id.
 */
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models;

namespace obsaVel.Services
{
    public interface IAemetApi
    {
        Task<AemetBaseResponse> GetStations(string apiKey, CancellationToken cancellationToken);

        /// <summary>
        /// Takes no apiKey, unlike the other three members.
        /// </summary>
        Task<string> GetValue(string id, CancellationToken cancellationToken);

        Task<AemetBaseResponse> GetLocationHourlyPrediction(string municipio, string apiKey, CancellationToken cancellationToken);

        Task<AemetBaseResponse> GetLocationDiaryPrediction(string municipio, string apiKey, CancellationToken cancellationToken);
    }
}
