// Stands in for Xam.Plugin.Geolocator: a device whose position is the setting OBSAVEL_POSITION="lat,lon".
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }

        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }

        Task<Position> GetPositionAsync(TimeSpan timeout, CancellationToken token);

        Task<Position> GetLastKnownLocationAsync();
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new SettingGeolocator();
    }

    /// <summary>
    /// Answers with the position in OBSAVEL_POSITION (invariant culture, "lat,lon"); with no
    /// such setting, or one that does not parse, there is no position (null).
    /// </summary>
    sealed class SettingGeolocator : IGeolocator
    {
        public double DesiredAccuracy { get; set; }

        public Task<Position> GetPositionAsync(TimeSpan timeout, CancellationToken token)
        {
            token.ThrowIfCancellationRequested();
            return GetLastKnownLocationAsync();
        }

        public Task<Position> GetLastKnownLocationAsync()
        {
            var parts = (Environment.GetEnvironmentVariable("OBSAVEL_POSITION") ?? "").Split(',');
            const NumberStyles style = NumberStyles.Float;
            if (parts.Length == 2
                && double.TryParse(parts[0], style, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(parts[1], style, CultureInfo.InvariantCulture, out var longitude))
                return Task.FromResult(new Position { Latitude = latitude, Longitude = longitude });
            return Task.FromResult<Position>(null);
        }
    }
}
