/*
 * Shows a compact graph cell that binds the view model's title and full-screen command on
 * activation, and loads the view model's URL into an embedded web view only once the view has a
 * real size. A bindable height sets the surrounding frame's height request.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using obsaVel.ViewModels;

namespace obsaVel.Views.Places.Detail.CurrentStatus.Controls
{
    public partial class GraphicViewCellMini : ReactiveContentView<GraphicViewModel>
    {
       
        public GraphicViewCellMini()
        {
            InitializeComponent();
           
            // Registered on activation so the bindings are disposed when the view deactivates.
            this.WhenActivated(disposables =>
            {
                disposables(this.OneWayBind(ViewModel, vm => vm.Title, v => v.Title.Text));
                disposables(this.BindCommand(ViewModel, vm => vm.FullScreenCommand, v => v.FullScreenTapGesture));
            });


            // Loading is skipped while width or height truncates to zero, before a view model
            // exists, or once a source is set, so later resizes do not reload the page.
            WebView.SizeChanged += (sender, args) =>
            {

                if ((int)((WebView)sender).Width == 0)
                {
                    return;
                }

                if ((int)((WebView)sender).Height == 0)
                {
                    return;
                }

                if (ViewModel == null)
                {
                    return;
                }

                if (WebView.Source != null)
                {
                    return;
                }

                WebView.Source = ViewModel.ListUrl;
            };
        }

        public static readonly BindableProperty GraphHeightProperty =
            BindableProperty.Create(nameof(GraphHeight), typeof(double), typeof(GraphicViewCellMini), 0.0, BindingMode.OneWay,
        propertyChanged: GrahicHeightChanged);


        static void GrahicHeightChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            if (newvalue == null)
            {
                return;
            }

            // Values below 1, such as the 0.0 default, leave the frame's height request unchanged.
            if ((double)newvalue < 1)
            {
                return;
            }
            ((GraphicViewCellMini)bindable).FrameContainer.HeightRequest = (double)newvalue;
        }


        public double GraphHeight
        {
            get { return (double)GetValue(GraphHeightProperty); }
            set { SetValue(GraphHeightProperty, value); }
        }

    }
}
