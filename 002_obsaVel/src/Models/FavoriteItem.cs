/*
 * Row data for a favourite location: values with their units, direction angles that may be null,
 * and integer alert levels for wind, waves and sea height.
 */
using obsaVel.Extensions;

namespace obsaVel.Models
{
    public class FavoriteItem
    {
        public BaseLocation Location { get; set; }
        public PredictionValue WindSpeed { get; set; }
        public PredictionValue SpeedMesure { get; set; }
        public PredictionValue WaveHeight { get; set; }
        public PredictionValue SeaHeight { get; set; }
        public int WindAlert { get; set; }
        public double? WindDegree { get; set; }
        public int WaveAlert { get; set; }
        public double? WaveDegree { get; set; }
        public int SeaHeightAlert { get; set; }
    }
}
