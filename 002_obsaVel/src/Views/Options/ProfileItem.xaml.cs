/*
 * A reusable view with a bindable Text property whose Label binds against the view itself, so Text
 * assigned by a parent flows into the label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileItem : ContentView
    {
        public static readonly BindableProperty TextProperty = 
          BindableProperty.Create("Text", 
            typeof(string), 
            typeof(ProfileItem), 
            null);


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        
        public ProfileItem()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates Label; without it the label
            // would bind against whatever context it inherits.
            Label.BindingContext = this;
        }
    }
}
