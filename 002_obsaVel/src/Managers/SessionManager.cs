/*
 * Keeps the user's choices (tutorial flag, favourites, user type, language, start view, units, map
 * type and sea level reference) by loading the whole Settings object from the settings service on
 * every read and writing it back whole on every change. Locations come from SIMO on first use and
 * are then cached in the instance, while nearness is handed to the geolocation finder. Any
 * dependency not passed to the constructor is resolved from Splat's locator, so tests can pass in
 * their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Contracts.Services;
using obsaVel.Models;
using Splat;

namespace obsaVel.Managers
{
    /// <summary>
    /// Reads every choice from the Settings the settings service keeps and saves them through it
    /// on each change, so they outlive the app. Locations are fetched once and kept in memory.
    /// </summary>
    public class SessionManager : ISessionManager
    {
        private readonly ISettingsService _settingsService;
        private readonly ISimoService _simoService;
        private readonly IGeolocationFinderService _geolocationFinderService;
        /// <summary>
        /// Cache for GetLocations; null until the first fetch.
        /// </summary>
        private List<BaseLocation> _locations;

        public SessionManager(ISettingsService settingsService = null, ISimoService simoService = null, IGeolocationFinderService geolocationFinderService = null)
        {
            _settingsService = settingsService ?? Locator.Current.GetService<ISettingsService>();
            _simoService = simoService ?? Locator.Current.GetService<ISimoService>();
            _geolocationFinderService = geolocationFinderService ?? Locator.Current.GetService<IGeolocationFinderService>();
        }

        /// <summary>
        /// The reference choices offered to the user, in display order.
        /// </summary>
        public IList<SeaLevelReference> SeaLevelReferenceValues { get; } =
            new List<SeaLevelReference> { SeaLevelReference.NivelMedio, SeaLevelReference.CeroHidrografico, SeaLevelReference.CeroRedmar };

        /// <summary>
        /// Each access loads afresh, so a getter sees the last saved value, at the cost of one load
        /// per call.
        /// </summary>
        private Settings Settings => _settingsService.LoadSettings();

        private void Save(Action<Settings> change)
        {
            // Load, change and save run under a lock on the settings service, so two writers can't
            // both load the old settings and drop each other's change; FavoriteService writes
            // LastUpdate under the same lock object.
            lock (_settingsService)
            {
                var settings = Settings;
                change(settings);
                _settingsService.SaveSettings(settings);
            }
        }

        public void SetTutorialDone(bool done) => Save(x => x.TutorialDone = done);

        /// <summary>
        /// Favourites are matched by Key, as the screens that show them do.
        /// </summary>
        public void SetFavorite(BaseLocation location, bool isFavorite)
        {
            Save(x =>
            {
                var favorites = x.Favorites ?? new List<BaseLocation>();
                // Removing by Key before adding keeps a location in the list at most once, and
                // marking an existing favourite again moves it to the end; location must not be
                // null.
                favorites.RemoveAll(f => f.Key == location.Key);
                if (isFavorite)
                    favorites.Add(location);
                x.Favorites = favorites;
            });
        }

        /// <summary>
        /// Unset Favorites gives an empty list rather than null.
        /// </summary>
        public List<BaseLocation> GetFavoriteLocations() => Settings.Favorites?.ToList() ?? new List<BaseLocation>();

        /// <summary>
        /// Nearest first; empty without a user position.
        /// </summary>
        public IEnumerable<BaseLocation> GetNearPlaces(BaseLocation userPosition, List<BaseLocation> locations)
        {
            // The distances are dropped and only the nearest-first order is kept.
            return _geolocationFinderService.GetNearPositions(userPosition, locations).Select(x => x.Item1).ToList();
        }

        public async Task<List<BaseLocation>> GetLocations(CancellationToken cancellationToken)
        {
            // An empty result counts as not cached, so the next call asks SIMO again.
            if (_locations == null || _locations.Count == 0)
                _locations = await _simoService.GetLocations(cancellationToken);
            return _locations;
        }

        public Task<List<SubZoneInfo>> GetZoneInfoList(CancellationToken cancellationToken) => _simoService.GetZoneInfoList(cancellationToken);

        /// <summary>
        /// Each getter and setter pair below round-trips one Settings property through the same
        /// load and Save path.
        /// </summary>
        public UserType GetUserType() => Settings.UserType;
        public void SetUserType(UserType userType) => Save(x => x.UserType = userType);

        public SupportedLanguages GetSelectedLanguage() => Settings.SelectedLanguage;
        public void SetSelectedLanguage(SupportedLanguages language) => Save(x => x.SelectedLanguage = language);

        public InitialView GetInitialView() => Settings.InitialView;
        public void SetInitialView(InitialView initialView) => Save(x => x.InitialView = initialView);

        public string GetWindVelocityUnit() => Settings.WindVelocity;
        public void SetWindVelocityUnit(string unit) => Save(x => x.WindVelocity = unit);

        public string GetSeaLevelHeightUnit() => Settings.SeaLevel;
        public void SetSeaLevelHeightUnit(string unit) => Save(x => x.SeaLevel = unit);

        public string GetSeaTemperatureUnit() => Settings.SeaTemperature;
        public void SetSeaTemperatureUnit(string unit) => Save(x => x.SeaTemperature = unit);

        public string GetWindTemperatureUnit() => Settings.WindTemperature;
        public void SetWindTemperatureUnit(string unit) => Save(x => x.WindTemperature = unit);

        public string GetSurfHeightUnit() => Settings.SurfLevel;
        /// <summary>
        /// The setter and getter names differ, but both use Settings.SurfLevel.
        /// </summary>
        public void SetSurfLevelHeightUnit(string unit) => Save(x => x.SurfLevel = unit);

        public MapType GetMapType() => Settings.MapType;
        public void SetMapType(MapType mapType) => Save(x => x.MapType = mapType);

        public SeaLevelReference GetSeaLevelReference() => Settings.SeaLevelReference;
        public void SetSeaLevelReference(SeaLevelReference seaLevelReference) => Save(x => x.SeaLevelReference = seaLevelReference);
    }
}
