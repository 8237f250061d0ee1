/*
 * Wraps an injected API client to fetch locations, alerts, predictions, station data, charts and
 * time zones, and reshapes the raw responses into model lists. The prediction methods turn the
 * location type into "harbor" or "city", fetch a JSON string, and then either deserialize it whole
 * or walk its top-level properties, where each key is a timestamp and each value is an array whose
 * first element becomes one prediction. The zone list, the station zeros list and the time zones
 * are stored in instance fields once a non-null result arrives, and later calls reuse them.
 * Station enrichment and hourly predictions read from these caches. Wind alert and station-zone
 * lookups rethrow TaskCanceledException, but any other failure gives null values instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Contracts.Services;
using obsaVel.Helpers;
using obsaVel.Models;
using obsaVel.Models.Api.Predictions;
using obsaVel.Models.Api.Locations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Splat;

namespace obsaVel.Services
{
    public class SimoService : ISimoService
    {
        private readonly ISimoApi _obsavelApi;
        /// <summary>
        /// A null value means the list is not loaded yet or the last fetch returned nothing, so
        /// GetZoneInfoList asks the API again.
        /// </summary>
        private List<SubZoneInfo> ZoneInfoList;
        private List<StationZerosInfo> StationsZerosList;
        private TimeZones _timeZones;

        /// <summary>
        /// When no client is passed in, one is resolved from Splat's service locator.
        /// </summary>
        public SimoService(ISimoApi marApi = null, IAemetService aemetService = null)
        {
            _obsavelApi = marApi ?? Locator.Current.GetService<ISimoApi>();
        }

        /// <summary>
        /// Each entry is tagged with its LocationType before the lists are merged, because the
        /// three lists arrive separately. The result holds beaches, then cities, then harbors. A
        /// null response gives an empty list, and a null sublist is skipped.
        /// </summary>
        public async Task<List<BaseLocation>> GetLocations(CancellationToken cancellationToken)
        {
            var locations = await _obsavelApi.GetLocations(cancellationToken).ConfigureAwait(false);
            List<BaseLocation> allLocations = new List<BaseLocation>();
            if (locations == null) { return allLocations; }
            locations.Beaches?.ForEach(x => x.LocationType = LocationType.Beach);
            locations.Cities?.ForEach(x => x.LocationType = LocationType.City);
            locations.Harbors?.ForEach(x => x.LocationType = LocationType.Harbor);
            if (locations.Beaches != null)
                allLocations.AddRange(locations.Beaches);

            if (locations.Cities != null)
                allLocations.AddRange(locations.Cities);

            if (locations.Harbors != null)
                allLocations.AddRange(locations.Harbors);
            return allLocations;
        }

        public Task<Alerts> Alerts(CancellationToken cancellationToken, string lang)
        {
            return _obsavelApi.Alerts(cancellationToken, lang);
        }

        public async Task<SeaStatusExtendedResponse> GetSeaStatusExtendedPredictions(LocationType locationType, string locationId, string lang, CancellationToken cancellationToken)
        {
            // Harbor maps to "harbor", and every other type, Beach included, maps to "city".
            string strLocationType = "";
            if (locationType == LocationType.Harbor) strLocationType = "harbor";
            else strLocationType = "city";

            var responseString = await _obsavelApi.GetPredictions(strLocationType, locationId, lang, "extendedInfo", cancellationToken).ConfigureAwait(false);
   
            SeaStatusExtendedResponse seastatusResponse = JsonConvert.DeserializeObject<SeaStatusExtendedResponse>(responseString);

            // Each station gets its subzone id and name, its zone id and its zeros record, matched
            // where Code equals the station Id. The list is then sorted by Id.
            if (seastatusResponse.Stations != null && seastatusResponse.Stations.Count > 0)
            {
                List<StationZerosInfo> zeros = await GetStationsZerosInfo(cancellationToken).ConfigureAwait(false);
                foreach (var station in seastatusResponse.Stations)
                {
                    // Awaited one station at a time, so there is one detail request per station. A
                    // failed lookup sets null fields on that station instead of stopping the loop.
                    var tuple = await GetStationZoneIdAndZoneName(station.Id, cancellationToken);
                    station.SubZoneId = tuple.subZoneId;
                    station.SubZoneName = tuple.subzone?.Name;
                    station.ZoneId = tuple.subzone?.ZoneId;
                    station.ZerosInfo = zeros?.FirstOrDefault(x => x.Code == station.Id);
                }
                seastatusResponse.Stations = seastatusResponse.Stations.OrderBy(x => x.Id).ToList();
            }

            return seastatusResponse;
        }

        public async Task<List<DailyExtendedPrediction>> GetDailyExtendedPredictions(LocationType locationType, string locationId, string lang, CancellationToken cancellationToken)
        {
            List<DailyExtendedPrediction> response = new List<DailyExtendedPrediction>();
            string strLocationType = "";
            if (locationType == LocationType.Harbor) strLocationType = "harbor";
            else strLocationType = "city";

            var responseString = await _obsavelApi.GetPredictions(strLocationType, locationId, lang, "daily_extended", cancellationToken).ConfigureAwait(false);
            // The response is an object keyed by timestamp strings. For {"k1":[a,b],"k2":[]} only
            // a is kept, dated from "k1", and "k2" is skipped because its array has no first
            // element. The output follows the JSON property order.
            JObject o = JObject.Parse(responseString);
            foreach (var item in o)
            {
                DailyExtendedPrediction p = o.GetValue(item.Key)?.ToObject<DailyExtendedPrediction[]>()?.FirstOrDefault();
                if (p != null)
                {

                    p.PredictionDate = DateTimeHelper.GetDateTimeFromUtc(item.Key);
                    response.Add(p);
                }
            }

            return response;
        }

        public async Task<List<HourlyPrediction>> GetHourlyPredictions(LocationType locationType, string locationId, string lang, string seaLevelStationId, CancellationToken cancellationToken)
        {
            List<HourlyPrediction> response = new List<HourlyPrediction>();
            string strLocationType = "";
            if (locationType == LocationType.Harbor) strLocationType = "harbor";
            else strLocationType = "city";

            var responseString = await _obsavelApi.GetPredictions(strLocationType, locationId, lang, "hourly", cancellationToken).ConfigureAwait(false);
            JObject o = JObject.Parse(responseString);

            // Both lookups run before the loop, so every entry reuses them. The wind alert list is
            // null when its fetch failed.
            List<StationZerosInfo> zerosList = await GetStationsZerosInfo(cancellationToken);
            List<(DateTime predDate, string alert)> windAlertList = await GetWindAlertForecastPredictions(locationId, cancellationToken).ConfigureAwait(false);

            foreach (var item in o)
            {
                var prediction = o.GetValue(item.Key)?.ToObject<HourlyPrediction[]>()?.FirstOrDefault();
                if (prediction != null)
                {

                    prediction.PredictionDate = DateTimeHelper.GetDateTimeFromUtc(item.Key);
                    // The raw key is kept next to the parsed date, so the original timestamp text
                    // stays available.
                    prediction.PredictionDateStringValue = item.Key;
                    // Every prediction gets the same zeros record, the one matched by
                    // seaLevelStationId, or null if there is no match.
                    prediction.ZerosInfo = zerosList?.FirstOrDefault(x => x.Code == seaLevelStationId);
                    if (windAlertList != null)
                    {
                        // On a list of value tuples, FirstOrDefault returns a default tuple when
                        // no timestamp matches, so WindAlert becomes null and nothing throws.
                        var alert = windAlertList.FirstOrDefault(x => x.predDate == prediction.PredictionDate);
                        prediction.WindAlert = alert.alert;
                    }
                    response.Add(prediction);
                }
            }

            return response;
        }

        /// <summary>
        /// Makes two chained calls: the location points give the Siwana value, which then selects
        /// the wind alert forecast. Each forecast row is a list of strings, with the timestamp at
        /// [0] and the alert at [1]. Rows with fewer than two items are skipped.
        /// </summary>
        private async Task<List<(DateTime predDate, string alert)>> GetWindAlertForecastPredictions(string locationId, CancellationToken cancellationToken)
        {
            try
            {
                List<(DateTime predDate, string alert)> response = new List<(DateTime predDate, string alert)>();
                LocationPointsResponse pointDetailResponseContent = await _obsavelApi.GetLocationPoints(locationId, cancellationToken).ConfigureAwait(false);
                WindAlertForecastResponse content = await _obsavelApi.GetWindAlertForecast(pointDetailResponseContent.Content.Siwana, cancellationToken).ConfigureAwait(false);
                foreach (IList<string> strings in content.Content)
                {
                    if (strings != null && strings.Count > 1)
                    {
                        DateTime predDate = DateTimeHelper.GetDateTimeFromUtc(strings[0]);  
                        string alert = strings[1];
                        response.Add((predDate, alert));
                    }
                }

                return response;
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                // Any failure other than TaskCanceledException ends here, a null Content included,
                // so callers must treat null as "no alerts".
                return null;
            }
        }

        /// <summary>
        /// Reads the subzone id from the station detail and looks it up by Id in the cached zone
        /// list. If the id is not in the list, the id is still returned together with a null
        /// subzone.
        /// </summary>
        private async Task<(string subZoneId, SubZoneInfo subzone)> GetStationZoneIdAndZoneName(string stationId, CancellationToken cancellationToken)
        {
            try
            {
                var result = await _obsavelApi.GetStationDetail(stationId, cancellationToken);
                if (result?.Content != null)
                {
                    string subzoneId = result.Content.Subzone;
                    var zones = await GetZoneInfoList(cancellationToken);
                    return (subzoneId, zones?.FirstOrDefault(x => x.Id == subzoneId));
                }
            }
            catch (TaskCanceledException)
            {
                throw;
            }
            catch (Exception)
            {
                return (null, null);
            }


            // Reached when the detail or its Content is null.
            return (null, null);
        }

        public Task<PredictionStationInfoServiceResponse> GetPredictionStationsInfo(string locationId, string lang, CancellationToken cancellationToken)
        {
            return _obsavelApi.GetPredictionStationsInfo(locationId, lang, cancellationToken);
        }

        /// <summary>
        /// Returns true only when the text parses as a JSON object and converts to T. A JSON array
        /// or any exception gives false.
        /// </summary>
        public static bool CanCastObject<T>(string json)
        {
            try
            {
                JObject.Parse(json).ToObject<T>();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Any type not listed gives an empty string.
        /// </summary>
        private string ConvertLocationType(LocationType locationType)
        {
            string result = "";
            switch (locationType)
            {
                case LocationType.Beach:
                    result = "beach";
                    break;
                case LocationType.Harbor:
                    result = "harbor";
                    break;
                case LocationType.City:
                    result = "city";
                    break;
            }

            return result;
        }

        public async Task<List<SubZoneInfo>> GetZoneInfoList(CancellationToken cancellationToken)
        {
            // The fetch is repeated while the stored list is still null, for example when the API
            // returned no content.
            if (ZoneInfoList == null)
            {
                var serviceResponse = await _obsavelApi.GetZoneInfoList(cancellationToken);
                ZoneInfoList = serviceResponse?.Content?.ToList();
            }

            return ZoneInfoList;
        }

        /// <summary>
        /// Lazily loads the datum list in the same way as GetZoneInfoList. Both
        /// GetSeaStatusExtendedPredictions and GetHourlyPredictions rely on it.
        /// </summary>
        public async Task<List<StationZerosInfo>> GetStationsZerosInfo(CancellationToken cancellationToken)
        {
            if (StationsZerosList == null)
            {
                var serviceResponse = await _obsavelApi.GetStationsDatum(cancellationToken).ConfigureAwait(false);
                StationsZerosList = serviceResponse?.Content?.ToList();
            }

            return StationsZerosList;
        }

        public Task<GraphicResponseNew> GetLocationChart(string locationId, CancellationToken cancellationToken)
        {
            return _obsavelApi.GetLocationChart(locationId, cancellationToken);
        }

        /// <summary>
        /// Stores response.Content. If that is null, the next call fetches again.
        /// </summary>
        public async Task<TimeZones> GetTimezones(CancellationToken cancellationToken)
        {
            if (_timeZones == null)
            {
                var response = await _obsavelApi.GetTimeZones(cancellationToken);
                _timeZones = response.Content;
            }

            return _timeZones;
        }
    }
}
