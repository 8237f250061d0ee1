using System;
using Android.App;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.OS;
using obsaVel.Contracts;
using obsaVel.Contracts.Api;
using obsaVel.Droid.Services;
using obsaVel.Droid.Services.Platform;
using obsaVel.Services;
using obsaVel.Services.Platform;
using Plugin.CurrentActivity;
using Rg.Plugins.Popup;
using Splat;
using Xamarin.Forms.Platform.Android;

namespace obsaVel.Droid
{
    /// <summary>
    /// Hosts the Forms app: sets up Forms and the plugins, registers the platform services the
    /// shared app resolves, and shows the LoadFragment splash until the first page appears.
    /// </summary>
    [Activity(Label = "obsaVel", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            CrossCurrentActivity.Current.Init(this, savedInstanceState);
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            Popup.Init(this, savedInstanceState);
            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);
            CarouselView.FormsPlugin.Android.CarouselViewRenderer.Init();
            MapsInitializer.Initialize(this);

            // The shared app resolves these but registers none of them, so they go in before App
            // runs its bootstrapper.
            Locator.CurrentMutable.RegisterConstant<ICacheService>(new DroidCacheService());
            Locator.CurrentMutable.RegisterConstant<ILogger>(new DroidLogger());
            Locator.CurrentMutable.RegisterConstant<IPlatformService>(new DroidPlatformService());
            Locator.CurrentMutable.RegisterConstant<ITextMeter>(new DroidTextMeter());
            Locator.CurrentMutable.RegisterConstant<IHttpClientService>(new DroidHttpClientService());

            var splash = new LoadFragment();
            SupportFragmentManager.BeginTransaction().Add(Android.Resource.Id.Content, splash).Commit();

            var app = new App(GetDeviceSize());
            EventHandler<Xamarin.Forms.Page> firstPage = null;
            firstPage = (sender, page) =>
            {
                app.PageAppearing -= firstPage;
                // Queued behind the splash transaction, so HideBg finds the views OnCreateView made.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    splash.HideBg();
                    SupportFragmentManager.BeginTransaction().Remove(splash).Commit();
                });
            };
            app.PageAppearing += firstPage;
            LoadApplication(app);
        }

        /// <summary>
        /// Back closes the top popup first; otherwise Forms gets it (MainView hands it to its tab).
        /// </summary>
        public override void OnBackPressed()
        {
            Popup.SendBackPressed(base.OnBackPressed);
        }

        /// <summary>
        /// Picks the font sizes from the screen width in dp that DroidPlatformService measures:
        /// under 360 dp is a small phone, 600 dp and more a tablet.
        /// </summary>
        DeviceSize GetDeviceSize()
        {
            var widthDp = Locator.Current.GetService<IPlatformService>().GetDeviceWidth();
            return widthDp < 360 ? DeviceSize.Small : widthDp >= 600 ? DeviceSize.Big : DeviceSize.Regular;
        }
    }
}
