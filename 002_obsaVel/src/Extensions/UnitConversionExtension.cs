using System;
using System.Globalization;

namespace obsaVel.Extensions
{
    /// <summary>
    /// Numbers travel as invariant text ("." decimals); directions are degrees clockwise from
    /// north.
    /// </summary>
    public static class UnitConversionExtension
    {
        public static NumberFormatInfo FormatInfo => CultureInfo.InvariantCulture.NumberFormat;

        static readonly string[] CompassPoints = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };

        /// <summary>Nearest of the eight compass points, e.g. 50 gives "NE".</summary>
        public static string CompassPointByDegrees(double degrees)
        {
            return CompassPoints[(int)Math.Round(Normalize(degrees) / 45) % 8];
        }

        /// <summary>
        /// Arrow rotation for a meteorological direction: the data gives where wind or waves come
        /// from, the arrow points where they go, so 180 is added; the result is in [0, 360).
        /// </summary>
        public static double GetRotatedFixedValue(this double degrees)
        {
            return Normalize(degrees + 180);
        }

        public static string ToDoubleString(this double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>Invariant parse; null for null, empty or unreadable text.</summary>
        public static double? DoubleTryParse(this string value)
        {
            return value.DoubleTryParse(out var result) ? result : (double?)null;
        }

        public static bool DoubleTryParse(this string value, out double result)
        {
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }

        static double Normalize(double degrees) => (degrees % 360 + 360) % 360;
    }
}
