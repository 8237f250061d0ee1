/*
 * Fills a surf status card from an alert and the first swell reading of an extended response. The
 * alert sets the background image and alert level. The reading supplies two periods in seconds,
 * the matched station, a compass direction, the wave height converted through the settings service
 * and the formatted time. A missing or unparseable value leaves its field unset or shows N/D.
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
    public sealed class SurfStatusCardInfoViewModel : StatusCardInfoViewModel
    {
        public SurfStatusCardInfoViewModel(
            Alert alert,
            SeaStatusExtendedResponse extendedResponse,
            IEnumerable<StationItem> stations,
            ISettingsService settingsService,
            ISessionManager sessionManager,
            INavigationService navigationService
            ) : base(SeaStatusType.Surf, settingsService, navigationService)
        {
            if (alert != null)
            {
                BackgroundImage = $"{BaseBackgroundImageName}{alert.Surf}";
                AlertLevel = new AlertLevel
                {
                    Level = alert.Surf,
                };
            }

            if (extendedResponse != null)
            {
                var swell = extendedResponse.Swell?.FirstOrDefault();
                if (swell != null)
                {
                    // Unit suffix appended to both period values.
                    string isMeasureinSeconds = "s";
                    // Tm and Tp are rounded to one decimal with the shared format info, so 7.46
                    // becomes "7.5 s"; an unparseable value leaves its subdata unset.
                    if (swell.Tm.DoubleTryParse(out double mediumWave))
                    {
                        Subdata1 = $"{Math.Round(mediumWave, 1).ToString(UnitConversionExtension.FormatInfo)} {isMeasureinSeconds}";
                    }
                    if (swell.Tp.DoubleTryParse(out double maxWave))
                    {
                        Subdata2 = $"{Math.Round(maxWave, 1).ToString(UnitConversionExtension.FormatInfo)} {isMeasureinSeconds}";
                    }

                    // The station is matched by Id equality; a null list or no match leaves the
                    // name, id and alert message unset.
                    var stationWaveData = stations?.FirstOrDefault(x => x.Id == swell.Station);
                    if (stationWaveData != null)
                    {
                        StationName = GetStationName(stationWaveData);
                        StationId = stationWaveData.Id;

                        if (AlertLevel != null)
                        {
                            AlertLevel.Message = string.Format(PlaceDetailLocal.alertMessageFormat, stationWaveData.SubZoneName);
                        }
                    }

                    if (swell.Dmd.DoubleTryParse(out double direction))
                    {
                        // Degrees gets the rotated value, while Numeric and the compass point use
                        // the raw reading; the wind card assigns these the other way round.
                        var directionValue = direction.GetRotatedFixedValue();
                        Direction = new Direction
                        {
                            Degrees = directionValue,
                            Numeric = direction,
                            Message = UnitConversionExtension.CompassPointByDegrees(direction),
                        };
                    }
                    else
                    {
                        Direction = new Direction
                        {
                            Message = "N/D"
                        };
                    }

                    // Hm0 is passed as a raw string in METER, and the settings service converts it
                    // to the unit the user has chosen.
                    MainData = _settingsService.GetPredictionValue(swell.Hm0, "Hm0", "METER");
                    var selectedLanguage = sessionManager.GetSelectedLanguage();
                    var coultureInfo = selectedLanguage.ToCultureInfo();
                    DataTime = DateTimeHelper.ToGMTTimeFormat(DateTimeHelper.GetDateTimeFromUtc(swell.Date), coultureInfo);
                }
            }
        }
    }
}
