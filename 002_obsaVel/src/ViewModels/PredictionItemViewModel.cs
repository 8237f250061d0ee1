/*
 * Holds one prediction's value, direction and alert level. The helper methods return a null
 * direction and an alert level of 0 when those parts are missing.
 */
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;

namespace obsaVel.ViewModels
{
    public class PredictionItemViewModel
    {
        public PredictionType PredictionType { get; set; }

        public PredictionValue Value { get; set; }

        public Direction Direction { get; set; }

        public AlertLevel AlertLevel { get; set; }

        public string StationId { get; set; }

        public double? GetDirection()
        {
            return Direction?.Degrees;
        }
        public int GetAlertLevel()
        {
            return AlertLevel?.Level ?? default;
        }
    }
}
