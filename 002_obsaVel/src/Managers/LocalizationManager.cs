/*
 * Holds the app's current culture. Setting it pushes the new culture to each resource class's
 * Culture and to the calling thread's culture and UI culture, so later resource lookups and
 * formatting on that thread use it. The initial value is not applied to the resource classes until
 * the setter runs.
 */
using System.Globalization;
using System.Threading;
using obsaVel.Contracts.Managers;
using obsaVel.Locales;

namespace obsaVel.Managers
{
    public class LocalizationManager : ILocalizationManager
    {
        public CultureInfo CurrentCultureInfo
        {
            get => _currentCultureInfo;
            set
            {
                _currentCultureInfo = value;

                AemetLocal.Culture = value;
                ApplicationLocal.Culture = value;
                ConfigurationLocal.Culture = value;
                FavoritesLocal.Culture = value;
                FavoritesLocal.Culture = value;
                GraphicsLocal.Culture = value;
                HelpLocal.Culture = value;
                InfoPopupLocal.Culture = value;
                MapsLocal.Culture = value;
                OptionsLocal.Culture = value;
                PlaceDetailCurrentStatus.Culture = value;
                PlaceDetailLocal.Culture = value;
                PlacesDetailPrediction.Culture = value;
                PlacesLocal.Culture = value;
                SeaStatusLocal.Culture = value;
                SettingsLocal.Culture = value;

                // Only the thread that runs the setter changes its culture; other threads keep
                // theirs.
                Thread.CurrentThread.CurrentCulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
            }
        }

        private CultureInfo _currentCultureInfo = CultureInfo.InstalledUICulture;
    }
}
