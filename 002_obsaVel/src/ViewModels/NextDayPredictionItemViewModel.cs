/*
 * Builds one day's row of a prediction list from a daily prediction, its station and that day's
 * hourly predictions. Wind, surf and tide magnitudes arrive as strings and are converted by
 * delegates passed to the static factory. The private constructor parses the directions, alert
 * levels and tide times first, and then the factory's object initializer fills in the converted
 * values. The station's sub-zone id decides the Mediterranean flag.
 */
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Models.Api;
using obsaVel.Models.Api.Predictions;
using ReactiveUI.Fody.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace obsaVel.ViewModels
{
    public class NextDayPredictionItemViewModel : BaseViewModel
    {
        public DateTime Date { get; set; }

        public PredictionValue WindVelocity { get; set; }

        public double? WindDirection { get; set; }

        public PredictionValue SurfHeight { get; set; }

        public double? SurfDirection { get; set; }

        public int WindAlertLevel { get; set; }

        public int SurfAlertLevel { get; set; }

        public PredictionValue Pleamar1 { get; set; }

        public DateTime Pleamar1Date { get; set; }

        public PredictionValue Pleamar2 { get; set; }

        public DateTime Pleamar2Date { get; set; }

        public PredictionValue Bajamar1 { get; set; }

        public DateTime Bajamar1Date { get; set; }

        public PredictionValue Bajamar2 { get; set; }

        public DateTime Bajamar2Date { get; set; }

        public AemetPredictionViewModel AementPrediction { get; set; }

        public bool StationIsInMediterranean { get; private set; } = false;

        /// <summary>
        /// A station counts as Mediterranean only when SubZoneId parses as a number of at least 60;
        /// for example, "61" gives true, while "12", a non-numeric id or a null station gives
        /// false.
        /// </summary>
        private bool GetStationIsInMediterranean(StationItem station)
        {
            if (station == null)
                return false;

            double filtrable;

            return double.TryParse(station.SubZoneId, out filtrable) && filtrable >= 60d;

        }

        /// <summary>
        /// The prediction and all three converters are dereferenced without checks, so none of them
        /// may be null. The initializer values are assigned after the constructor has run.
        /// </summary>
        public static NextDayPredictionItemViewModel GetPrediction(DailyExtendedPrediction prediction, StationItem stationItem, IEnumerable<HourlyPrediction> hourlyPredictions, AemetPredictionViewModel aemetPrediction, Func<string, PredictionValue> windVelocityConverter, Func<string, PredictionValue> surfHeightConverter, Func<string, PredictionValue> tideHeightConverter)
        {

            return new NextDayPredictionItemViewModel(prediction, stationItem, hourlyPredictions)
            {
                WindVelocity = windVelocityConverter.Invoke(prediction.VvImd),
                SurfHeight = surfHeightConverter.Invoke(prediction.MtHm0),
                Bajamar1 = tideHeightConverter.Invoke(prediction.LowTide1Level),
                Bajamar2 = tideHeightConverter.Invoke(prediction.LowTide2Level),
                Pleamar1 = tideHeightConverter.Invoke(prediction.HighTide1Level),
                Pleamar2 = tideHeightConverter.Invoke(prediction.HighTide2Level),
                AementPrediction = aemetPrediction

            };
        }

        private NextDayPredictionItemViewModel(DailyExtendedPrediction prediction, StationItem stationItem, IEnumerable<HourlyPrediction> hourlyPredictions) : base()
        {
            this.ResourceManager = PlaceDetailLocal.ResourceManager;

            this.WindDirection = prediction.VvDmd.DoubleTryParse();

            // Takes the largest parseable surf direction among the hourly entries. For example,
            // "120", "300" and "x" give 300. A null list, or one with no parseable entry, gives
            // null.
            this.SurfDirection = hourlyPredictions?.Where(x => !string.IsNullOrEmpty(x.SurfDirection))?.Select(x => x.SurfDirection.DoubleTryParse())?.Where(x => x.HasValue)?.OrderByDescending(x => x)?.FirstOrDefault();

            // Takes the highest integer wind alert among the hourly entries, so "1" and "3" give
            // 3. An empty result gives 0 from FirstOrDefault, and a null list gives 0 through the
            // ?? default.
            this.WindAlertLevel = hourlyPredictions?.Where(x => !string.IsNullOrEmpty(x.WindAlert))?.Select(x => { var success = int.TryParse(x.WindAlert, out var intval); return (intval: intval, success: success); })?.Where(pair => pair.success)?.Select(pair => pair.intval)?.OrderByDescending(x => x)?.FirstOrDefault() ?? default;
            if (prediction != null)
            {
                this.Date = prediction.PredictionDate;

                // An unparseable surf alert leaves SurfAlertLevel at its default of 0.
                if (int.TryParse(prediction.AlertSurf, out var alertLevel))
                {
                    this.SurfAlertLevel = alertLevel;
                }

                this.Bajamar1Date = DateTimeHelper.GetDateTimeFromUtc(prediction.LowTide1Date);
                this.Bajamar2Date = DateTimeHelper.GetDateTimeFromUtc(prediction.LowTide2Date);

                this.Pleamar1Date = DateTimeHelper.GetDateTimeFromUtc(prediction.HighTide1Date);
                this.Pleamar2Date = DateTimeHelper.GetDateTimeFromUtc(prediction.HighTide2Date);
            }

            this.StationIsInMediterranean = GetStationIsInMediterranean(stationItem);

        }
    }
}
