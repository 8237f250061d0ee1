/*
 * Sets up the Xamarin.Forms application. The constructor builds the bootstrapper, starts App
 * Center analytics and crash reporting, and loads the XAML. It then scales named font-size
 * resources to the device size, resolves the navigation service and logger from the Splat locator,
 * and initializes navigation. A static table of stopwatches keyed by tag times named sections, and
 * the constructor uses it to time itself. StopTimer writes through the static logger, so it can
 * only report once the constructor has assigned that logger.
 */
using System.Collections.Generic;
using System.Diagnostics;
using obsaVel.Contracts;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using Xamarin.Forms;

namespace obsaVel
{
    public partial class App : Xamarin.Forms.Application, IEnableLogger
    {
        private INavigationService navigationService;
        /// <summary>
        /// Static so the static StopTimer can write through it; it stays unset until the
        /// constructor resolves it.
        /// </summary>
        public static ILogger logger;
        public App(DeviceSize deviceSize)
        {
            // Started before any setup so the logged time covers the whole constructor.
            StartTimer("App.Ctor");

            new AppBootstrapper();
            AppCenter.Start("ios={IOS_APP_SECRET};" +
                             "android={ANDROID_APP_SECRET}",
                            typeof(Analytics), typeof(Crashes));
            // Loads the XAML resources, so SetFontSizes has to run after it to overwrite those
            // values.
            InitializeComponent();
            SetFontSizes(deviceSize);
            navigationService = Locator.Current.GetService<INavigationService>();
            // Must be assigned before the StopTimer call at the end of the constructor, which
            // writes through it.
            logger = Locator.Current.GetService<ILogger>();
            navigationService.Initialize(true);
            StopTimer("App.Ctor");
        }
        /// <summary>
        /// Small shrinks and Big enlarges the XAML sizes; any other DeviceSize keeps them, e.g.
        /// SizeBase is 13 for Small, 21 for Big and 14 otherwise.
        /// </summary>
        private void SetFontSizes(DeviceSize deviceSize)
        {
            if (deviceSize == DeviceSize.Small)
            {
                Application.Current.Resources["SizeCardData"] = 25d;
                Application.Current.Resources["SizeDataBig"] = 20d;
                Application.Current.Resources["SizeHeaderPlus"] = 18d;
                Application.Current.Resources["SizeHeader"] = 17d;
                Application.Current.Resources["SizeBasePlus"] = 15d;
                Application.Current.Resources["SizeBase"] = 13d;
                Application.Current.Resources["SizeMini"] = 11.5d;
                Application.Current.Resources["SizeMicroPlus"] = 10d;
                Application.Current.Resources["SizeMicro"] = 9d;
            }
            else if (deviceSize == DeviceSize.Big)
            {
                Application.Current.Resources["SizeCardData"] = 42d;
                Application.Current.Resources["SizeDataBig"] = 32d;
                Application.Current.Resources["SizeHeaderPlus"] = 30d;
                Application.Current.Resources["SizeHeader"] = 27d;
                Application.Current.Resources["SizeBasePlus"] = 24d;
                Application.Current.Resources["SizeBase"] = 21d;
                Application.Current.Resources["SizeMini"] = 18d;
                Application.Current.Resources["SizeMicroPlus"] = 16.5d;
                Application.Current.Resources["SizeMicro"] = 15d;
            }
        }


        public static int? IOS_VERSION { get; set; }
        public static int ScreenHeight { get; set; }
        public static int ScreenWidth { get; set; }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
        #region MEASURE PERFORMANCE
        static Dictionary<string, Stopwatch> stopWatches = new Dictionary<string, Stopwatch>();
        public static void StartTimer(string tag)
        {
            // Reusing a tag discards the old stopwatch, so timing restarts from zero.
            if (stopWatches.ContainsKey(tag))
                stopWatches[tag] = new Stopwatch();
            else
                stopWatches.Add(tag, new Stopwatch());
            stopWatches[tag].Start();
        }

        public static void StopTimer(string tag)
        {
            // An unknown tag is ignored, and a stopped stopwatch stays in the table.
            if (stopWatches.ContainsKey(tag))
            {
                stopWatches[tag].Stop();
                // Logs minutes, seconds and hundredths, so 65.25 seconds logs as "1:05.25" and any
                // hours are dropped.
                logger.Write("TIMER -" + tag + "- " + stopWatches[tag].Elapsed.ToString(@"m\:ss\.ff"), LogLevel.Debug);
            }
        }
        #endregion
    }
}
