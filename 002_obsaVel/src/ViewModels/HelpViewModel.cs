/*
 * Backs a help popup. When a non-null Bundle arrives, SetData copies its hints and help type into
 * this view model, and errors on that stream are logged. Close removes the popup through the
 * navigation service.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using ReactiveUI;
using obsaVel.Locales;

namespace obsaVel.ViewModels
{
    public class HelpViewModel : BaseViewModel<HelpBundle>
    {
        public List<HelpHint> Hints { get; private set; }

        public HelpViewType HelpType { get; private set; }

        public HelpViewModel()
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

        public void SetData(HelpBundle bundle)
        {
            // These values are assigned without raising property-change notifications in this
            // code.
            Hints = bundle.Hints;
            HelpType = bundle.HelpType;
        }

        public async void Close()
        {
            await _navigationService.PopPopup();
        }
    }
}
