using Android.App;
using Android.OS;
using Android.Webkit;

namespace obsaVel.Droid
{
    /// <summary>
    /// Shows one web page over the whole screen, titled by the caller. DroidPlatformService starts
    /// it with the page URL and the title as intent extras.
    /// </summary>
    [Activity(Label = "obsaVel")]
    public class FullScreenActivity : Android.Support.V7.App.AppCompatActivity
    {
        public const string TargetUrlKey = "TargetUrlKey";
        public const string TitleKey = "TitleKey";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            Title = Intent.GetStringExtra(TitleKey);

            var webView = new WebView(this);
            // The graph pages draw themselves with JavaScript.
            webView.Settings.JavaScriptEnabled = true;
            // Links open inside this view rather than in the browser.
            webView.SetWebViewClient(new WebViewClient());
            SetContentView(webView);
            webView.LoadUrl(Intent.GetStringExtra(TargetUrlKey));
        }
    }
}
