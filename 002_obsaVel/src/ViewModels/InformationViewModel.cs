/*
 * Backs the information screen: its localized text comes from the tutorial resources, and it
 * creates one tutorial view model when constructed.
 */
using obsaVel.Locales;
using ReactiveUI.Fody.Helpers;

namespace obsaVel.ViewModels
{
    public class InformationViewModel : BaseViewModel
    {
        [Reactive]
        public TutorialViewModel TutorialViewModel { get; set; }

        public InformationViewModel()
        {
            ResourceManager = TutorialLocal.ResourceManager;
            TutorialViewModel = new TutorialViewModel();
        }
    }
}
