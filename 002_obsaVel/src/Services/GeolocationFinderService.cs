using System;
using System.Collections.Generic;
using System.Linq;
using obsaVel.Contracts;
using obsaVel.Models;

namespace obsaVel.Services
{
    /// <summary>
    /// Pairs each position with its great-circle distance in kilometres from the user, nearest
    /// first. Without a user position there is nothing to measure, so the result is empty.
    /// </summary>
    public class GeolocationFinderService : IGeolocationFinderService
    {
        private const double EarthRadiusKm = 6371.0;

        public IEnumerable<(BaseLocation, double)> GetNearPositions(BaseLocation userPosition, List<BaseLocation> positions)
        {
            if (userPosition == null || positions == null)
                return Enumerable.Empty<(BaseLocation, double)>();

            return positions.Where(x => x != null)
                .Select(x => (x, Distance(userPosition, x)))
                .OrderBy(x => x.Item2)
                .ToList();
        }

        // Haversine formula.
        private static double Distance(BaseLocation from, BaseLocation to)
        {
            double Radians(double degrees) => degrees * Math.PI / 180;

            var sinLat = Math.Sin(Radians(to.Latitude - from.Latitude) / 2);
            var sinLon = Math.Sin(Radians(to.Longitude - from.Longitude) / 2);
            var h = sinLat * sinLat + Math.Cos(Radians(from.Latitude)) * Math.Cos(Radians(to.Latitude)) * sinLon * sinLon;
            return 2 * EarthRadiusKm * Math.Asin(Math.Min(1, Math.Sqrt(h)));
        }
    }
}
