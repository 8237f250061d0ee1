using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using obsaVel.Contracts;
using obsaVel.Droid;
using obsaVel.Helpers;
using obsaVel.Managers;
using obsaVel.Models;
using obsaVel.Services;
using obsaVel.Views.Controls;
using Rg.Plugins.Popup.Services;
using SeaData;
using Splat;
using Xamarin.Forms;
using Platform = Xamarin.Forms.Platform.Android.Platform;

namespace obsaVel.Tests
{
    /// <summary>
    /// Starts the app as the phone does (LauncherActivity on the Android stand-in) on a fresh HOME,
    /// with SeaDataServer in-process. Tests using it belong to the "Splat" collection.
    /// </summary>
    public sealed class AppHarness : IDisposable
    {
        readonly string oldHome = Environment.GetEnvironmentVariable("HOME");
        public string Home { get; } = Directory.CreateTempSubdirectory("obsavel").FullName;
        public SeaDataServer Server { get; private set; }

        /// <summary>settings, if given, is applied before the start through the app's own SessionManager.</summary>
        public static async Task<AppHarness> Start(Action<ISessionManager> settings = null)
        {
            var harness = new AppHarness();
            Environment.SetEnvironmentVariable("HOME", harness.Home);
            harness.Server = SeaDataServer.Start(port: 0);
            ApiCommon.SimoBaseUrl = harness.Server.SimoBaseUrl;
            ApiCommon.CMABaseUrl = harness.Server.CmaBaseUrl;
            ApiCommon.AemetBaseUrl = harness.Server.AemetBaseUrl;
            await harness.Run(() =>
            {
                Platform.Alerts.Clear();
                while (Instrumentation.Errors.TryDequeue(out _)) { }
            });
            if (settings != null)
            {
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
                Locator.CurrentMutable.RegisterConstant<ICacheService>(new DroidCacheService());
                settings(new SessionManager(new SettingsService()));
            }
            await Instrumentation.Launch(typeof(LauncherActivity));
            return harness;
        }

        /// <summary>The top popup, else the innermost page shown; read it on the main thread.</summary>
        public static Page TopPage => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Platform.CurrentPage;

        public Task<T> Run<T>(Func<T> func) => Instrumentation.RunOnMainThread(() => Task.FromResult(func()));
        public Task Run(Action action) => Run(() => { action(); return true; });
        public Task RunAsync(Func<Task> func) => Instrumentation.RunOnMainThread(func);

        /// <summary>Polls condition on the main thread until it holds; fails after the timeout saying what it waited for.</summary>
        public async Task Until(Func<bool> condition, string what, double seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!await Run(condition))
            {
                if (DateTime.UtcNow > end)
                    throw new TimeoutException($"Waited {seconds} s for {what}. Page: {await Run(() => TopPage?.GetType().Name)}; alerts: "
                        + $"{string.Join("; ", await Alerts())}; main-thread errors: {string.Join("; ", Instrumentation.Errors.Select(e => e.Message))}");
                await Task.Delay(50);
            }
        }

        public async Task<T> WaitForPage<T>(double seconds = 20) where T : Page
        {
            await Until(() => TopPage is T, "page " + typeof(T).Name, seconds);
            return await Run(() => (T)TopPage);
        }

        public Task<List<Xamarin.Forms.Platform.Android.Alert>> Alerts() => Run(() => Platform.Alerts.ToList());

        public void Dispose()
        {
            Run(() =>
            {
                PopupNavigation.Instance.PopAllAsync();
                Instrumentation.CurrentActivity?.Finish();
            }).Wait();
            Server?.Dispose();
            Environment.SetEnvironmentVariable("HOME", oldHome);
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }

    /// <summary>What a user does to the shown views and reads from them; use on the main thread.</summary>
    static class Ui
    {
        public static T Find<T>(Element root, string name) where T : View => (T)root.GetViewByName(name);
        public static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        /// <summary>Taps the named tap recogniser, button or view.</summary>
        public static void Tap(Element root, string name)
        {
            var found = root.FindByName<object>(name) ?? root.GetViewByName(name);
            if (found is TapGestureRecognizer tap) tap.SendTapped(null);
            else if (found is Button button) ((IButtonController)button).SendClicked();
            else Tap((View)found);
        }

        public static string Text(Element root, string name) { var label = Find<Label>(root, name); return label.FormattedText?.ToString() ?? label.Text; }
        public static Picker PickerOf(Element root, string selector) => root.FindByName<SelectionItem>(selector).FindByName<Picker>("ItemsPicker");
        public static Settings Saved() => new DroidCacheService().Load<Settings>(nameof(Settings));
    }
}
