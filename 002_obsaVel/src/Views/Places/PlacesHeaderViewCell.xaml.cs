using ReactiveUI;
using obsaVel.ViewModels.Places;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places
{
    public partial class PlacesHeaderViewCell : ViewCell
    {
        public PlacesHeaderViewCell()
        {
            // Loads the paired XAML, which defines all of this header cell's content.
            InitializeComponent();
        }
    }
}
