/*
 * Fetches forecasts and station lists from the AEMET service in two steps: a first API call
 * returns a response whose Datos string ends in an id, and GetData passes that last path segment
 * back to the API and deserializes the returned JSON into the requested type. Each public method
 * runs its work through Task.Run with the caller's token and rethrows any failure as
 * AemetException.
 */
using obsaVel.Contracts;
using obsaVel.Models;
using obsaVel.Models.Aemet.Diary;
using System;
using Newtonsoft.Json;
using Splat;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using obsaVel.Models.Aemet.Hourly;

namespace obsaVel.Services
{
    public class AemetService : IAemetService
    {
        private readonly IAemetApi _api;

        public AemetService(IAemetApi aemetApi = null)
        {
            // A client passed in takes precedence; otherwise the one registered with Splat's
            // locator is used.
            _api = aemetApi ?? Locator.Current.GetService<IAemetApi>();
        }

        public async Task<AemetLocationDiaryPredictionResponse> GetAemetLocationDiaryPrediction(string locationId, CancellationToken cancellationToken)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    // Adds a single leading zero to ids shorter than five characters, so "8019"
                    // becomes "08019" but "801" only becomes "0801".
                    if (locationId.Length < 5)
                    {
                        locationId = "0" + locationId;
                    }

                    var result = await _api.GetLocationDiaryPrediction(locationId, ApiCommon.AemetApiKey, cancellationToken);

                    var data = await GetData<AemetLocationDiaryPredictionResponse[]>(result.Datos, cancellationToken);

                    // The payload is a JSON array; only its first element is returned, or null
                    // when the array is empty or nothing was deserialized.
                    return data?.FirstOrDefault();
                }, cancellationToken);
            }
            catch (Exception e)
            {
                // Only the message is kept, so the original exception type and stack trace are
                // lost; cancellation and null ids also surface as AemetException.
                throw new AemetException(e.Message);
            }
        }

        public async Task<AemetLocationHourlyPredictionResponse> GetAemetLocationHourlyPrediction(string locationId, CancellationToken cancellationToken)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    if (locationId.Length < 5)
                    {
                        // Same one-zero padding rule as the daily forecast.
                        locationId = "0" + locationId;
                    }

                    var result = await _api.GetLocationHourlyPrediction(locationId, ApiCommon.AemetApiKey, cancellationToken);

                    var data = await GetData<AemetLocationHourlyPredictionResponse[]>(result.Datos, cancellationToken);

                    return data?.FirstOrDefault();
                }, cancellationToken);
            }
            catch (Exception e)
            {
                throw new AemetException(e.Message);
            }
        }

        public async Task<List<AemetStation>> GetStations(CancellationToken cancellationToken)
        {
            try
            {
                return await Task.Run(async () =>
                {
                    var result = await _api.GetStations(ApiCommon.AemetApiKey, cancellationToken);

                    // The whole list is returned rather than one element.
                    var stations = await GetData<List<AemetStation>>(result.Datos, cancellationToken);

                    return stations;
                }, cancellationToken);
            }
            catch (Exception e)
            {
                throw new AemetException(e.Message);
            }
        }

        private async Task<T> GetData<T>(string uri, CancellationToken cancellationToken)
        {
            var apiResult = await _api.GetValue(GetId(uri), cancellationToken);

            return JsonConvert.DeserializeObject<T>(apiResult);
        }

        private string GetId(string uri)
        {
            var uriSplit = uri.Split('/');

            // Takes the text after the last slash, so "a/b/c" yields "c"; a trailing slash yields
            // an empty id.
            return uriSplit[uriSplit.Length - 1];
        }
    }

    public class AemetException : Exception
    {
        public AemetException(string message) : base(message)
        {

        }
    }
}
