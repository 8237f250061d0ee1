/*
 * Fixed centres and radii for the three regions the places map can show, plus the last user
 * position; the helper is static, so every caller shares one UserPosition.
 */
using obsaVel.Views.Controls;

namespace obsaVel.Helpers
{
    /// <summary>
    /// Map regions the places map can centre on. UserPosition stays at 0,0 until the device
    /// reports a position.
    /// </summary>
    public static class MapPositionHelper
    {
        public static readonly Position Peninsula = new Position(40.2, -3.7);
        public static readonly Position Baleares = new Position(39.6, 2.9);
        public static readonly Position Canarias = new Position(28.3, -15.8);
        /// <summary>
        /// The setter is private, so SetUserPosition is the only way to change it.
        /// </summary>
        public static Position UserPosition { get; private set; }

        /// <summary>
        /// Each radius goes with the centre of the same name.
        /// </summary>
        public static readonly Distance PeninsulaRadius = Distance.FromKilometers(550);
        public static readonly Distance BalearesRadius = Distance.FromKilometers(150);
        public static readonly Distance CanariasRadius = Distance.FromKilometers(250);
        public static readonly Distance UserRadius = Distance.FromKilometers(20);

        public static void SetUserPosition(double latitude, double longitude)
        {
            UserPosition = new Position(latitude, longitude);
        }
    }
}
