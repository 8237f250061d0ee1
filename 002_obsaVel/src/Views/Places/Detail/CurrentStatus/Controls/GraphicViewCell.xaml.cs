/*
 * Displays a list cell whose title text and full-screen tap gesture are bound to a
 * GraphicViewModel while the cell is active, and which loads the view model's ListUrl into its web
 * view only once that view has a nonzero size.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaVel.ViewModels;

namespace obsaVel.Views.Places.Detail.CurrentStatus.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GraphicViewCell : ReactiveViewCell<GraphicViewModel>
    {
        #region Constructors

        public GraphicViewCell()
        {
            InitializeComponent();

            // Each binding is passed to disposables so that it is released when the cell
            // deactivates.
            this.WhenActivated(disposables =>
                {
                    disposables(this.OneWayBind(ViewModel, vm => vm.Title, v => v.Title.Text));

                    disposables(this.BindCommand(ViewModel, vm => vm.FullScreenCommand, v => v.FullScreenTapGesture));
                });

            WebView.SizeChanged += (sender, args) =>
            {
                int width = (int)((WebView)sender).Width;
                int height = (int)((WebView)sender).Height;
                // A zero width or height means the web view has no area yet, so loading waits for
                // a later size change.
                if (height == 0 || width == 0)
                    return;
                if (ViewModel == null)
                    return;
                WebView.Source = ViewModel.ListUrl;
            };
        }

        #endregion Constructors
    }
}
