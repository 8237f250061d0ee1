/*
 * A content view with no behaviour of its own; its constructor only builds the layout declared in
 * XAML.
 */
using obsaVel.Models;
using obsaVel.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Detail.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PredictionItemHelper : ContentView
    {
        public PredictionItemHelper()
        {
            // Creates the XAML-declared child elements, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
