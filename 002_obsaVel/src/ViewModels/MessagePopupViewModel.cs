/*
 * View model for a popup that shows one message, passed in through a MessageBundle.
 */
using obsaVel.Contracts;
using obsaVel.Locales;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;
using System.Reactive.Linq;

namespace obsaVel.ViewModels
{
    public class MessageBundle:Bundle
    {
        public string Message{get;}

        public MessageBundle(string messge)
        {
            Message = messge;
        }
    }
    public class MessagePopupViewModel :BaseViewModel<MessageBundle>, IViewModel
    {
        public string Message
        {
            [ObservableAsProperty]
            get;
        }

        public MessagePopupViewModel() : base()
        {
            // Replaces the base back navigation with closing the popup.
            BackCommand = ReactiveCommand.CreateFromTask(async () =>
            {
                await _navigationService.PopPopup();
            });
            ResourceManager = InfoPopupLocal.ResourceManager;

            // Message stays null until a non-null Bundle is set; each new bundle's text is then
            // published to Message on the main thread.
            this.WhenAnyValue(v => v.Bundle)
                .Where(x => x != null)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Select(x => x.Message)
                .ToPropertyEx(this, x => x.Message);            
        }
    }
}
