/*
 * Backs a level information popup. A non-null Bundle sets InfoType through SetData, stream errors
 * are logged, and Close pops the popup. Its strings come from the help resources.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Reactive.Linq;
using ReactiveUI;
using obsaVel.Locales;

namespace obsaVel.ViewModels
{
    public class LevelInfoViewModel : BaseViewModel<LevelInfoBundle>
    {
        public LevelInfoViewType InfoType { get; private set; }

        public LevelInfoViewModel()
        {
            ResourceManager = HelpLocal.ResourceManager;

            this
                .WhenAnyValue(x => x.Bundle)
                .Where(x => x != null)
                .Subscribe(x =>
                {
                    SetData(x);
                },
                ex =>
                {
                    LogError(ex);
                });
        }

        public void SetData(LevelInfoBundle bundle)
        {
            InfoType = bundle.InfoType;
        }

        public async void Close()
        {
            await _navigationService.PopPopup();
        }
    }
}
