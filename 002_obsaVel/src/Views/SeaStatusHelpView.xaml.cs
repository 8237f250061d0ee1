/*
 * Code-behind for a XAML content view that only builds its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeaStatusHelpView : ContentView
    {
        public SeaStatusHelpView()
        {
            // Named XAML elements stay null until this call completes.
            InitializeComponent();
        }
    }
}
