using System;
using obsaVel.Models;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// A map marker; Id is unique per pin and lets the map renderer find the pin of a marker.
    /// </summary>
    public class CustomPin
    {
        public string Id { get; } = Guid.NewGuid().ToString();
        public double Latitude { get; }
        public double Longitude { get; }
        public string Label { get; }
        public LocationType LocationType { get; } = LocationType.Generic;
        public string HexColor { get; set; }

        public CustomPin(double longitude, double latitude, string color)
        {
            Longitude = longitude;
            Latitude = latitude;
            HexColor = color;
        }

        public CustomPin(BaseLocation location) : this(location.Longitude, location.Latitude, null)
        {
            Label = location.Name;
            LocationType = location.LocationType;
        }
    }
}
