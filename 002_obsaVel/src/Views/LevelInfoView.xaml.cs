/*
 * Popup that, on activation, adds one help or tutorial view to OverlayGrid, picked by the view
 * model's InfoType, and closes through the view model when the overlay is tapped. An InfoType with
 * no matching case adds nothing, and system padding is enabled only on Android.
 */
using obsaVel.ViewModels;
using ReactiveUI;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views
{
    /// <summary>
    /// Help/Tutorial windows
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LevelInfoView : BasePopup<LevelInfoViewModel>
    {
        public LevelInfoView()
        {
            InitializeComponent();

            if (Device.RuntimePlatform == "Android")
                HasSystemPadding = true;
            else
                HasSystemPadding = false;

            OverlayGrid.GestureRecognizers.Add(new TapGestureRecognizer(a =>
            {
                // The null-conditional call makes a tap before a view model is set do nothing.
                ViewModel?.Close();
            }));

            this.WhenActivated(disposables =>
            {
                if(ViewModel != null)
                {
                    // PlaceDetail maps to the prediction help view; the other cases map to the
                    // view of the matching name.
                    switch (ViewModel.InfoType)
                    {
                        case LevelInfoViewType.SeaStatus:
                            OverlayGrid.Children.Add(new SeaStatusHelpView());
                            break;
                        case LevelInfoViewType.PlaceDetail:
                            OverlayGrid.Children.Add(new PredictionHelpView());
                            break;
                        case LevelInfoViewType.Tutorial1:
                            OverlayGrid.Children.Add(new TutorialStepOneHelpView()); 
                            break;
                        case LevelInfoViewType.Tutorial2A:
                            OverlayGrid.Children.Add(new TutorialStepTwoAView());
                            break;
                        case LevelInfoViewType.Tutorial2B:
                            OverlayGrid.Children.Add(new TutorialStepTwoBView());
                            break;
                    }
                }
            });
        }

        /// <summary>
        /// Only defers to the base popup; the content is built in WhenActivated instead.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }

}
