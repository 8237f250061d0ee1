using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts.Services;
using obsaVel.Helpers;
using Splat;

namespace obsaVel.Services
{
    /// <summary>
    /// Reads the last day of CMA readings of the place's four stations (one station_data request
    /// each, `params` listing the tags in the order of the row values) and merges them into one
    /// CmaPrediction per reading time, newest first. A station without an id is not asked.
    /// </summary>
    public class CmaService : ICmaService
    {
        private static readonly TimeSpan Period = TimeSpan.FromHours(24);

        private readonly ICmaApi _cmaApi;
        private readonly ISimoService _simoService;

        public CmaService(ICmaApi cmaApi = null, ISimoService simoService = null)
        {
            _cmaApi = cmaApi ?? Locator.Current.GetService<ICmaApi>();
            _simoService = simoService ?? Locator.Current.GetService<ISimoService>();
        }

        /// <summary>
        /// Sea level comes in metres over CeroRedmar, with the zeros of its station; wind speed in
        /// m/s; directions in degrees; heights in metres; water temperature in °C.
        /// </summary>
        public async Task<List<CmaPrediction>> GetCurrentValues(string surfStation, string temperatureStation, string seaLevelStation, string windSpeedStation, CancellationToken cancellationToken)
        {
            var reads = new List<(string Station, string Params, Action<CmaPrediction, string[]> Fill)>
            {
                (surfStation, "Hm0,MeanDir", (p, v) => { p.SurfHeight = v[0]; p.SurfDirection = v[1]; }),
                (temperatureStation, "WaterTemp", (p, v) => p.WaterTemp = v[0]),
                (seaLevelStation, "SeaLevel", (p, v) => p.SeaLevel = v[0]),
                (windSpeedStation, "WindSpeed,WindDir", (p, v) => { p.WindSpeed = v[0]; p.WindDirection = v[1]; }),
            }.Where(x => !string.IsNullOrEmpty(x.Station)).ToList();

            var to = DateTime.UtcNow;
            var toDate = to.ToString(DateTimeHelper.WireFormat, CultureInfo.InvariantCulture);
            var fromDate = (to - Period).ToString(DateTimeHelper.WireFormat, CultureInfo.InvariantCulture);
            var responses = await Task.WhenAll(reads.Select(x => _cmaApi.GetStationData(x.Params, x.Station, fromDate, toDate, cancellationToken)));

            var zerosInfo = string.IsNullOrEmpty(seaLevelStation) ? null
                : (await _simoService.GetStationsZerosInfo(cancellationToken))?.FirstOrDefault(x => x.Code == seaLevelStation);

            var predictions = new Dictionary<DateTime, CmaPrediction>();
            for (int i = 0; i < reads.Count; i++)
            {
                var valueCount = reads[i].Params.Split(',').Length;
                foreach (var row in responses[i]?.Content ?? new List<IList<object>>())
                {
                    var date = row?.Count > valueCount ? ReadDate(row[0]) : DateTime.MinValue;
                    if (date == DateTime.MinValue)
                        continue;
                    if (!predictions.TryGetValue(date, out var prediction))
                        predictions[date] = prediction = new CmaPrediction { Date = date, ZerosInfo = zerosInfo };
                    reads[i].Fill(prediction, row.Skip(1).Select(x => x == null ? null : Convert.ToString(x, CultureInfo.InvariantCulture)).ToArray());
                }
            }
            return predictions.Values.OrderByDescending(x => x.Date).ToList();
        }

        // Newtonsoft may already have read the date string as a DateTime.
        private static DateTime ReadDate(object value)
        {
            return value is DateTime date ? DateTime.SpecifyKind(date, DateTimeKind.Utc) : DateTimeHelper.GetDateTimeFromUtc(value as string);
        }
    }
}
