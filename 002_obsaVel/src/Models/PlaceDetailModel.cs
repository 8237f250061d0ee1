/*
 * Display model for a place's detail view. It holds a sequence of per-measurement statuses,
 * preformatted strings for the day, date, time, surf, water temperature and sea level, and a
 * weather summary.
 */
using System.Collections.Generic;

namespace obsaVel.Models
{
    public class PlaceDetailModel
    {
        /// <summary>
        /// Todos los estados
        /// </summary>
        public IEnumerable<PlaceDetailStatus> PlaceDetailStatuses { get; set; }
        public string DayOfWeek { get; set; }
        public string Date { get; set; }
        public string Time { get; set; }
        public string SurfValue { get; set; }
        public string WaterTempartureValue { get; set; }
        public string SeaLevelValue { get; set; }
        /// <summary>
        /// Clima
        /// </summary>
        public PlaceWeather PlaceWeather { get; set; }
    }

    /// <summary>
    /// Weather values are kept as strings, so any formatting happens before they are set.
    /// </summary>
    public class PlaceWeather
    {
        public string Temperature { get; set; }
        public string TemperatureMax { get; set; }
        public string TemperatureMin { get; set; }
        public string Prediction { get; set; }
    }
}
