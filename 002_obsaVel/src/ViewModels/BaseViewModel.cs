/*
 * Common base for the app's view models, plus a generic variant that carries a typed Bundle
 * payload. Each service comes from a constructor argument or, when that is null, from the Splat
 * locator. OnAppearing and OnDisAppearing bracket a page's visible life. Appearing refreshes the
 * connectivity flag, applies the culture, replaces a cancelled token source and subscribes to
 * connection changes; disappearing cancels the token, publishes the event and unsubscribes.
 * CommandsExceptionHandler routes commands' errors on the main thread to LogError, which sorts
 * them into debug logs, error reports and user alerts.
 */
using obsaVel.Contracts;
using obsaVel.Contracts.Managers;
using obsaVel.Locales;
using obsaVel.Services;
using obsaVel.Services.Api.Exceptions;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Net.Http;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace obsaVel.ViewModels
{
    /// <summary>
    /// Empty base for navigation payloads; BaseViewModel&lt;TBundle&gt; limits its Bundle property
    /// to subclasses of it.
    /// </summary>
    public class Bundle
    {
      
    }
    public class BaseViewModel<TBundle>:BaseViewModel
        where TBundle : Bundle
    {

        /// <summary>
        /// The Reactive attribute makes setting this raise a property change, so subclasses can
        /// watch it with WhenAnyValue.
        /// </summary>
        [Reactive]
        public TBundle Bundle { get; set; }
    }
    public abstract class BaseViewModel :  BaseNotifyViewModel, IDisposable,IViewModel
    {     

        protected readonly CompositeDisposable Disposables = new CompositeDisposable();

        /// <summary>
        /// Falls back to the installed UI culture when no localization manager was resolved.
        /// </summary>
        protected override  System.Globalization.CultureInfo GetCurrentCulture()
        {
            return _localizationManager?.CurrentCultureInfo ?? System.Globalization.CultureInfo.InstalledUICulture;
        }

        /// <summary>
        /// Cancelled by BackCommand and OnDisAppearing; OnAppearing replaces it only once it has
        /// been cancelled.
        /// </summary>
        protected  CancellationTokenSource CTS { get; set; } 


        string _title;
        [Reactive]
        public string Title
        {
            get { return _title; }
            set { this.RaiseAndSetIfChanged(ref _title, value); }
        }

        bool _isBusy;
        [Reactive]
        public bool IsBusy
        {
            get { return _isBusy; }
            set { this.RaiseAndSetIfChanged(ref _isBusy, value); }
        }
        /// <summary>
        /// Static backing field, so all view models share one value, but PropertyChanged is raised
        /// only on the instance whose setter ran.
        /// </summary>
        static bool _internetAvailable=true;
        public bool InternetAvailable
        {
            get { return _internetAvailable; }
            set { this.RaiseAndSetIfChanged(ref _internetAvailable, value); }
        }
        public ReactiveCommand<Unit, Unit> BackCommand { get; protected set; }        
        protected INavigationService _navigationService { get; set; }
        protected IConnectivityService _connectivityService { get; set; }
        protected ILogger _logger { get; set; }
        protected IReportsService _reportsService { get; set; }
        protected ILocalizationManager _localizationManager { get; }
        #region Constructors
        public BaseViewModel(
            INavigationService navigationService = null,
            IConnectivityService connectivityService = null,
            IReportsService reportsService = null,
            ILogger logger = null,
            ILocalizationManager localizationManager = null)
        {
            // Every instance starts busy until something sets IsBusy to false.
            IsBusy = true;
            CTS = new CancellationTokenSource();

            // When the locator has no registration for a service, the field stays null.
            _navigationService = navigationService ?? Locator.Current.GetService<INavigationService>();
            _connectivityService = connectivityService ?? Locator.Current.GetService<IConnectivityService>();
            _reportsService = reportsService ?? Locator.Current.GetService<IReportsService>();
            _logger = logger ?? Locator.Current.GetService<ILogger>();
            _localizationManager = localizationManager ?? Locator.Current.GetService<ILocalizationManager>();
           
            
            // Navigates back first, then cancels CTS so work tied to this page's token stops; the
            // check skips cancelling a source that is already cancelled.
            BackCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await _navigationService.NavigateBackAsync();

                var ctsToken = CTS.Token;

                if (!ctsToken.IsCancellationRequested)
                {
                    CTS.Cancel();
                }

            });            
        }

        #endregion Contructors

        #region Helpers        
        /// <summary>
        /// Subscribing to ThrownExceptions also keeps ReactiveUI from passing a command's errors to
        /// its default exception handler.
        /// </summary>
        protected void CommandsExceptionHandler(params IReactiveCommand[] commands)
        {
            commands.ForEach(HandleCommandException);
        }

        void HandleCommandException(IReactiveCommand command)
        {
            command.ThrownExceptions
                  .ObserveOn(RxApp.MainThreadScheduler)
                  .Subscribe(x =>
                  {
                      LogError(x);
                  });
        }

        #endregion

        /// <summary>
        /// The backing value is generated by the attribute and stays false until a subclass binds
        /// it with ToPropertyEx.
        /// </summary>
        public bool IsLoading
        {
            [ObservableAsProperty]
            get;
        }

        #region Lifetime events
        /// <summary>
        /// async void, so callers cannot await it; when a connectivity check is needed, the
        /// remaining steps run after the caller has already returned.
        /// </summary>
        public virtual async void OnAppearing()
        {
            if (!InternetAvailable)
            {
                InternetAvailable = await _connectivityService.CheckInternetConnection();
            }
            _navigationService.SetCulture();
            // A live token for work started after reappearing; an uncancelled source is kept as it
            // is.
            if (CTS.Token.IsCancellationRequested)
            {
                CTS = new CancellationTokenSource();
            } 
            // Paired with the unsubscribe in OnDisAppearing; calling OnAppearing twice in a row
            // would add the handler twice.
            _connectivityService.ConnectionChanged += ConnectivityService_ConnectionChanged;

            LifecycleObs?.OnNext(LifecicleEvents.Appearing);
        }
        /// <summary>
        /// Cancellations and HttpRequestException are only logged at debug level. Everything else
        /// is first sent to the reports service. After that, an AemetException is logged, and an
        /// HttpConnectorException also shows a communication alert. Any other exception triggers a
        /// connectivity check that either marks the app offline or shows a generic alert.
        /// </summary>
        public async void  LogError(Exception ex,[CallerFilePath] string filePath="", [CallerLineNumber] int lineNumber = 0)
        {
            // TaskCanceledException derives from OperationCanceledException, so it must be tested
            // first to get its own log line.
            if (ex is TaskCanceledException)
            {
                _logger.Write("TaskCanceledException", LogLevel.Debug);
            }
            else if (ex is OperationCanceledException)
            {
                _logger.Write("OperationCanceledException", LogLevel.Debug);
            }
            else if (ex is HttpRequestException)
            {
                _logger.Write("HttpRequestException", LogLevel.Debug);
                _logger.Write(ex.StackTrace, LogLevel.Debug);

            }           
            else
            {
                _reportsService.Report(ex);
                if (ex is AemetException)
                {
                    var aex = ex as AemetException;
                    _logger.Write("AemetException", LogLevel.Debug);
                    _logger.Write(aex.Message, LogLevel.Debug);


                }
                else if(ex is HttpConnectorException)
                {
                    var hex = ex as HttpConnectorException;
                    _logger.Write("ApiException", LogLevel.Debug);
                    _logger.Write(hex.Message, LogLevel.Debug);
                    _logger.Write(hex.ReasonPhrase, LogLevel.Debug);
                    // The message names only the host part of the failing request's Uri.
                    var message = String.Format(ApplicationLocal.communitacionErrorMessageFormat, hex.Uri.Host);
                    await _navigationService.ShowAlert(ApplicationLocal.communitacionErrorTitle, message, ApplicationLocal.accept);
                }
                else
                {
                    var internetAavaleable = await _connectivityService.CheckInternetConnection();

                    // Offline: clears IsBusy and the shared InternetAvailable flag without an
                    // alert; the flag returns on a connection change or the next OnAppearing
                    // check.
                    if (!internetAavaleable)
                    {
                        _logger.Write("ConnectivityError", LogLevel.Debug);
                        IsBusy = false;
                        InternetAvailable = false;
                    }
                    else
                    {
                        _logger.Write("UnknwonError", LogLevel.Debug);
                        _logger.Write(ex.Message, LogLevel.Debug);
                        _logger.Write(ex.StackTrace, LogLevel.Debug);
                        await _navigationService.ShowAlert(ApplicationLocal.genericErrorTitle,  ApplicationLocal.genericErrorMessage, ApplicationLocal.accept);
                    }
                }
                
            }
            
        }        

        /// <summary>
        /// Returns instance when it is not null, otherwise resolves T from the locator; the result
        /// is returned, not stored back into instance.
        /// </summary>
        protected T GetService<T>(ref T instance)
        {
            if (instance != null)
            {
                return instance;
            }
            return Locator.Current.GetService<T>();
        }

        /// <summary>
        /// Disposes only what was added to Disposables.
        /// </summary>
        public void Dispose()
        {
            Disposables?.Dispose();
        }

        /// <summary>
        /// Cancels the current token so in-flight work for this page stops, publishes Disappearing,
        /// then stops listening for connection changes.
        /// </summary>
        public virtual void OnDisAppearing()
        {
            CTS?.Cancel();
            LifecycleObs?.OnNext(LifecicleEvents.Disappearing);
            _connectivityService.ConnectionChanged -= ConnectivityService_ConnectionChanged;
        }

        /// <summary>
        /// Every connection change updates the shared flag; only a report of true calls
        /// OnInternetConnectionRecovered.
        /// </summary>
        private void ConnectivityService_ConnectionChanged(object sender, bool e)
        {
            InternetAvailable = e;
            if (e)
            {
                OnInternetConnectionRecovered();
            }
        }

        /// <summary>
        /// Called only between OnAppearing and OnDisAppearing, the span in which the connection
        /// handler is attached.
        /// </summary>
        public virtual void OnInternetConnectionRecovered()
        {

        }
        #endregion
    }
}
