/*
 * A WebView subclass with no added behaviour, used for map content.
 */
using Xamarin.Forms;

namespace obsaVel.Views
{
    public class MapCustomWebView : WebView
    {
        public MapCustomWebView() : base()
        {
        }
    }
}
