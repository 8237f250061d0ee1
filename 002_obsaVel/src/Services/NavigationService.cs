using System;
using System.Linq;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Contracts.Managers;
using obsaVel.Extensions;
using obsaVel.ViewModels;
using obsaVel.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Splat;
using Xamarin.Forms;

namespace obsaVel.Services
{
    /// <summary>
    /// Pages come from the IViewFor&lt;TViewModel&gt; registrations, each with a new view model
    /// (bundle set before the page sees it). Pushes go to the NavigationPage of the selected
    /// MainView tab (or of the top modal page), popups to Rg.Plugins.Popup.
    /// </summary>
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Shows the Tutorial until the saved settings say it was done, then MainView. The culture
        /// is set first, since pages read their texts when built. loadCache is not used: settings
        /// are always read through the settings service, which loads them from the cache once.
        /// </summary>
        public void Initialize(bool loadCache = true)
        {
            SetCulture();
            var tutorialDone = Locator.Current.GetService<ISettingsService>().LoadSettings().TutorialDone;
            Application.Current.MainPage = tutorialDone
                ? CreatePage(new MainViewModel())
                : CreatePage(new TutorialViewModel());
        }

        public Task NavigateToAsync<TViewModel>() where TViewModel : BaseViewModel
        {
            return CurrentNavigation.PushAsync(CreatePage(NewViewModel<TViewModel>()));
        }

        public Task NavigateToAsync<TViewModel, TBundle>(TBundle bundle = null) where TViewModel : BaseViewModel<TBundle> where TBundle : Bundle
        {
            return CurrentNavigation.PushAsync(CreatePage(NewViewModel<TViewModel, TBundle>(bundle)));
        }

        /// <summary>
        /// Never pops a tab's real page back to the EmptyPage left beneath it; with nothing to pop
        /// on the stack the top modal page is closed.
        /// </summary>
        public async Task NavigateBackAsync()
        {
            var navigation = CurrentNavigation;
            var stack = navigation.NavigationStack;
            if (stack.Count > 1 && !(stack[stack.Count - 2] is EmptyPage))
                await navigation.PopAsync();
            else
                await PopModalAsync();
        }

        public Task ShowPopUp<TViewModel, TBundle>(TBundle bundle = null) where TViewModel : BaseViewModel<TBundle> where TBundle : Bundle
        {
            return PopupNavigation.Instance.PushAsync((PopupPage)CreatePage(NewViewModel<TViewModel, TBundle>(bundle)));
        }

        public Task ShowPopUp<TViewModel>() where TViewModel : BaseViewModel
        {
            return PopupNavigation.Instance.PushAsync((PopupPage)CreatePage(NewViewModel<TViewModel>()));
        }

        public Task PopPopup()
        {
            return PopupNavigation.Instance.PopupStack.Count > 0 ? PopupNavigation.Instance.PopAsync() : Task.CompletedTask;
        }

        public Task PushModalAsync<TViewModel, TBundle>(TBundle bundle = null) where TViewModel : BaseViewModel<TBundle> where TBundle : Bundle
        {
            return Application.Current.MainPage.Navigation.PushModalAsync(CreatePage(NewViewModel<TViewModel, TBundle>(bundle)));
        }

        public Task PopModalAsync()
        {
            var navigation = Application.Current.MainPage.Navigation;
            return navigation.ModalStack.Count > 0 ? navigation.PopModalAsync() : Task.CompletedTask;
        }

        public Task ShowAlert(string title, string message, string accept)
        {
            return CurrentPage?.DisplayAlert(title, message, accept) ?? Task.CompletedTask;
        }

        public void SetCulture()
        {
            var language = Locator.Current.GetService<ISessionManager>().GetSelectedLanguage();
            Locator.Current.GetService<ILocalizationManager>().CurrentCultureInfo = language.ToCultureInfo();
        }

        /// <summary>
        /// The top modal page, else the main page; for a tabbed page, its selected tab.
        /// </summary>
        private static Page TopContainer
        {
            get
            {
                var main = Application.Current.MainPage;
                var top = main?.Navigation.ModalStack.LastOrDefault() ?? main;
                return top is TabbedPage tabs ? tabs.CurrentPage : top;
            }
        }

        private static INavigation CurrentNavigation => TopContainer.Navigation;

        private static Page CurrentPage => TopContainer is NavigationPage navigationPage ? navigationPage.CurrentPage : TopContainer;

        private static Page CreatePage<TViewModel>(TViewModel viewModel) where TViewModel : BaseViewModel
        {
            return viewModel.GetView() ?? throw new InvalidOperationException($"No view is registered for {typeof(TViewModel).Name}");
        }

        private static TViewModel NewViewModel<TViewModel, TBundle>(TBundle bundle) where TViewModel : BaseViewModel<TBundle> where TBundle : Bundle
        {
            var viewModel = NewViewModel<TViewModel>();
            viewModel.Bundle = bundle;
            return viewModel;
        }

        /// <summary>
        /// View models take only optional arguments (their services, resolved from Splat when
        /// null), so the constructor is called with the defaults.
        /// </summary>
        private static TViewModel NewViewModel<TViewModel>()
        {
            var constructor = typeof(TViewModel).GetConstructors()
                .Where(x => x.GetParameters().All(p => p.IsOptional))
                .OrderBy(x => x.GetParameters().Length)
                .First();
            return (TViewModel)constructor.Invoke(constructor.GetParameters().Select(p => p.DefaultValue).ToArray());
        }
    }
}
