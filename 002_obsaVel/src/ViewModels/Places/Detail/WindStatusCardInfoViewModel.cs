/*
 * Fills a wind status card from an alert and the first wind, pressure and air-temperature readings
 * of an extended response. The wind reading supplies the time, the speed converted from km/h, the
 * matched station and a compass direction. Pressure fills Subdata2 in mb, and air temperature
 * fills Subdata1. Each reading is handled separately, so any of them can be missing without
 * affecting the others.
 */
using System.Collections.Generic;
using System.Linq;
using obsaVel.Contracts;
using obsaVel.Extensions;
using obsaVel.Helpers;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Models.Api;
using obsaVel.Models.Api.Predictions;

namespace obsaVel.ViewModels.Places.Detail
{
    public sealed class WindStatusCardInfoViewModel : StatusCardInfoViewModel
    {
        public WindStatusCardInfoViewModel(
            Alert alert,
            SeaStatusExtendedResponse extendedResponse,
            IEnumerable<StationItem> stations,
            ISettingsService settingsService,
            ISessionManager sessionManager,
            INavigationService navigationService
            ) : base(SeaStatusType.Wind, settingsService, navigationService)
        {
            if (alert != null)
            {
                BackgroundImage = $"{BaseBackgroundImageName}{alert.Wind}";
                AlertLevel = new AlertLevel
                {
                    Level = alert.Wind,
                };
            }

            if (extendedResponse != null)
            {
                var wind = extendedResponse.Wind?.FirstOrDefault();

                if (wind != null) {
                    var selectedLanguage = sessionManager.GetSelectedLanguage();
                    var coultureInfo = selectedLanguage.ToCultureInfo();
                    DataTime = DateTimeHelper.ToGMTTimeFormat(DateTimeHelper.GetDateTimeFromUtc(wind.Date), coultureInfo);
                    // The speed string starts in KILOMETER_PER_HOUR, and the settings service
                    // converts it to the user's unit.
                    MainData = _settingsService.GetPredictionValue(wind.VvMd, "WindSpeed", "KILOMETER_PER_HOUR");
                    // The station is matched by Id equality; a null list or no match leaves the
                    // name, id and alert message unset.
                    var stationWindData = stations?.FirstOrDefault(x => x.Id == wind.Station);
                    if (stationWindData != null) {
                        StationName = GetStationName(stationWindData);
                        StationId = stationWindData.Id;

                        if (AlertLevel != null) {
                            AlertLevel.Message = string.Format(PlaceDetailLocal.alertMessageFormat, stationWindData.SubZoneName);
                        }
                    }

                    var compassAngle = wind.DvMd.DoubleTryParse();
                    if (compassAngle.HasValue) {
                        // Here Degrees holds the raw angle, while Numeric and the compass point
                        // use the rotated value, the reverse of the surf card's assignment.
                        double rotationValue = compassAngle.Value.GetRotatedFixedValue();
                        Direction = new Direction {
                            Degrees = compassAngle,
                            Numeric = rotationValue,
                            Message = UnitConversionExtension.CompassPointByDegrees(rotationValue),
                        };
                    } else {
                        Direction = new Direction
                        {
                            Message = "N/D"
                        };
                    }
                }

                var pressure = extendedResponse.Pressure?.FirstOrDefault();

                if (pressure != null) {
                    var pavValue = pressure.Ps.DoubleTryParse();
                    var measure = "mb";
                    // Pressure is printed without rounding and with no space before mb, so 1013.2
                    // gives "1013.2mb", and an unparseable value gives "--".
                    Subdata2 = pavValue.HasValue ? $"{pavValue.Value.ToString(UnitConversionExtension.FormatInfo)}{measure}" : "--";
                }

                var airTemp = extendedResponse.AirTemp?.FirstOrDefault();

                if (airTemp != null) {
                    // The temperature starts in CELSIUS_DEGREE, is converted to the chosen unit
                    // and is then formatted through ToString(1).
                    var waterTempData = _settingsService.GetPredictionValue(airTemp.Temperature, "AirTemp", "CELSIUS_DEGREE");
                    Subdata1 = waterTempData.ToString(1);
                }
            }
        }
    }
}
