/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredictionHelpView : ContentView
    {
        public PredictionHelpView()
        {
            // Builds the XAML-defined content, so named child elements exist only after this call.
            InitializeComponent();  
         
        }
    }
}
