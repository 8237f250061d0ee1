/*
 * Serves sea-status data from one cached Alerts object, fetched through the API service in the
 * language chosen in the session. Every public method first calls GetAlerts, which calls the API
 * only when nothing is cached or a refresh is forced. So only RealTime with forceUpdate true can
 * replace a value that is already loaded. Predictions and DatesPredictions each return three
 * index-aligned entries for Surf or SeaLevel, and RealTime also handles Both. Zone data is passed
 * through the zone image service and then ZoneImages.CreateZoneImages to produce lists of strings.
 */
using obsaVel.Contracts;
using obsaVel.Contracts.Services;
using obsaVel.Extensions;
using obsaVel.Locales;
using obsaVel.Models;
using Splat;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace obsaVel.Managers
{
    public class SeaStatusManager : ISeaStatusManager
    {
        private readonly ISimoService _api;
        private readonly IZoneImageService _zoneImageService;
        private readonly ISessionManager _sessionManager;

        /// <summary>
        /// Cache shared by all public methods for the life of this instance. It stays null until
        /// the API returns a value, so a null result makes the next call fetch again. A forced
        /// fetch overwrites it.
        /// </summary>
        Alerts _alerts = null;

        /// <summary>
        /// Each dependency left null is resolved from Splat's Locator.Current, and passing an
        /// instance overrides that lookup.
        /// </summary>
        public SeaStatusManager(ISimoService api = null, IZoneImageService zoneImageService = null, ISessionManager sessionManager = null)
        {
            _api = api ?? Locator.Current.GetService<ISimoService>();
            _zoneImageService = zoneImageService ?? Locator.Current.GetService<IZoneImageService>();
            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
        }

        public async Task<string> GetUpdateInfo(bool isPrediction, int position, CancellationToken cancellationToken)
        {
            var alerts = await GetAlerts(false, cancellationToken);
            if (alerts == null)
                return "";

            // The live form appends time and a GMT suffix, so Date D and Time T become "D T GMT"
            // inside updatedFormat. The prediction form uses the date alone, and a null date
            // becomes an empty string. No cached alerts at all gives an empty string.
            if (!isPrediction)
                return string.Format(SeaStatusLocal.updatedFormat, alerts.Date + " " + alerts.Time + " GMT");
            else
                return string.Format(SeaStatusLocal.updatedFormat, (alerts.Date ?? ""));
        }

        public async Task<IList<IList<string>>> Predictions(PredictionLevel level, CancellationToken cancellationToken)
        {
            var alerts = await GetAlerts(false, cancellationToken);

            // Any other level, such as Both, falls through to return null.
            switch (level)
            {
                case PredictionLevel.Surf:
                    {
                        var preds = new List<IList<string>>();

                        // Slots are added in the order One, Two, Three, so index 0 is always the
                        // first prediction. A missing alerts or Preds passes null to GetSurf.
                        preds.Add(ZoneImages.CreateZoneImages(_zoneImageService.GetSurf(alerts?.Preds?.PredictionOne)));
                        preds.Add(ZoneImages.CreateZoneImages(_zoneImageService.GetSurf(alerts?.Preds?.PredictionTwo)));
                        preds.Add(ZoneImages.CreateZoneImages(_zoneImageService.GetSurf(alerts?.Preds?.PredictionThree)));

                        return preds;
                    }

                case PredictionLevel.SeaLevel:
                    {
                        var preds = new List<IList<string>>();

                        preds.Add(ZoneImages.CreateZoneImages(_zoneImageService.GetSeaLevel(alerts?.Preds?.PredictionOne)));
                        preds.Add(ZoneImages.CreateZoneImages(_zoneImageService.GetSeaLevel(alerts?.Preds?.PredictionTwo)));
                        preds.Add(ZoneImages.CreateZoneImages(_zoneImageService.GetSeaLevel(alerts?.Preds?.PredictionThree)));

                        return preds;
                    }
            }
            return null;
        }

        public async Task<List<string>> DatesPredictions(PredictionLevel level, CancellationToken cancellationToken)
        {
            var alerts = await GetAlerts(false, cancellationToken);

            switch (level)
            {
                case PredictionLevel.Surf:
                    {
                        var preds = new List<string>();

                        // Index i here matches index i of the Predictions result for the same
                        // level, and entries may be null.
                        preds.Add(alerts?.Preds?.PredictionOneSurfDate);
                        preds.Add(alerts?.Preds?.PredictionTwoSurfDate);
                        preds.Add(alerts?.Preds?.PredictionThreeSurfDate);

                        return preds;
                    }

                case PredictionLevel.SeaLevel:
                    {
                        var preds = new List<string>();

                        preds.Add(alerts?.Preds?.PredictionOneSeaLevelfDate);
                        preds.Add(alerts?.Preds?.PredictionTwoSeaLevelfDate);
                        preds.Add(alerts?.Preds?.PredictionThreeSeaLevelfDate);

                        return preds;
                    }
            }
            return null;
        }

        public async Task<IList<string>> RealTime(PredictionLevel type, bool forceUpdate, CancellationToken cancellationToken)
        {
            var alert = await GetAlerts(forceUpdate, cancellationToken);

            switch (type)
            {
                case PredictionLevel.Surf:
                    return ZoneImages.CreateZoneImages(_zoneImageService.GetSurf(alert.Now));
                case PredictionLevel.SeaLevel:
                    return ZoneImages.CreateZoneImages(_zoneImageService.GetSeaLevel(alert.Now));
                // Both is handled only here and uses the combined zone data.
                case PredictionLevel.Both:
                    return ZoneImages.CreateZoneImages(_zoneImageService.GetCombined(alert.Now));
            }
            return null;
        }

        public async Task<string> GetMessage(CancellationToken cancellationToken)
        {
            var alerts = await GetAlerts(false, cancellationToken);
            // Turns the HTML non-breaking-space entity into a plain space. The result is null when
            // there are no alerts or no message.
            return alerts?.Message?.Replace("&nbsp;", " ");
        }

        private async Task<Alerts> GetAlerts(bool force, CancellationToken cancellationToken)
        {
            // The two-letter ISO name of this culture, for example "es", is what the API receives.
            var lang = _sessionManager?.GetSelectedLanguage().ToCultureInfo();
            
            // Single | evaluates both bool operands, but the outcome matches ||: fetch when the
            // cache is empty or force is set.
            if (_alerts == null | force)
                _alerts = await _api.Alerts(cancellationToken, lang.TwoLetterISOLanguageName);

            return _alerts;
        }
    }
}
