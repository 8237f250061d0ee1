/*
 * Holds a title and two URLs for a graphic and offers a command that asks the platform service to
 * show the full-screen URL with that title. Both services are resolved from the Splat locator in
 * the constructor, and the URLs cannot change after construction.
 */
using System.Reactive;
using obsaVel.Contracts;
using obsaVel.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace obsaVel.ViewModels
{
    public class GraphicViewModel : BaseViewModel
    {
        [ReactiveUI.Fody.Helpers.Reactive]
        public ReactiveCommand<Unit, Unit> FullScreenCommand { get; private set; }

        public string ListUrl { get; private set; }

        public string FullScreenUrl { get; private set; }

        private readonly IPlatformService _platformService;

        public GraphicViewModel(string title, string listUrl, string fullscreenUrl) : base()
        {
            _navigationService = Locator.Current.GetService<INavigationService>();
            _platformService = Locator.Current.GetService<IPlatformService>();

            Title = title;
            ListUrl = listUrl;
            FullScreenUrl = fullscreenUrl;

            // ReactiveCommand.Create wraps the synchronous method as a parameterless command that
            // returns Unit.
            FullScreenCommand = ReactiveCommand.Create(ShowFullScreenUrl);
        }

        private void ShowFullScreenUrl()
        {
            // A null or empty full-screen URL makes the command do nothing rather than reach the
            // platform service.
            if (string.IsNullOrEmpty(FullScreenUrl))
            {
                return;
            }

            _platformService.ShowFullScreenUrl(FullScreenUrl, Title);
        }
    }
}
