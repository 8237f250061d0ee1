/*
 * A reusable view that exposes a bindable Text property and points its Label's bindings at itself,
 * so a Text value set by a parent page reaches the label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Options
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisabledProfileItem : ContentView
    {
        public static readonly BindableProperty TextProperty = 
          BindableProperty.Create("Text", 
            typeof(string), 
            typeof(DisabledProfileItem), 
            null);


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        
        public DisabledProfileItem()
        {
            InitializeComponent();

            // InitializeComponent creates Label, so this line must come after it; from here on,
            // the label's bindings read from this view instead of an inherited context.
            Label.BindingContext = this;
        }
    }
}
