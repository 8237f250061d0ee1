// Stands in for Rg.Plugins.Popup's PopupPage: a content page shown above the page stack.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool HasSystemPadding { get; set; } = true;
    }
}
