/*
 * Fills the Splat service locator that the app resolves from. ReactiveUI's own Xamarin.Forms
 * registrations go in first, then the app's services, managers and API clients, then one view per
 * view model. Services registered with RegisterLazySingleton are built once, on first lookup, and
 * shared after that. Those registered with Register get a new instance on every lookup. Each view
 * registration maps an IViewFor<TViewModel> to a page type, which is how ReactiveUI's view locator
 * finds the page for a view model. Everything must be registered before the first lookup, so the
 * bootstrapper has to run before any page or service is resolved.
 */
using Splat;
using obsaVel.ViewModels;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaVel.Managers;
 
namespace obsaVel
{
    public class AppBootstrapper
    {
        /// <summary>
        /// ReactiveUI's defaults are registered first so the app's registrations come after them.
        /// When a type has more than one registration, Splat returns the latest one.
        /// </summary>
        public AppBootstrapper()
        {
            ReactiveUI.XamForms.XamFormsRegistration.Register(Locator.CurrentMutable);
            InitServices();
            InitViews();
        }
 
        /// <summary>
        /// None of these lambdas runs here. Each one runs on the first request for its contract
        /// type, or on every request for plain Register, so the order of these lines does not
        /// decide the order in which objects are built.
        /// </summary>
        void InitServices()
        {
			// Services
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.NavigationService(), typeof(Contracts.INavigationService));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.SettingsService(), typeof(Contracts.ISettingsService));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.SimoService(), typeof(Contracts.Services.ISimoService));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.Api.AemetApi(), typeof(Services.IAemetApi));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.AemetService(), typeof(Contracts.IAemetService));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.CmaService(), typeof(Contracts.Services.ICmaService));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.GeolocationFinderService(), typeof(Contracts.IGeolocationFinderService));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.ZoneImageService(), typeof(Contracts.IZoneImageService));
 
            // Managers
            Locator.CurrentMutable.RegisterLazySingleton(() => new GraphicsManager(), typeof(Contracts.Managers.IGraphicsManager));
            Locator.CurrentMutable.RegisterLazySingleton(() => new PredictionsManager(), typeof(Contracts.IPredictionsManager));
            Locator.CurrentMutable.RegisterLazySingleton(() => new SessionManager(), typeof(Contracts.ISessionManager));
            Locator.CurrentMutable.RegisterLazySingleton(() => new SeaStatusManager(), typeof(Contracts.ISeaStatusManager));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.FavoriteService(), typeof(Contracts.IFavoriteService));

            // Plain Register means every lookup of ILocationDetailService builds a new
            // LocationDetailService, so callers share no state through it.
            Locator.CurrentMutable.Register(() => new Services.LocationDetail.LocationDetailService(), typeof(Contracts.ILocationDetailService));

            // Like the line above, each lookup of these two contracts returns a new object rather
            // than a shared one.
            Locator.CurrentMutable.Register(() => new Services.ConnectivityService(), typeof(Services.IConnectivityService));
            Locator.CurrentMutable.Register(() => new Services.ReportsService(), typeof(Services.IReportsService));

            Locator.CurrentMutable.RegisterLazySingleton(() => new LocalizationManager(), typeof(Contracts.Managers.ILocalizationManager));

            // Any code that resolves HttpClientHandler gets one shared ModernHttpClient
            // NativeMessageHandler, a subclass of HttpClientHandler.
            Locator.CurrentMutable.RegisterLazySingleton((() => new ModernHttpClient.NativeMessageHandler()), typeof(System.Net.Http.HttpClientHandler));
                        
            // API

            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.Api.HttpConnector(), typeof(Services.Api.IHttpConnector));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.Api.SimoApi(), typeof(Services.ISimoApi));
            Locator.CurrentMutable.RegisterLazySingleton(() => new Services.Api.CmaApi(), typeof(Services.ICmaApi));
        }
 
        /// <summary>
        /// Every view is registered with Register, so each resolve for a view model builds a new
        /// page object instead of reusing an earlier one.
        /// </summary>
        void InitViews()
        {
            Locator.CurrentMutable.Register(()=> new Views.TutorialView(), typeof(IViewFor<TutorialViewModel>));
            Locator.CurrentMutable.Register(() => new Views.MainView(), typeof(IViewFor<MainViewModel>));
            Locator.CurrentMutable.Register(() => new Views.SeaStatusView(), typeof(IViewFor<SeaStatusViewModel>));

			Locator.CurrentMutable.Register(() => new Views.PlacesView(), typeof(IViewFor<PlacesViewModel>));
			Locator.CurrentMutable.Register(() => new Views.PlaceDetailView(), typeof(IViewFor<PlaceDetailViewModel>));
            Locator.CurrentMutable.Register(() => new Views.PlaceDetailCurrentStatusView(), typeof(IViewFor<PlaceDetailCurrentStatusViewModel>));
            Locator.CurrentMutable.Register(() => new Views.PlaceDetailPredictionView(), typeof(IViewFor<PlaceDetailPredictionViewModel>));
            Locator.CurrentMutable.Register(() => new Views.FavoritesView(), typeof(IViewFor<FavoritesViewModel>));
            Locator.CurrentMutable.Register(() => new Views.MapsView(), typeof(IViewFor<MapsViewModel>));
            Locator.CurrentMutable.Register(() => new Views.SeaStatusView(), typeof(IViewFor<SeaStatusViewModel>));
            Locator.CurrentMutable.Register(() => new Views.OptionsView(), typeof(IViewFor<OptionsViewModel>));
			Locator.CurrentMutable.Register(() => new Views.ProfilesView(), typeof(IViewFor<ProfilesViewModel>));
            Locator.CurrentMutable.Register(() => new Views.ConfigurationView(), typeof(IViewFor<ConfigurationViewModel>));
            Locator.CurrentMutable.Register(() => new Views.InformationView(), typeof(IViewFor<InformationViewModel>));
            Locator.CurrentMutable.Register(() => new Views.MessagePopupView(), typeof(IViewFor<MessagePopupViewModel>));
			Locator.CurrentMutable.Register(() => new Views.HelpView(), typeof(IViewFor<HelpViewModel>));
            Locator.CurrentMutable.Register(() => new Views.LevelInfoView(), typeof(IViewFor<LevelInfoViewModel>));
        }
    }
}
