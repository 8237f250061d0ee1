/*
 * Fills a sea-level status card from an alert and the first level reading of an extended response.
 * The alert sets the background image and alert level, and the reading supplies the time, the
 * converted level and the matched station. When a station is found, the card also shows upcoming
 * tides from today's prediction. Stations whose SubZoneId parses to 60 or more show the next high
 * and next low times. Other stations merge all four tide times, take the nearest upcoming one and
 * label the card as a high or low tide. GetNextDate and GetPrevDate do the nearest-time searches.
 */
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Models.Api;
using obsaVel.Models.Api.Predictions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace obsaVel.ViewModels.Places.Detail
{
    public sealed class SeaLevelStatusCardInfoViewModel : StatusCardInfoViewModel
    {
        /// <summary>
        /// Set only when the first level reading names a station found in the stations list; while
        /// it stays null, all the tide fields stay unset.
        /// </summary>
        public StationItem Station { get; }

        /// <summary>
        /// A station counts as Mediterranean when its SubZoneId parses as a number of at least 60;
        /// for example "61" gives true, while "12", a non-numeric id or a null station gives false.
        /// </summary>
        private bool StationIsInMediterranean(StationItem station) {
            if (station == null) {
                return false;
            }

            return double.TryParse(station.SubZoneId, out double r) && r >= 60;
        }

        /// <summary>
        /// Each step is guarded, so a null alert, response, level or station just leaves the
        /// matching card fields unset; the early returns also skip the tide label block at the end.
        /// </summary>
        public SeaLevelStatusCardInfoViewModel(
            Alert alert,
            IEnumerable<StationItem> stations,
            SeaStatusExtendedResponse extendedResponse,
            DailyExtendedPrediction todayExtendedPrediction,
            ISettingsService settingsService,
            ISessionManager sessionManager,
            INavigationService navigationService
            ) : base(SeaStatusType.SeaLevel, settingsService, navigationService)
        {
            // Culture used for every time string this card formats below.
            var selectedLanguage = sessionManager.GetSelectedLanguage().ToCultureInfo();

            if (alert != null)
            {
                BackgroundImage = $"{BaseBackgroundImageName}{alert.SeaLevel}";
                AlertLevel = new AlertLevel
                {
                    Level = alert.SeaLevel,
                };
            }

            if (extendedResponse != null)
            {
                // Only the first level reading is used; a null or empty list leaves the card
                // without data.
                var level = extendedResponse.Level?.FirstOrDefault();
                if (level != null)
                {
                    // A null stations list or an unknown station id leaves Station null, and the
                    // reference conversion below then runs without zeros info.
                    Station = stations?.FirstOrDefault(x => x.Id == level.Station);

                    DataTime = DateTimeHelper.ToGMTTimeFormat(DateTimeHelper.GetDateTimeFromUtc(level.Date), selectedLanguage);
                    // Converts the raw level to the NivelMedio reference using the station's zeros
                    // info; the returned unit is shown through Direction.Message.
                    var data = _settingsService.GetSealLevelReferenceValue(level.Nivel, Station?.ZerosInfo, SeaLevelReference.NivelMedio);
                    Direction = new Direction { Message = data.Unit };

                    // Without a converted amount, the main value becomes an empty PredictionValue
                    // and is not left null.
                    if (data.Ammount.HasValue)
                    {
                        MainData = _settingsService.GetPredictionValue(data.Ammount.Value.ToDoubleString(), "SeaLevel", "METER");
                    }
                    else
                    {
                        MainData = new PredictionValue(null, string.Empty);
                    }

                    if (Station != null) {
                        StationName = GetStationName(Station);
                        StationId = Station.Id;
                        // Captured once, so every next and previous search below compares against
                        // the same instant.
                        var now = DateTime.UtcNow;

                        if (AlertLevel != null) {
                            AlertLevel.Message = string.Format(PlaceDetailLocal.alertMessageFormat, Station.SubZoneName);
                        }

                        var lowTide1Date = DateTimeHelper.GetDateTimeFromUtc(todayExtendedPrediction?.LowTide1Date);
                        var lowTide2Date = DateTimeHelper.GetDateTimeFromUtc(todayExtendedPrediction?.LowTide2Date);
                        var highTide1Date = DateTimeHelper.GetDateTimeFromUtc(todayExtendedPrediction?.HighTide1Date);
                        var highTide2Date = DateTimeHelper.GetDateTimeFromUtc(todayExtendedPrediction?.HighTide2Date);

                        // DoubleTryParse yields a nullable double, and a missing level later
                        // becomes 0 through GetValueOrDefault.
                        var lowTide1Level = todayExtendedPrediction?.LowTide1Level.DoubleTryParse();
                        var lowTide2Level = todayExtendedPrediction?.LowTide2Level.DoubleTryParse();

                        var highTide1Level = todayExtendedPrediction?.HighTide1Level.DoubleTryParse();
                        var highTide2Level = todayExtendedPrediction?.HighTide2Level.DoubleTryParse();

                        // Si la estacion esta en zona mediterránea
                        if (StationIsInMediterranean(Station)) {
                            // Mediterranean cards use the neutral-tide type and show separate
                            // next-high and next-low times; they do not alternate between tides.
                            MainDataType = PredictionType.NeutralTide;
                            SubdataLabel1 = PlaceDetailLocal.proxMaxLevel;
                            SubdataLabel2 = PlaceDetailLocal.proxLowLevel;
                            // Si la hora de las alarmas es mayor a la hora actual
                            if (highTide2Date > now || highTide1Date > now) {

                                // Buscamos la proxima marea alta (siempre sera high tide aqui)
                                var nextPrediction = GetNextDate(now, new List<DateTime> { highTide2Date, highTide1Date });
                                Subdata1 = DateTimeHelper.ToGMTTimeFormat(nextPrediction, selectedLanguage);
                            } else {
                                // When no time of this tide kind lies ahead, the placeholder is
                                // shown.
                                Subdata1 = "--";
                            }


                            // Si la hora de las alarmas es mayor a la hora actual
                            if (lowTide2Date > now || lowTide1Date > now) {

                                // Buscamos la proxima marea baja (siempre sera low tide aqui)
                                var nextPrediction = GetNextDate(now, new List<DateTime> { lowTide2Date, lowTide1Date });
                                Subdata2 = DateTimeHelper.ToGMTTimeFormat(nextPrediction, selectedLanguage);
                            } else {
                                Subdata2 = "--";
                            }

                            // Returning here skips the dictionary merge and the tide label
                            // assignment at the end of the constructor.
                            return;
                        }

                        // En otro caso buscamos dentro de todos
                        var predictionsPop = new Dictionary<DateTime, TidePredictionValue>();

                        // When two tides share the same time, the one added first wins, in the
                        // order low1, low2, high1, high2; for example, if low2 equals high1, that
                        // time stays a low tide.
                        if (!predictionsPop.ContainsKey(lowTide1Date)) {
                            predictionsPop.Add(lowTide1Date, new TidePredictionValue(lowTide1Level.GetValueOrDefault(), PredictionType.LowTide));
                        }

                        if (!predictionsPop.ContainsKey(lowTide2Date)) {
                            predictionsPop.Add(lowTide2Date, new TidePredictionValue(lowTide2Level.GetValueOrDefault(), PredictionType.LowTide));
                        }

                        if (!predictionsPop.ContainsKey(highTide1Date)) {
                            predictionsPop.Add(highTide1Date, new TidePredictionValue(highTide1Level.GetValueOrDefault(), PredictionType.HighTide));
                        }

                        if (!predictionsPop.ContainsKey(highTide2Date)) {
                            predictionsPop.Add(highTide2Date, new TidePredictionValue(highTide2Level.GetValueOrDefault(), PredictionType.HighTide));
                        }

                        var dates = predictionsPop.Select(x => x.Key).ToList();
                        // For now at 12:00 with tides at 08:00, 14:00 and 20:00, nextDate is 14:00
                        // and prevDate is 08:00.
                        var nextDate = GetNextDate(now, dates);
                        var prevDate = GetPrevDate(now, dates);

                        // Both searches return default(DateTime) when they find nothing, which is
                        // why that value is compared here.
                        if (nextDate == default(DateTime) && prevDate == default(DateTime)) {
                            // Si no hay nada no hacemos nada
                            return;
                        }

                        if (nextDate != default(DateTime)) {
                            // Si hay una proxima partimos con esa proxima
                            var nextPrediction = predictionsPop[nextDate];
                            // The card type follows the upcoming tide, and Subdata1 shows its
                            // time.
                            MainDataType = nextPrediction.PredictionType;
                            Subdata1 = DateTimeHelper.ToGMTTimeFormat(nextDate, selectedLanguage);

                            // Searching again from nextDate finds the tide after it; in the
                            // example above, searching from 14:00 returns 20:00.
                            var nextNextDate = GetNextDate(nextDate, dates);
                            if (nextNextDate == default(DateTime) || nextNextDate == nextDate) {
                                Subdata2 = "--";
                            } else {
                                Subdata2 = DateTimeHelper.ToGMTTimeFormat(nextNextDate, selectedLanguage);
                            }
                        } else {
                            // Si no hay proxima la posterior sera la contraria a la que fue
                            var prevPrediction = predictionsPop[prevDate];
                            // With only past tides left, the card shows the opposite kind of the
                            // latest one; for example, a low tide at 20:00 with nothing after it
                            // means a high tide is next.
                            if (prevPrediction.PredictionType == PredictionType.LowTide) {
                                MainDataType = PredictionType.HighTide;
                            } else {
                                MainDataType = PredictionType.LowTide;
                            }

                            Subdata1 = "--";
                            Subdata2 = "--";
                            // Y no habra mas, es decir no va a haber segunda, por lo que indicamos que no hay por lo que pone el valor --
                        }

                        // Label order follows MainDataType, so the first subdata slot always names
                        // the tide kind shown on the card.
                        if (MainDataType == PredictionType.HighTide) {
                            SubdataLabel1 = PlaceDetailLocal.proxHighTide;
                            SubdataLabel2 = PlaceDetailLocal.proxLowTide;
                        } else {
                            SubdataLabel1 = PlaceDetailLocal.proxLowTide;
                            SubdataLabel2 = PlaceDetailLocal.proxHighTide;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the item strictly after now that lies closest to it, or default(DateTime) when
        /// no item is later; on a tie the earlier-listed item is kept, because only a strictly
        /// smaller gap replaces the result. For example, now at 12:00 over [20:00, 14:00] takes
        /// 20:00 first, then 14:00, whose two-hour gap beats eight hours.
        /// </summary>
        private static DateTime GetNextDate(DateTime now, List<DateTime> list) {
            DateTime result = default(DateTime);
            foreach (var item in list)
            {
                // default(DateTime) is also the "nothing yet" marker, so an input item equal to it
                // can never end up as the result.
                if (result == default(DateTime))
                {
                    // El que esta primero si es mayor cojemos ese por defecto
                    if (item > now)
                    {
                        result = item;
                    }
                }
                else
                {
                    // Duration makes the gap absolute, and the item > now check still keeps past
                    // items out.
                    var resultDiff = (now - result).Duration();
                    var itemDiff = (now - item).Duration();

                    if (itemDiff < resultDiff && item > now)
                    {
                        result = item;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mirrors GetNextDate: returns the item strictly before now with the smallest gap, or
        /// default(DateTime) when no item is earlier; for example, now at 12:00 over [06:00, 10:00]
        /// yields 10:00.
        /// </summary>
        private static DateTime GetPrevDate(DateTime now, List<DateTime> list) {
            DateTime result = default(DateTime);
            foreach (var item in list)
            {
                if (result == default(DateTime))
                {
                    // El que esta primero si es menor cojemos ese por defecto
                    if (item < now)
                    {
                        result = item;
                    }
                }
                else
                {
                    // Duration makes the gap absolute, and the item < now check keeps later items
                    // out.
                    var resultDiff = (result - now).Duration();
                    var itemDiff = (item - now).Duration();

                    if (itemDiff < resultDiff && item < now)
                    {
                        result = item;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Pairs a parsed tide level with its low or high kind, so the constructor's date-keyed
        /// dictionary can give back the kind for a chosen time.
        /// </summary>
        private class TidePredictionValue {
            public double Value { get; }
            public PredictionType PredictionType { get; }

            public TidePredictionValue(double value, PredictionType predictionType) {
                Value = value;
                PredictionType = predictionType;
            }
        }
    }
}
