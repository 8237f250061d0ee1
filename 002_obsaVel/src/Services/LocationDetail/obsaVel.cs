/*
 * Gathers the data layer behind the location screens, plus the shared contracts and constants it
 * uses. LocationDetailService forwards each request to an injected manager or service and wraps
 * the returned Task in an observable for reactive callers. AemetApi, CmaApi and SimoApi each build
 * a request URI from a base URL and the arguments, then hand it to the shared IHttpConnector for a
 * typed GET. SimoApi also stores unit lists and unit conversions through ICacheService, which
 * keeps them in CachedData wrappers. The remaining types are a behavior that mirrors the
 * BindingContext of the control it is attached to, along with string constants, enums and service
 * interfaces.
 */
namespace obsaVel.Services.LocationDetail {
    using obsaVel.Contracts;
    using obsaVel.Contracts.Managers;
    using obsaVel.Contracts.Services;
    using obsaVel.Extensions;
    using obsaVel.Models;
    using obsaVel.Models.Api;
    using obsaVel.Models.Api.Predictions;
    using obsaVel.ViewModels;
    using Splat;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Threading.Tasks;
    using System.Threading;
    using System.Threading.Tasks;
    
    
    /// <summary>
    /// Exposes location detail data as observables built from Task-returning collaborators. It
    /// holds no state of its own beyond the four dependencies set in the constructor.
    /// </summary>
    public class LocationDetailService : ILocationDetailService {
        
        private readonly ISimoService _api;
        
        private readonly ICmaService _cmaApiService;
        
        private readonly IGraphicsManager _graphicsManager;
        
        private readonly ISessionManager _sessionManager;
        
        /// <summary>
        /// Any argument left null is taken from Splat's Locator.Current, so tests can inject fakes
        /// while app code can call the parameterless form once the services are registered.
        /// </summary>
        public LocationDetailService(ISimoService api = null, ICmaService cmaApiService = null, IGraphicsManager graphicsManager = null, ISessionManager sessionManager = null) {
            this._api = (api ?? Splat.Locator.Current.GetService<ISimoService>());
            this._cmaApiService = (cmaApiService ?? Splat.Locator.Current.GetService<ICmaService>());
            this._graphicsManager = (graphicsManager ?? Splat.Locator.Current.GetService<IGraphicsManager>());
            this._sessionManager = (sessionManager ?? Splat.Locator.Current.GetService<ISessionManager>());
        }
        
        /// <summary>
        /// Keeps only stations whose Name contains a colon; "Port: North" passes, "Port North" is
        /// dropped. Because the filter is lazy, an item with a null Name throws a
        /// NullReferenceException when the result is enumerated, not when this method is called.
        /// </summary>
        public IEnumerable<StationItem> Stations(IEnumerable<StationItem> stations) {
            return stations.Where(x => x.Name.Contains(":"));
        }
        
        /// <summary>
        /// ToObservable wraps a Task that already exists, so the graphics request starts when this
        /// method runs, not on subscription. The observable emits one value and then completes, or
        /// ends with the task's exception.
        /// </summary>
        public IObservable<IEnumerable<GraphicViewModel>> Graphics(BaseLocation location, CancellationToken cancellationToken, bool isPrediction = false) {
            return _graphicsManager.GetGraphics(location, cancellationToken, isPrediction).ToObservable<System.Collections.Generic.IEnumerable<obsaVel.ViewModels.GraphicViewModel>>();
        }
        
        public IObservable<IEnumerable<CmaPrediction>> CurrentPredictions(string surfStation, string temperatureStation, string seaLevelStation, string windSpeedStation, CancellationToken cancellationToken) {
            // The connector's List<CmaPrediction> is returned as
            // IObservable<IEnumerable<CmaPrediction>> through interface covariance. The four
            // station identifiers are passed through unchanged.
            return _cmaApiService.GetCurrentValues(surfStation, temperatureStation, seaLevelStation, windSpeedStation, cancellationToken).ToObservable<System.Collections.Generic.List<CmaPrediction>>();
        }
        
        public IObservable<IEnumerable<HourlyPrediction>> Predictions(BaseLocation location, string seaLevelStationId, CancellationToken cancellationToken) {
            // Reduces the selected language to a two-letter ISO code, for example "es" or "en". If
            // no session manager was resolved, the null-conditional operator leaves lang null and
            // the request goes ahead without a language.
            var lang = _sessionManager?.GetSelectedLanguage().ToCultureInfo().TwoLetterISOLanguageName;
            // The location supplies both its type and its key, so the caller must pass a non-null
            // location.
            return _api.GetHourlyPredictions(location.LocationType, location.Key, lang, seaLevelStationId, cancellationToken).ToObservable<System.Collections.Generic.List<HourlyPrediction>>();
        }
    }
}
namespace obsaVel.Services.Api {
    using obsaVel.Contracts;
    using obsaVel.Models;
    using obsaVel.Models.Api.Locations;
    using obsaVel.Models.Api.Predictions;
    using obsaVel.Models.CMA;
    using Splat;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    
    
    /// <summary>
    /// Builds AEMET request URIs on top of ApiCommon.AemetBaseUrl and returns the connector's
    /// deserialized result directly, with no caching.
    /// </summary>
    public class AemetApi : IAemetApi {
        
        private readonly IHttpConnector _connector;
        
        private readonly string _baseUrl;
        
        /// <param name="connector">The connector.</param>
        public AemetApi(IHttpConnector connector = null) {
            this._connector = (connector ?? Splat.Locator.Current.GetService<IHttpConnector>());
            this._baseUrl = ApiCommon.AemetBaseUrl;
        }
        
        /// <summary>Gets the location diary prediction.</summary>
        /// <param name="municipio">The municipio.</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of
        /// cancellation.</param>
        /// <returns>The location diary prediction.</returns>
        public Task<AemetBaseResponse> GetLocationDiaryPrediction(string municipio, string apiKey, CancellationToken cancellationToken) {
            // The municipio code is placed in the path and the API key in the query string exactly
            // as given, so both must already be URL-safe.
            var requestUri = $"{_baseUrl}/api/prediccion/especifica/municipio/diaria/{municipio}?api_key={apiKey}";
            return _connector.Get<AemetBaseResponse>(requestUri, cancellationToken);
        }
        
        /// <summary>Gets the location hourly prediction.</summary>
        /// <param name="municipio">The municipio.</param>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of
        /// cancellation.</param>
        /// <returns>The location hourly prediction.</returns>
        public Task<AemetBaseResponse> GetLocationHourlyPrediction(string municipio, string apiKey, CancellationToken cancellationToken) {
            var requestUri = $"{_baseUrl}/api/prediccion/especifica/municipio/horaria/{municipio}?api_key={apiKey}";
            return _connector.Get<AemetBaseResponse>(requestUri, cancellationToken);
        }
        
        /// <summary>Gets the stations.</summary>
        /// <param name="cancellationToken">A cancellation token that can be used by other objects or threads to receive notice of
        /// cancellation.</param>
        /// <returns>The stations.</returns>
        public Task<AemetBaseResponse> GetStations(string apiKey, CancellationToken cancellationToken) {
            var requestUri = $"{_baseUrl}/api/valores/climatologicos/inventarioestaciones/todasestaciones?api_key={apiKey}";
            return _connector.Get<AemetBaseResponse>(requestUri, cancellationToken);
        }
        
        /// <summary>
        /// Unlike the other calls here, this one takes the response as a raw string under the /sh/
        /// path, and it sends no API key.
        /// </summary>
        public Task<string> GetValue(string id, CancellationToken cancellationToken) {
            var requestUri = $"{_baseUrl}/sh/{id}";
            return _connector.Get<string>(requestUri, cancellationToken);
        }
    }
    
    /// <summary>
    /// Client for station time series on the CMA base URL.
    /// </summary>
    public class CmaApi : ICmaApi {
        
        private readonly IHttpConnector _connector;
        
        private readonly string _baseUrl;
        
        /// <param name="connector">The connector.</param>
        public CmaApi(IHttpConnector connector = null) {
            this._connector = (connector ?? Splat.Locator.Current.GetService<IHttpConnector>());
            this._baseUrl = obsaVel.Models.ApiCommon.CMABaseUrl;
        }
        
        public Task<StationDataResponse> GetStationData(string dataKey, string stationId, string fromDate, string toDate, System.Threading.CancellationToken cancellationToken) {
            // The parameter key, station and date bounds go into the query unchanged, so fromDate
            // and toDate must already be in the format the server expects.
            string requestUri = $"{_baseUrl}/app/CMA/adhoc/station_data?station={stationId}&params={dataKey}&from={fromDate}&to={toDate}";
            return _connector.Get<StationDataResponse>(requestUri, cancellationToken);
        }
    }
    
    /// <summary>
    /// Client for the SIMO endpoints. Most methods make a single GET with no retained state; only
    /// GetUnits and UnitConversions go through the cache service.
    /// </summary>
    public class SimoApi : ISimoApi {
        
        private readonly IHttpConnector _connector;
        
        private readonly ICacheService _cache;
        
        private readonly string _baseUrl;
        
        /// <param name="connector">The connector.</param>
        /// <param name="cache">The cache service.</param>
        public SimoApi(IHttpConnector connector = null, ICacheService cache = null) {
            this._connector = (connector ?? Splat.Locator.Current.GetService<IHttpConnector>());
            this._baseUrl = ApiCommon.SimoBaseUrl;
            this._cache = (cache ?? Splat.Locator.Current.GetService<ICacheService>());
        }
        
        public Task<Alerts> Alerts(System.Threading.CancellationToken cancellationToken, string lang) {
            string requestUri = $"{_baseUrl}/alerts?lang={lang}";
            return _connector.Get<Alerts>(requestUri, cancellationToken);
        }
        
        public Task<GraphicResponseNew> GetLocationChart(string locationId, CancellationToken cancellationToken) {
            string requestUri = $"{this._baseUrl}/item/Location/{locationId}/charts";
            return this._connector.Get<GraphicResponseNew>(requestUri, cancellationToken);
        }
        
        public Task<LocationPointsResponse> GetLocationPoints(string locationId, System.Threading.CancellationToken cancellationToken) {
            string requestUri = $"{_baseUrl}/item/Location/{locationId}/points";
            return _connector.Get<LocationPointsResponse>(requestUri, cancellationToken);
        }
        
        public Task<obsaVel.Models.Locations> GetLocations(System.Threading.CancellationToken cancellationToken) {
            string requestUri = $"{_baseUrl}/locations";
            return _connector.Get<obsaVel.Models.Locations>(requestUri, cancellationToken);
        }
        
        /// <summary>
        /// Returns the body as a raw string, leaving parsing to the caller. timeRequest fills a
        /// path segment between the location id and the language query.
        /// </summary>
        public Task<string> GetPredictions(string locationType, string locationId, string lang, string timeRequest, System.Threading.CancellationToken cancellationToken) {
            string requestUri = $"{_baseUrl}/seastate/{locationType}/{locationId}/{timeRequest}?lang={lang}";
            return _connector.Get<string>(requestUri, cancellationToken);
        }
        
        public Task<StationDetailResponse> GetStationDetail(string stationId, CancellationToken cancellationToken) {
            string requestUri = $"{_baseUrl}/item/Station/{stationId}/details";
            return _connector.Get<StationDetailResponse>(requestUri, cancellationToken);
        }
        
        public Task<StationDatumResponse> GetStationsDatum(CancellationToken cancellationToken) {
            // The fields parameter limits each returned row to the named columns.
            var requestUri = $"{_baseUrl}/entity/StationDatum/list?fields=Code,NivelMedio,CeroHidrografico,CotaCero";
            return _connector.Get<StationDatumResponse>(requestUri, cancellationToken);
        }
        
        public Task<string> GetStationsNearLocation(string locationType, string locationId, System.Threading.CancellationToken cancellationToken) {
            string requestUri = $"{_baseUrl}/stations/{locationType}/{locationId}";
            return _connector.Get<string>(requestUri, cancellationToken);
        }
        
        public Task<WindAlertForecastResponse> GetWindAlertForecast(string siwanaCode, CancellationToken cancellationToken) {
            string requestUri = $"{_baseUrl}/item/Atmosfera/{siwanaCode}/forecast_view?fields=Datetime,WindAlert";
            return _connector.Get<WindAlertForecastResponse>(requestUri, cancellationToken);
        }
        
        public Task<SubZoneInfoListResponse> GetZoneInfoList(CancellationToken cancellationToken) {
            var requestUri = $"{_baseUrl}/entity/Subzone/list?fields=Id,Name,Zone";
            return _connector.Get<SubZoneInfoListResponse>(requestUri, cancellationToken);
        }
        
        /// <summary>
        /// Returns cached unit rows when they exist, and otherwise downloads them and stores them
        /// for the next call.
        /// </summary>
        public async Task<List<List<string>>> GetUnits(CancellationToken cancellationToken) {
            var requestUri = $"{_baseUrl}/entity/Param/list?fields=Unit,TagName";
            
            // Load cached.
            var response = _cache.Load<List<List<string>>>("UnitsResponse", TimeSpan.FromDays(1));
            
            // If the cached response holds data we return it.
            if (response != null && response.Any()) {
                return response;
            }
            
            // Get the response from the API and save to cache.
            var unitsResponse = await _connector.Get<UnitsResponse>(requestUri, cancellationToken);
            // On a miss, the server content is saved under the same key that the load above reads.
            _cache.Save(unitsResponse.Content, "UnitsResponse");
            return unitsResponse.Content;
        }
        
        /// <summary>
        /// Turns positional rows from the Unit entity into UnitConversion objects and caches the
        /// list under "ConversionsResponse".
        /// </summary>
        public async Task<List<UnitConversion>> UnitConversions(CancellationToken cancellationToken) {
            var requestUri = $"{_baseUrl}/entity/Unit/list?fields=TagName,Offset,Multiplier,Divisor,Reference,Symbol";
            
            // The download is awaited before the cache is consulted, so a failing request throws
            // here even when a cached list exists.
            var unitsResponse = await _connector.Get<UnitConversionsResponse>(requestUri, cancellationToken);
            
            // Load cached.
            var response = _cache.Load<List<UnitConversion>>("ConversionsResponse", TimeSpan.FromDays(1));
            
            // If the cached response holds data we return it.
            if (response != null && response.Any()) {
                return response;
            }
            
            // Generate the new conversion's list.
            response = new List<UnitConversion>();
            // Each row is a list of objects whose positions follow the fields order in the
            // request: TagName, Offset, Multiplier, Divisor, Reference, Symbol.
            foreach (IList<object> unit in unitsResponse.Content) {
                // Rows that do not have exactly six entries are skipped. A five-entry row adds
                // nothing, so if every row is short the cached and returned list is empty.
                if (unit.Count != 6) {
                    continue;
                }
                
                var conversion = new UnitConversion();
                conversion.TagName = (string)unit[0];
                // Casting object to double? is an unbox, so each numeric cell must be a boxed
                // double or null. A boxed long or int throws InvalidCastException.
                conversion.Offset = (double?)unit[1];
                conversion.Multiplier = (double?)unit[2];
                conversion.Divisor = (double?)unit[3];
                conversion.Reference = (string)unit[4];
                conversion.Symbol = (string)unit[5];
                response.Add(conversion);
            }
            
            // The freshly built list is saved even when it is empty. The next call still treats an
            // empty entry as a miss.
            _cache.Save(response, "ConversionsResponse");
            return response;
        }
        
        public Task<PredictionStationInfoServiceResponse> GetPredictionStationsInfo(string locationId, string lang, CancellationToken cancellationToken) {
            // Uses the same Location item path as GetLocationPoints, with the pointsExtended view
            // plus a language query.
            string requestUri = $"{_baseUrl}/item/Location/{locationId}/pointsExtended?lang={lang}";
            return _connector.Get<PredictionStationInfoServiceResponse>(requestUri, cancellationToken);
        }
        
        public Task<TimeZonesResponse> GetTimeZones(System.Threading.CancellationToken cancellationToken) {
            string requestUri = $"{_baseUrl}/entity/Timezones/obsaVel";
            return _connector.Get<TimeZonesResponse>(requestUri, cancellationToken);
        }
    }
}
namespace obsaVel.Contracts {
    using Newtonsoft.Json;
    using System;
    
    
    /// <summary>
    /// Wraps a cached value together with the time it was stored, so a cache can judge its age.
    /// </summary>
    public class CachedData<T> {
        
        /// <summary>
        /// Newtonsoft uses this empty constructor when reading a cache entry back, then fills
        /// Content and SavedDate through their setters.
        /// </summary>
        [JsonConstructor()]
        public CachedData() {
        }
        
        public CachedData(T content, TimeSpan cacheTime = default(TimeSpan)) {
            this.Content = content;
            // Records local time at construction, so an entry's age is measured against
            // DateTime.Now and not UTC.
            this.SavedDate = System.DateTime.Now;
        }
        
        public T Content {
            get;
            set;
        }
        
        public System.DateTime SavedDate {
            get;
            set;
        }
    }
}
namespace obsaVel.Behaviors {
    using System;
    using Xamarin.Forms;
    
    /// <summary>
    /// Base behavior that tracks the control it is attached to and keeps its own BindingContext
    /// equal to that control's, so bindings declared on the behavior resolve against the page's
    /// view model.
    /// </summary>
    public class BindableBehavior<T> : Xamarin.Forms.Behavior<T> where T : Xamarin.Forms.BindableObject {
        
        public T AssociateObject {
            get;
            private set;
        }
        
        protected override void OnAttachedTo(T bindable) {
            base.OnAttachedTo(bindable);
            AssociateObject = bindable;
            // Copies the context only if one is already set. Otherwise the first value arrives
            // through the BindingContextChanged handler.
            if ((bindable.BindingContext != null)) {
                BindingContext = bindable.BindingContext;
            }
            // Subscribing here keeps the behavior in step whenever the control's context is
            // replaced later.
            bindable.BindingContextChanged += OnBindingContextChanged;
        }
        
        private void OnBindingContextChanged(object sender, EventArgs e) {
            this.OnBindingContextChanged();
        }
        
        protected override void OnDetachingFrom(T bindable) {
            // Removes the handler added in OnAttachedTo, so a detached control no longer calls
            // back into this behavior.
            bindable.BindingContextChanged -= OnBindingContextChanged;
        }
        
        /// <summary>
        /// Runs for the control's event and also for changes to the behavior's own BindingContext.
        /// In both cases it copies the attached object's context again.
        /// </summary>
        protected override void OnBindingContextChanged() {
            base.OnBindingContextChanged();
            BindingContext = AssociateObject.BindingContext;
        }
    }
}
namespace obsaVel
{
    /// <summary>
    /// Holds fixed strings: map widget addresses, a contact address, parameter tags and unit tag
    /// names.
    /// </summary>
    public static class AppConstants
    {
        public const string LEGAL_WARNING_URL = "http://www.marine.example/es-es/Paginas/Aviso-Legal.aspx";

        public const string CONTACT_EMAIL = "support@marine.example";

        public const string ATLANTIC_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_oleaje_atl&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        public const string FLOWINGS_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_corrientes&var=CURRENTS&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        public const string MEDITERRANEAN_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_oleaje_med&var=WAVE&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        public const string SALINITY_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_salinidad&var=SALINITY&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        public const string WATER_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_temperatura&var=WATER_TEMP&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        public const string WIND_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_viento&var=WIND&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        public const string EMPTY_MAP_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_oleaje_atl&var=NADA&modelo=ninguno&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        public const string SEA_URL = "https://maps.marine.example/#/predictionWidget?optionId=pred_nivmar&var=SEA_LEVEL&modelo=portus&zoom=4&lat=38.55151690560038&lon=-3.0908064687500004&vec=true&theme=obsaVel&isMobile=true&aux=true";

        /// <summary>
        /// Starts with an ampersand, so it is appended to one of the map addresses above, which
        /// already carry a query string.
        /// </summary>
        public const string ENGLISH_LANGUAGE_MAP = "&locale=en";

        /// <summary>
        /// Parameter tag names as matched against server data, for example "Hm0" for wave height.
        /// </summary>
        public const string ALTURA_OLAS = "Hm0";

        public const string NIVEL_MAR = "SeaLevel";

        public const string VELOCIDAD_VIENTO = "WindSpeed";

        public const string TEMPERATURA_MAR = "WaterTemp";

        public const string TEMPERATURA_AIRE = "AirTemp";

        /// <summary>
        /// Unit tag names. TEMPERATURA_AIRE_DEFAULT has the same value as CELSIUS.
        /// </summary>
        public const string METER = "METER";

        public const string METER_PER_SECOND = "METER_PER_SECOND";

        public const string CELSIUS = "CELSIUS_DEGREE";

        public const string TEMPERATURA_AIRE_DEFAULT = "CELSIUS_DEGREE";

        public const string KILOMETER_PER_HOUR = "KILOMETER_PER_HOUR";
    }

    /// <summary>
    /// Every value equals its member name, which lets views pass it as a command parameter and
    /// compare it as a plain string.
    /// </summary>
    public static class CommandParameters
    {
        public const string Simple = "Simple";

        public const string Advanced = "Advanced";

        public const string Surf = "Surf";

        public const string SeaLevel = "SeaLevel";

        public const string Combined = "Combined";

        public const string Map = "Map";

        public const string List = "List";

        public const string Peninsula = "Peninsula";

        public const string Baleares = "Baleares";

        public const string Canarias = "Canarias";

        public const string UserPosition = "UserPosition";

        public const string All = "All";

        public const string Towns = "Towns";

        public const string Beachs = "Beachs";

        public const string Harbors = "Harbors";

        public const string Configuration = "Configuration";
    }

    /// <summary>
    /// Explicit values fix each enum's integer mapping, so stored or compared numbers keep their
    /// meaning if members are reordered.
    /// </summary>
    public enum DeviceSize
    {
        Small = 0,

        Regular = 1,

        Big = 2,
    }

    public enum MapPosition
    {
        Peninsula = 0,

        Baleares = 1,

        Canarias = 2,

        User = 3,

        None = 4,
    }

    public enum PredictionLevel
    {
        Surf = 0,

        SeaLevel = 1,

        Both = 2,
    }

    public enum PredictionTime
    {
        RealTime = 0,

        Today = 1,

        Tomorrow = 2,

        Aftertomorrow = 3,
    }
}
namespace obsaVel.Contracts
{
    using obsaVel.Models;
    using obsaVel.Models.Aemet.Diary;
    using obsaVel.Models.Aemet.Hourly;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IAemetService
    {
        Task<List<AemetStation>> GetStations(CancellationToken cancellationToken);

        Task<AemetLocationDiaryPredictionResponse> GetAemetLocationDiaryPrediction(string locationId, CancellationToken cancellationToken);

        Task<AemetLocationHourlyPredictionResponse> GetAemetLocationHourlyPrediction(string locationId, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Stores and loads named values. SimoApi uses it to keep unit data between calls.
    /// </summary>
    public interface ICacheService
    {
        void Save<T>(T data, string name);

        /// <summary>
        /// cacheTime defaults to TimeSpan.Zero when omitted. SimoApi always passes one day.
        /// </summary>
        T Load<T>(string name, TimeSpan cacheTime = default(TimeSpan));
    }

    /// <summary>
    /// Provides favorite locations, the time of the last update, and a way to refresh a single
    /// favorite for a location.
    /// </summary>
    public interface IFavoriteService
    {
        DateTime LastUpdate { get; }

        IEnumerable<FavoriteItem> GetFavorites();

        System.Threading.Tasks.Task<FavoriteItem> GetUpdatedFavorite(BaseLocation location, System.Threading.CancellationToken cancellationToken);
    }
}
