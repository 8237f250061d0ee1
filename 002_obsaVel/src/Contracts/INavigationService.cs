/*
 * Navigation is keyed by view-model type rather than by page: callers name a BaseViewModel type,
 * and for view models derived from BaseViewModel<TBundle> they may also pass a Bundle. The
 * contract covers stack navigation, popups, modals, alerts and culture setup.
 */
using System.Threading.Tasks;
using obsaVel.ViewModels;
using obsaVel.Views;
using Xamarin.Forms;

namespace obsaVel.Contracts
{
    public interface INavigationService
    {
        /// <summary>
        /// loadCache is optional and defaults to true.
        /// </summary>
        void Initialize(bool loadCache = true);
        Task NavigateToAsync<TViewModel>() where TViewModel: BaseViewModel;
        /// <summary>
        /// The constraints tie the bundle type to the view model's generic argument, so a
        /// mismatched bundle fails at compile time; bundle may also be left null.
        /// </summary>
        Task NavigateToAsync<TViewModel, TBundle>(TBundle bundle = null) where TViewModel : BaseViewModel<TBundle> where TBundle : Bundle;
        Task NavigateBackAsync();

        /// <summary>
        /// Popups are removed with PopPopup, a separate call from NavigateBackAsync.
        /// </summary>
        Task ShowPopUp<TViewModel, TBundle>(TBundle bundle = null) where TViewModel : BaseViewModel<TBundle> where TBundle : Bundle;
        Task ShowPopUp<TViewModel>() where TViewModel : BaseViewModel;
        Task PopPopup();

        Task PushModalAsync<TViewModel, TBundle>(TBundle bundle = null) where TViewModel : BaseViewModel<TBundle> where TBundle : Bundle;
        Task PopModalAsync();

        Task ShowAlert(string title, string message, string accept);
        void SetCulture();
    }
}
