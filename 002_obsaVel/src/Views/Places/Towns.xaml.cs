/*
 * Code-behind for a ContentView whose layout is defined in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places
{
    public partial class Towns : ContentView
    {
        public Towns()
        {
            InitializeComponent();
        }
    }
}
