/*
 * Takes a user position and a list of candidate locations, and returns locations that are each
 * paired with a double value.
 */
using System.Collections.Generic;
using obsaVel.Models;

namespace obsaVel.Contracts
{
    public interface IGeolocationFinderService
    {
        IEnumerable<(BaseLocation, double)> GetNearPositions(BaseLocation userPosition,
            List<BaseLocation> positions);
    }
}
