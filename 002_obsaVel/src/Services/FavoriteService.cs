using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Contracts.Services;
using obsaVel.Extensions;
using obsaVel.Models;
using ReactiveUI;
using Splat;

namespace obsaVel.Services
{
    /// <summary>
    /// Favourites are the session's favourite locations; a refresh reads the place's SIMO
    /// extendedInfo and converts it to the user's units as the place detail cards do. LastUpdate
    /// (UTC, shown with "GMT") is kept in Settings.LastUpdate and raises a change so the
    /// favourites header follows it.
    /// </summary>
    public class FavoriteService : ReactiveObject, IFavoriteService
    {
        private readonly ISessionManager _sessionManager;
        private readonly ISimoService _simoService;
        private readonly ISettingsService _settingsService;
        private DateTime _lastUpdate;

        public FavoriteService(ISessionManager sessionManager = null, ISimoService simoService = null, ISettingsService settingsService = null)
        {
            _sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
            _simoService = simoService ?? Locator.Current.GetService<ISimoService>();
            _settingsService = settingsService ?? Locator.Current.GetService<ISettingsService>();
            _lastUpdate = _settingsService.LoadSettings().LastUpdate;
        }

        public DateTime LastUpdate
        {
            get { return _lastUpdate; }
            private set
            {
                this.RaiseAndSetIfChanged(ref _lastUpdate, value);
                // Refreshes end on pool threads; the lock is the one SessionManager saves under.
                lock (_settingsService)
                {
                    var settings = _settingsService.LoadSettings();
                    settings.LastUpdate = value;
                    _settingsService.SaveSettings(settings);
                }
            }
        }

        public IEnumerable<FavoriteItem> GetFavorites()
        {
            return _sessionManager.GetFavoriteLocations().Select(x => x.MapToFavorite()).ToList();
        }

        /// <summary>
        /// Wind speed arrives in km/h, heights in metres; the sea height is taken to the mean level
        /// with the zeros of the station that measured it. Both angles are left raw: the favourite
        /// cell rotates the wave angle and draws the wind's as SIMO gives it, where it goes.
        /// </summary>
        public async Task<FavoriteItem> GetUpdatedFavorite(BaseLocation location, CancellationToken cancellationToken)
        {
            var lang = _sessionManager.GetSelectedLanguage().ToCultureInfo().TwoLetterISOLanguageName;
            var response = await _simoService.GetSeaStatusExtendedPredictions(location.LocationType, location.Key, lang, cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();

            var favorite = location.MapToFavorite();

            var alert = response?.Alert?.FirstOrDefault();
            if (alert != null)
            {
                favorite.WindAlert = alert.Wind;
                favorite.WaveAlert = alert.Surf;
                favorite.SeaHeightAlert = alert.SeaLevel;
            }

            var wind = response?.Wind?.FirstOrDefault();
            if (wind != null)
            {
                favorite.WindSpeed = _settingsService.GetPredictionValue(wind.VvMd, "WindSpeed", "KILOMETER_PER_HOUR");
                favorite.WindDegree = wind.DvMd.DoubleTryParse();
            }

            var swell = response?.Swell?.FirstOrDefault();
            if (swell != null)
            {
                favorite.WaveHeight = _settingsService.GetPredictionValue(swell.Hm0, "Hm0", "METER");
                favorite.WaveDegree = swell.Dmd.DoubleTryParse();
            }

            var level = response?.Level?.FirstOrDefault();
            if (level != null)
            {
                var station = response.Stations?.FirstOrDefault(x => x.Id == level.Station);
                var seaLevel = _settingsService.GetSealLevelReferenceValue(level.Nivel, station?.ZerosInfo, SeaLevelReference.NivelMedio);
                if (seaLevel.Ammount.HasValue)
                    favorite.SeaHeight = _settingsService.GetPredictionValue(seaLevel.Ammount.Value.ToDoubleString(), "SeaLevel", "METER");
            }

            LastUpdate = DateTime.UtcNow;
            return favorite;
        }
    }
}
