/*
 * Holds session-level user state: the tutorial flag, favourite locations, nearby places and
 * asynchronously fetched zone info and locations. It also provides get/set pairs for user type,
 * language, initial view, display units, map type and sea level reference. Unit preferences are
 * plain strings, while the other choices are enums.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using obsaVel.Models;

namespace obsaVel.Contracts
{
    public interface ISessionManager
    {
        void SetTutorialDone(bool done);

        void SetFavorite(BaseLocation location, bool isFavorite);
        /// <summary>
        /// Returns bare BaseLocation values, unlike IGeolocationFinderService, which pairs each
        /// location with a double.
        /// </summary>
        IEnumerable<BaseLocation> GetNearPlaces(BaseLocation userPosition, List<BaseLocation> locations);
        Task<List<SubZoneInfo>> GetZoneInfoList(CancellationToken cancellationToken);
        Task<List<BaseLocation>> GetLocations(CancellationToken cancellationToken);

        /// <summary>
        /// Synchronous, unlike GetLocations, so it takes no CancellationToken.
        /// </summary>
        List<BaseLocation> GetFavoriteLocations();

        UserType GetUserType();
        void SetUserType(UserType userType);

        SupportedLanguages GetSelectedLanguage();
        void SetSelectedLanguage(SupportedLanguages language);

        InitialView GetInitialView();
        void SetInitialView(InitialView initialView);

        /// <summary>
        /// Each unit getter returns a string, and each matching setter takes a string of the same
        /// kind.
        /// </summary>
        string GetWindVelocityUnit();
        void SetWindVelocityUnit(string unit);

        string GetSeaLevelHeightUnit();
        void SetSeaLevelHeightUnit(string unit);

        string GetSeaTemperatureUnit();
        void SetSeaTemperatureUnit(string unit);

        string GetWindTemperatureUnit();
        void SetWindTemperatureUnit(string unit);

        string GetSurfHeightUnit();
        void SetSurfLevelHeightUnit(string unit);

        MapType GetMapType();
        void SetMapType(MapType mapType);

        SeaLevelReference GetSeaLevelReference();
        void SetSeaLevelReference(SeaLevelReference seaLevelReference);

        /// <summary>
        /// A read-only list of the SeaLevelReference choices available to callers.
        /// </summary>
        IList<SeaLevelReference> SeaLevelReferenceValues { get; }
    }
}
