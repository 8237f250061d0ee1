// Stands in for Xamarin.Forms.Platform.Android's start-up (Forms.Init, FormsAppCompatActivity, ExportRenderer, Platform): a headless platform on the stand-in's main thread that shows pages and creates the registered renderers.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>Sets Xamarin.Forms' platform to the headless one and registers the [assembly: ExportRenderer] renderers with its Registrar.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
            if (IsInitialized) return;
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo(activity.Resources.DisplayMetrics);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Platform.Android.Platform.AnswerAlerts();
            IsInitialized = true;
        }

        sealed class HeadlessPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Instrumentation.IsMainThread;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public void BeginInvokeOnMainThread(Action action) => Instrumentation.Post(action);
            public Ticker CreateTicker() => new HeadlessTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => GetMD5Hash(input);
            public Color GetNamedColor(string name) => Color.Default;
            public IIsolatedStorageFile GetUserStoreForApplication() => new HeadlessStore();
            public void OpenUriAction(Uri uri) => Instrumentation.Start(new[] { new Intent(Intent.ActionView).SetData(global::Android.Net.Uri.Parse(uri.AbsoluteUri)) });
            public void QuitApplication() { }

            /// <summary>
            /// Stands in for the device's measuring: text 0.55 em a character, wrapped to the width, 1.2 em a line; anything else
            /// (images, web views) 24 a side, Forms then applying the size requests. In whole pixels, as a device measures, so a view
            /// sizing its content from its own size (PredictionImageView) settles instead of shrinking and re-laying out for ever.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                var text = view is Label label ? label.FormattedText?.ToString() ?? label.Text : (view as Button)?.Text ?? (view as Entry)?.Text;
                if (text == null) return new SizeRequest(new Size(24, 24));
                var em = (double)(view.GetType().GetProperty("FontSize")?.GetValue(view) ?? 14.0);
                var widths = text.Split('\n').Select(line => line.Length * em * 0.55).ToList();
                var lines = widths.Sum(w => Math.Max(1, Math.Ceiling(w / Math.Max(widthConstraint, em))));
                double px = Device.Info.ScalingFactor;
                return new SizeRequest(new Size(Math.Ceiling(Math.Min(widths.Max(), widthConstraint) * px) / px, Math.Ceiling(lines * em * 1.2 * px) / px));
            }

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create()) return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Title: return 24;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Header: return 96;
                    default: return 14;
                }
            }

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await new HttpClient().GetAsync(uri, cancellationToken);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync() : null;
            }

            /// <summary>Android's Handler.postDelayed: the callback runs on the main thread, then again after the interval while it returns true.</summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback) =>
                Task.Delay(interval).ContinueWith(_ => Instrumentation.Post(() => { if (callback()) StartTimer(interval, callback); }));
        }

        /// <summary>Frames every 16 ms on the main thread while animations run.</summary>
        sealed class HeadlessTicker : Ticker
        {
            Timer timer;
            int pending;
            protected override void EnableTimer() => timer = new Timer(_ => { if (Interlocked.Exchange(ref pending, 1) == 0) Instrumentation.Post(() => { pending = 0; SendSignals(-1); }); }, null, 16, 16);
            protected override void DisableTimer() { timer?.Dispose(); timer = null; }
        }

        sealed class HeadlessDeviceInfo : DeviceInfo
        {
            readonly global::Android.Util.DisplayMetrics metrics;
            public HeadlessDeviceInfo(global::Android.Util.DisplayMetrics metrics) { this.metrics = metrics; CurrentOrientation = DeviceOrientation.Portrait; }
            public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);
            public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
            public override double ScalingFactor => metrics.Density;
        }

        /// <summary>The app's isolated storage (Xamarin.Forms caches downloaded images there): a folder in the app's files folder.</summary>
        sealed class HeadlessStore : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify), ".isolated-storage", path);
            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        sealed class HeadlessResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
    {
        Application application;
        bool started;

        /// <summary>Shows the app's pages on the headless platform; see Platform.</summary>
        protected void LoadApplication(Application app)
        {
            application = app ?? throw new ArgumentNullException(nameof(app));
            Application.SetCurrentApplication(app);
            Platform.Load(this, app);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (application == null) return;
            if (started) application.SendResume(); else application.SendStart();
            started = true;
        }

        protected override void OnStop()
        {
            base.OnStop();
            application?.SendSleep();
        }

        public override void OnBackPressed()
        {
            if (!Platform.SendBackButtonPressed()) base.OnBackPressed();
        }
    }

    public sealed class Alert
    {
        internal Alert(string title, string message, IEnumerable<string> buttons) { Title = title; Message = message; Buttons = buttons.Where(b => b != null).ToList(); }
        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        public override string ToString() => $"{Title}: {Message} [{string.Join(" | ", Buttons)}]";
    }

    /// <summary>
    /// Plays the part of Xamarin.Forms' Android platform: follows Application.MainPage, the modal stack and the CurrentPage of
    /// navigation and tabbed pages, sends Appearing/Disappearing to the pages shown/hidden, and creates through the Registrar a
    /// renderer for each element of the shown pages that has one registered. The shown page and the popups above it
    /// (pages parented to the application) are laid out at the screen's size after each change, as Android's layout pass does.
    /// </summary>
    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
        static Context context;
        static Application app;
        static Page root;
        static List<Page> shown = new List<Page>();
        static readonly List<Page> popups = new List<Page>();
        static bool refreshing, again, layoutPosted;

        /// <summary>The renderer created for the element, or null.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element) => element != null && renderers.TryGetValue(element, out var r) ? r : null;

        /// <summary>The innermost page shown (the top modal page, or MainPage, through the CurrentPage of its containers).</summary>
        public static Page CurrentPage => shown.LastOrDefault();

        /// <summary>The alerts and action sheets shown, oldest first (added on the main thread).</summary>
        public static ObservableCollection<Alert> Alerts { get; } = new ObservableCollection<Alert>();

        /// <summary>The user reads each alert and presses its accept button, or cancel when it has none (an action sheet: cancel).</summary>
        internal static void AnswerAlerts()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(Alerts, Page.AlertSignalName, (page, a) =>
            {
                Alerts.Add(new Alert(a.Title, a.Message, new[] { a.Accept, a.Cancel }));
                Instrumentation.Post(() => a.SetResult(a.Accept != null));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Alerts, Page.ActionSheetSignalName, (page, a) =>
            {
                Alerts.Add(new Alert(a.Title, null, new[] { a.Destruction }.Concat(a.Buttons).Append(a.Cancel)));
                Instrumentation.Post(() => a.SetResult(a.Cancel));
            });
        }

        internal static void Load(Context activity, Application application)
        {
            if (app != null)
            {
                app.PropertyChanging -= OnPropertyChanging; app.PropertyChanged -= OnPropertyChanged;
                app.ModalPushed -= OnModal; app.ModalPopping -= OnModalPopping; app.ModalPopped -= OnModal;
                app.PageAppearing -= OnPageAppearing; app.PageDisappearing -= OnPageDisappearing;
            }
            context = activity;
            app = application;
            app.PropertyChanging += OnPropertyChanging;
            app.PropertyChanged += OnPropertyChanged;
            app.ModalPushed += OnModal;
            app.ModalPopping += OnModalPopping;
            app.ModalPopped += OnModal;
            app.PageAppearing += OnPageAppearing;
            app.PageDisappearing += OnPageDisappearing;
            Refresh();
        }

        internal static bool SendBackButtonPressed()
        {
            var modal = app?.NavigationProxy.ModalStack;
            var top = modal?.Count > 0 ? modal[modal.Count - 1] : app?.MainPage;
            if (top == null) return false;
            if (top.SendBackButtonPressed()) return true;
            if (modal.Count == 0) return false;
            app.NavigationProxy.PopModalAsync();
            return true;
        }

        static void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage)) Refresh();
            // Android switches a container's page in a fragment transaction, which runs after the current work.
            else if (e.PropertyName == nameof(NavigationPage.CurrentPage)) Instrumentation.Post(Refresh);
        }

        static void OnModal(object sender, EventArgs e) => Refresh();

        // Pages leaving are told while still in the app (Xamarin.Forms unparents them before the change is seen).
        static void Hide(IEnumerable<Page> pages) { foreach (var p in pages.Reverse().ToList()) p.SendDisappearing(); }
        static void OnModalPopping(object sender, ModalPoppingEventArgs e) { if (shown.FirstOrDefault() == e.Modal) Hide(shown); }
        static void OnPop(object sender, NavigationRequestedEventArgs e) => Hide(shown.SkipWhile(p => p != e.Page));
        static void OnPopToRoot(object sender, NavigationRequestedEventArgs e) => Hide(shown.SkipWhile(p => p != sender).Skip(1));

        static void OnPropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage) && app.NavigationProxy.ModalStack.Count == 0) Hide(shown);
        }

        static void Watch(Page page, bool on)
        {
            var nav = page as INavigationPageController;
            if (on) { page.PropertyChanged += OnPropertyChanged; if (nav != null) { nav.PopRequested += OnPop; nav.PopToRootRequested += OnPopToRoot; } }
            else { page.PropertyChanged -= OnPropertyChanged; if (nav != null) { nav.PopRequested -= OnPop; nav.PopToRootRequested -= OnPopToRoot; } }
        }
        static void OnDescendantAdded(object sender, ElementEventArgs e) => Refresh();

        static void Track(Page page, bool on)
        {
            if (on) { page.DescendantAdded += OnDescendantAdded; page.DescendantRemoved += OnDescendantRemoved; page.MeasureInvalidated += RequestLayout; }
            else { page.DescendantAdded -= OnDescendantAdded; page.DescendantRemoved -= OnDescendantRemoved; page.MeasureInvalidated -= RequestLayout; }
        }

        // A popup: a page shown above the app's pages, parented to the application.
        static void OnPageAppearing(object sender, Page page)
        {
            if (page.Parent != app || page == app.MainPage || app.NavigationProxy.ModalStack.Contains(page) || popups.Contains(page)) return;
            popups.Add(page);
            Track(page, true);
            Refresh();
        }

        static void OnPageDisappearing(object sender, Page page) { if (popups.Remove(page)) Track(page, false); }

        /// <summary>Android's layout pass, after the current work: once however often asked; pages keep their bounds while the size stays.</summary>
        static void RequestLayout(object sender = null, EventArgs e = null)
        {
            if (layoutPosted) return;
            layoutPosted = true;
            Instrumentation.Post(() =>
            {
                layoutPosted = false;
                foreach (var page in new[] { root }.Concat(popups).Where(p => p != null)) page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
            });
        }

        static void OnDescendantRemoved(object sender, ElementEventArgs e)
        {
            // Xamarin.Forms raises this for the removed element and again for each of its descendants.
            GetRenderer(e.Element as VisualElement)?.View.DispatchAttached(false);
        }

        static void Refresh()
        {
            if (!Instrumentation.IsMainThread) { Instrumentation.Post(Refresh); return; }
            if (refreshing) { again = true; return; }
            refreshing = true;
            try
            {
                do { again = false; Show(); } while (again);
            }
            finally { refreshing = false; }
        }

        static void Show()
        {
            var modal = app.NavigationProxy.ModalStack;
            var top = modal.Count > 0 ? modal[modal.Count - 1] : app.MainPage;
            var chain = new List<Page>();
            for (var p = top; p != null; p = (p as IPageContainer<Page>)?.CurrentPage) chain.Add(p);
            if (root != top)
            {
                if (root != null) Track(root, false);
                root = top;
                if (root != null) Track(root, true);
            }
            var old = shown;
            shown = chain;
            foreach (var p in old.Except(chain).Reverse()) { Watch(p, false); p.SendDisappearing(); }
            if (top != null) CreateRenderers(top);
            // A page with a platform (a renderer in Xamarin.Forms) sends its pending and new alerts.
            foreach (var p in chain.Except(old)) { Watch(p, true); p.IsPlatformEnabled = true; p.SendAppearing(); }
            foreach (var p in popups) { CreateRenderers(p); p.IsPlatformEnabled = true; }
            RequestLayout();
        }

        static void CreateRenderers(Element element)
        {
            if (element is VisualElement view)
            {
                var renderer = GetRenderer(view);
                if (renderer == null && (renderer = Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(view, context)) != null)
                {
                    renderers.Add(view, renderer);
                    renderer.SetElement(view);
                }
                renderer?.View.DispatchAttached(true);
                if (!(view is Page)) view.IsPlatformEnabled = true;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                if (!(child is Page) || shown.Contains(child)) CreateRenderers(child);
        }
    }
}
