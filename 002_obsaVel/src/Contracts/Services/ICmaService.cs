/*
 * Takes four station ids as strings (surf, temperature, sea level and wind speed) and returns a
 * list of CmaPrediction asynchronously.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Services;

namespace obsaVel.Contracts.Services
{
    public interface ICmaService
    {
        Task<List<CmaPrediction>> GetCurrentValues(
            string surfStation, string temperatureStation, string seaLevelStation, string windSpeedStation, CancellationToken cancellationToken);
    }
}
