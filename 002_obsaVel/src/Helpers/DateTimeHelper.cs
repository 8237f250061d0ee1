using System;
using System.Globalization;

namespace obsaVel.Helpers
{
    /// <summary>
    /// Dates on the wire: strings are "yyyy-MM-dd HH:mm:ss" UTC, numbers are Unix epoch
    /// milliseconds. A missing or unreadable date gives DateTime.MinValue; results are UTC.
    /// </summary>
    public static class DateTimeHelper
    {
        public const string WireFormat = "yyyy-MM-dd HH:mm:ss";

        public static DateTime GetDateTimeFromUtc(string utc)
        {
            return DateTime.TryParseExact(utc, WireFormat, CultureInfo.InvariantCulture,
                DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var date) ? date : DateTime.MinValue;
        }

        public static DateTime GetDateTimeFromUtc(double epochMilliseconds)
        {
            // 0, negative and NaN mean "no date", like a null string.
            if (!(epochMilliseconds > 0) || epochMilliseconds > 253402300799999d)
                return DateTime.MinValue;
            return DateTimeOffset.FromUnixTimeMilliseconds((long)epochMilliseconds).UtcDateTime;
        }

        /// <summary>"14:30 GMT": the hour, a space, the zone.</summary>
        public static string ToGMTTimeFormat(this DateTime date, CultureInfo culture)
        {
            return ToUtc(date).ToString("HH:mm 'GMT'", culture);
        }

        /// <summary>"lunes 12/05/2025 14:30 GMT": four space-separated parts.</summary>
        public static string ToGMTFormat(DateTime date, CultureInfo culture)
        {
            return ToUtc(date).ToString("dddd dd'/'MM'/'yyyy HH:mm 'GMT'", culture);
        }

        static DateTime ToUtc(DateTime date) => date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date;
    }
}
