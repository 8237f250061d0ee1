/*
 * Popup view model that reads its texts from the info popup resources; its back command closes the
 * top popup through the navigation service.
 */
using obsaVel.Locales;
using ReactiveUI;

namespace obsaVel.ViewModels
{
    public class InfoPopupViewModel : BaseViewModel
    {
        public InfoPopupViewModel()
        {
            ResourceManager = InfoPopupLocal.ResourceManager;
            BackCommand = ReactiveCommand.CreateFromTask(async () =>
                await _navigationService.PopPopup());
        }
    }
}
