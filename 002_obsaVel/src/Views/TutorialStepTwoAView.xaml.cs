/*
 * Code-behind for a content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialStepTwoAView : ContentView
    {
        public TutorialStepTwoAView()
        {
            // Builds the XAML-declared children; named elements are null before this.
            InitializeComponent();
        }
    }
}
