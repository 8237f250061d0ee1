/*
 * Models map positions, distances and rectangular regions as plain immutable values, and converts
 * a centre and radius into a region measured in degrees.
 */
using System;

namespace obsaVel.Views.Controls
{
    public struct Position
    {
        public double Latitude { get; }
        public double Longitude { get; }

        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }

    public struct Distance
    {
        public double Kilometers { get; }

        /// <summary>
        /// The constructor is private, so FromKilometers is the only way to make a Distance.
        /// </summary>
        Distance(double kilometers)
        {
            Kilometers = kilometers;
        }

        public static Distance FromKilometers(double kilometers) => new Distance(kilometers);
    }

    /// <summary>
    /// A map region: a centre and its height and width in degrees.
    /// </summary>
    public class MapSpan
    {
        const double KilometersPerDegree = 111.32;

        public Position Center { get; }
        public double LatitudeDegrees { get; }
        public double LongitudeDegrees { get; }

        public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
        {
            Center = center;
            LatitudeDegrees = latitudeDegrees;
            LongitudeDegrees = longitudeDegrees;
        }

        /// <summary>The square region holding the circle of that radius around center.</summary>
        public static MapSpan FromCenterAndRadius(Position center, Distance radius)
        {
            // One degree of latitude counts as 111.32 km. A 5 km radius therefore gives a height
            // of 10 / 111.32 ≈ 0.0898 degrees.
            var latitudeDegrees = 2 * radius.Kilometers / KilometersPerDegree;
            // A degree of longitude shrinks with the cosine of the latitude, so the width is
            // widened to cover the same distance. At 60°, 0.0898 becomes 0.1797. The 0.01 floor
            // keeps the division finite near the poles and caps the widening at 100 times.
            var longitudeDegrees = latitudeDegrees / Math.Max(Math.Cos(center.Latitude * Math.PI / 180), 0.01);
            return new MapSpan(center, latitudeDegrees, longitudeDegrees);
        }
    }
}
