/*
 * Xamarin.Forms content view whose layout is loaded from paired XAML.
 */
using Xamarin.Forms;

namespace obsaVel.Views
{
    public partial class TutorialStepOneHelpView : ContentView
    {
        public TutorialStepOneHelpView ()
        {
            // Builds the XAML-declared elements; they don't exist until this runs.
            InitializeComponent ();
        }
    }
}
