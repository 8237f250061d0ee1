/*
 * Turns AEMET forecasts into view models. GetAEMETCurrentPrediction works out the local time for
 * the location, picks today's hourly forecast and reads the current hour's temperature and sky
 * state along with the day's maximum and minimum. GetNextDaysAEMETPrediction turns each daily
 * forecast inside a date range into one view model with two half-day sky states. All temperatures
 * go through the settings service as Celsius values. Both methods catch every exception and return
 * whatever they had built before the failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Contracts.Services;
using obsaVel.Extensions;
using obsaVel.Locales;
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;
using obsaVel.Models.Aemet.Hourly;
using obsaVel.ViewModels;
using Splat;

namespace obsaVel.Managers
{
    public class PredictionsManager : IPredictionsManager
    {
        private readonly IAemetService _aemetService;
        private readonly ISettingsService _settingsService;
        private readonly ISimoService _simoService;

        public PredictionsManager(
            IAemetService aemetService = null,
            ISettingsService settingsService = null,
            ISimoService simoService = null)
        {
            _aemetService = aemetService ?? Splat.Locator.Current.GetService<IAemetService>();
            _settingsService = settingsService ?? Splat.Locator.Current.GetService<ISettingsService>();
            _simoService = simoService ?? Splat.Locator.Current.GetService<ISimoService>();
        }

        public async Task<AemetPredictionViewModel> GetAEMETCurrentPrediction(BaseLocation location,
            CancellationToken cancellationToken)
        {
            var res = new AemetPredictionViewModel();
            try
            {
                var response = await _aemetService
                    .GetAemetLocationHourlyPrediction(location.AemetStation, cancellationToken)
                    .ConfigureAwait(false);

                // The timezones are fetched on every call. If they are null, the device's local
                // time is used unchanged.
                TimeZones timezones = await _simoService.GetTimezones(cancellationToken);

                DateTime predictionDate = DateTime.Now;

                if (timezones != null)
                {
                    DateTime predictionDateUtc = predictionDate.ToUniversalTime();

                    TimeZoneInfo timezone;

                    // A bounding box picks the offset. For example, longitude -15.4 and latitude
                    // 28.1 fall inside it and use the CanaryIslands hours, while longitude -3.7
                    // and latitude 40.4 use Mainland.
                    if (location.Longitude >= -19.5 && location.Latitude >= 26.9 &&
                        location.Longitude <= -11.8 && location.Latitude <= 30)
                    {
                        // The custom zone has a fixed offset with no adjustment rules. An offset
                        // of 1 gives the display name "GMT+1".
                        timezone = TimeZoneInfo.CreateCustomTimeZone("canaryIslandsId",
                            TimeSpan.FromHours(timezones.CanaryIslands), $"GMT+{timezones.CanaryIslands}", "ESP_CAN");
                    }
                    else
                    {
                        timezone = TimeZoneInfo.CreateCustomTimeZone("spainMainlandId",
                            TimeSpan.FromHours(timezones.Mainland), $"GMT+{timezones.Mainland}", "ESP_MAIN");
                    }

                    predictionDate = TimeZoneInfo.ConvertTimeFromUtc(predictionDateUtc, timezone);
                }

                res.Date = predictionDate;
                res.LocationType = location.LocationType;

                // The day is matched by substring against the date formatted as yyyy-MM-dd with
                // the invariant culture, so a Fecha that also carries a time part still matches.
                var prediction = response.Prediccion.Dia.FirstOrDefault(x =>
                    x.Fecha.Contains(predictionDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)));

                if (prediction != null)
                {
                    // Periodo is compared with the hour as a whole number, so at 14:35 the entry
                    // with Periodo 14 is chosen.
                    var currentTemp = prediction.Temperatura?.FirstOrDefault(x => x.Periodo == predictionDate.Hour);

                    if (currentTemp != null)
                    {
                        res.CurrentTemperature =
                            _settingsService.GetPredictionValue(currentTemp.Value.ToDoubleString(), "AirTemp",
                                "CELSIUS_DEGREE");
                    }

                    var skyPrediction =
                        prediction.EstadoCielo.FirstOrDefault(x => x.Periodo == predictionDate.Hour);

                    if (skyPrediction != null)
                    {
                        res.CurrentSkyPrediction = new SkyPrediction(skyPrediction.Value,
                            skyPrediction.Descripcion);
                    }

                    // With no temperature list, the maximum and minimum become 0 and are still
                    // converted. An empty list makes Max throw, and the catch below then returns
                    // the view model with only the earlier fields set.
                    double maxTemp = prediction.Temperatura?.Max(x => x.Value) ?? 0;
                    double minTemp = prediction.Temperatura?.Min(x => x.Value) ?? 0;

                    res.MaxTemperature =
                        _settingsService.GetPredictionValue(maxTemp.ToDoubleString(), "AirTemp",
                            "CELSIUS_DEGREE");
                    res.MinTemperature =
                        _settingsService.GetPredictionValue(minTemp.ToDoubleString(), "AirTemp",
                            "CELSIUS_DEGREE");
                }
            }
            catch (Exception)
            {
                // ignore
            }

            // After a failure the view model still comes back, with Date and the other fields left
            // at whatever was set before the exception.
            return res;
        }

        public async Task<IList<AemetPredictionViewModel>> GetNextDaysAEMETPrediction(string locationId, DateTime from,
            DateTime to, CancellationToken cancellationToken)
        {
            var viewmodels = new List<AemetPredictionViewModel>();
            try
            {
                var response = await _aemetService.GetAemetLocationDiaryPrediction(locationId, cancellationToken);
                // The range is inclusive at both ends. A Fecha that does not fit the exact format
                // throws during enumeration, so only the days already added are returned.
                foreach (var day in response.Prediccion.Dia.Where(x =>
                    DateTime.ParseExact(x.Fecha, "yyyy-MM-dd'T'hh:mm:ss", CultureInfo.InvariantCulture) >= from &&
                    DateTime.ParseExact(x.Fecha, "yyyy-MM-dd'T'hh:mm:ss", CultureInfo.InvariantCulture) <= to))
                {
                    var viewmodel = new AemetPredictionViewModel();
                    viewmodel.MaxTemperature =
                        _settingsService.GetPredictionValue(day.Temperatura.Maxima.ToDoubleString(), "AirTemp",
                            "CELSIUS_DEGREE");
                    viewmodel.Date =
                        DateTime.ParseExact(day.Fecha, "yyyy-MM-dd'T'hh:mm:ss", CultureInfo.InvariantCulture);
                    viewmodel.MinTemperature =
                        _settingsService.GetPredictionValue(day.Temperatura.Minima.ToDoubleString(), "AirTemp",
                            "CELSIUS_DEGREE");

                    // The half-day sky states are picked by the Periodo labels "00-12" and
                    // "12-24". A missing label leaves that half null.
                    var firstHaldPrediction =
                        day.EstadoCielo.FirstOrDefault(x => x.Periodo == "00-12");

                    if (firstHaldPrediction != null)
                    {
                        viewmodel.FirstHalfSkyPrediction = new SkyPrediction(firstHaldPrediction.Value,
                            firstHaldPrediction.Descripcion);
                    }

                    var secondHaldPrediction =
                        day.EstadoCielo.FirstOrDefault(x => x.Periodo == "12-24");

                    if (secondHaldPrediction != null)
                    {
                        viewmodel.SecondHalfSkyPrediction = new SkyPrediction(secondHaldPrediction.Value,
                            secondHaldPrediction.Descripcion);
                    }

                    viewmodels.Add(viewmodel);
                }
            }
            catch (Exception)
            {
                // ignore
            }

            // The list keeps the order of the days in the response.
            return viewmodels;
        }
    }
}
