/*
 * Exposes the view models for the main sections. Each property builds a new instance on every
 * read, so two reads return different objects with separate state.
 */
using Xamarin.Forms;
using obsaVel.Locales;

namespace obsaVel.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        public SeaStatusViewModel SeaStatus => new SeaStatusViewModel();

        public PlacesViewModel Places => new PlacesViewModel();

        public FavoritesViewModel Favorites => new FavoritesViewModel();

        public MapsViewModel Maps => new MapsViewModel();

        public OptionsViewModel Options => new OptionsViewModel();

        public MainViewModel() : base()
        {
            // Local resources
            ResourceManager = SettingsLocal.ResourceManager;
        }
    }
}
