/*
 * Code-behind for a list cell whose layout comes from its paired XAML, compiled at build time; the
 * constructor only loads that markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaVel.Models;
using obsaVel.ViewModels.Places;

namespace obsaVel.Views.Places
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlacesEmptyMessageViewCell : ViewCell
    {
        public PlacesEmptyMessageViewCell()
        {
            InitializeComponent();
        }
    }
}
