// Stands in for the phone: serves the data APIs, launches the app's LauncherActivity on the Android stand-in, and prints each page and alert the app shows.
using System;
using System.Threading.Tasks;
using Android.App;
using obsaVel.Models;
using Xamarin.Forms;
using Platform = Xamarin.Forms.Platform.Android.Platform;

var url = Environment.GetEnvironmentVariable("OBSAVEL_API_URL");
using var server = string.IsNullOrEmpty(url) ? SeaData.SeaDataServer.Start(port: 0) : null;
var baseUrl = server?.BaseUrl ?? url.TrimEnd('/');
ApiCommon.SimoBaseUrl = baseUrl + "/simo";
ApiCommon.CMABaseUrl = baseUrl + "/cma2";
ApiCommon.AemetBaseUrl = baseUrl + "/opendata";
Console.WriteLine($"data: {baseUrl}");

void Print(Page page) => Console.WriteLine($"page: {page.GetType().Name} \"{page.Title}\"");

await Instrumentation.Launch(typeof(obsaVel.Droid.LauncherActivity));
// The pages already up are printed, then each one as it appears, all on the main thread.
while (!await Instrumentation.RunOnMainThread(() =>
{
    var app = Application.Current;
    if (app?.MainPage == null) return Task.FromResult(false);
    for (var page = app.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage) Print(page);
    app.PageAppearing += (sender, page) => Print(page);
    Platform.Alerts.CollectionChanged += (sender, e) => { foreach (var alert in e.NewItems) Console.WriteLine($"alert: {alert}"); };
    return Task.FromResult(true);
}))
    await Task.Delay(50);

var stop = new TaskCompletionSource();
Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.TrySetResult(); };
_ = Task.Run(() => { while (Console.ReadLine() != null) { } stop.TrySetResult(); });
await stop.Task;
