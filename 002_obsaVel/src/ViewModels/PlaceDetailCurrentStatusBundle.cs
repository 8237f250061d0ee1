/*
 * Carries the data for a place's current-status detail: the location, one station string each for
 * surf, temperature, sea level and wind speed, and the collection of stations. Every value is set
 * once in the constructor, and the properties have no setters.
 */
using obsaVel.Models;
using obsaVel.Models.Api;
using System.Collections.Generic;

namespace obsaVel.ViewModels
{
    public class PlaceDetailCurrentStatusBundle : Bundle
    {
        public string SurfStation { get; }

        public string TemperatureStation { get; }

        public string SeaLevelStation { get; }

        public string WindSpeedStation { get; }

        public BaseLocation Location { get; }

        public IEnumerable<StationItem> Stations { get; }

        public PlaceDetailCurrentStatusBundle(
            BaseLocation location,
            string surfStation,
            string temperatureStation,
            string seaLevelStation,
            string windSpeedStation,
            IEnumerable<StationItem> stations)
        {
            Location = location;
            SurfStation = surfStation;
            TemperatureStation = temperatureStation;
            SeaLevelStation = seaLevelStation;
            WindSpeedStation = windSpeedStation;
            Stations = stations;
        }
    }
}
