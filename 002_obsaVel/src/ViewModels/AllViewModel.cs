/*
 * Fetches the list of locations from the session manager each time the view appears and exposes it
 * as a reactive property, so bound views refresh when a new list is assigned. The session manager
 * is either passed in or resolved from the Splat locator.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using obsaVel.Contracts;
using obsaVel.Models;
using obsaVel.Models.Api;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;

namespace obsaVel.ViewModels
{
    public class AllViewModel : BaseViewModel
    {
        [ReactiveUI.Fody.Helpers.Reactive]
        public List<BaseLocation> Locations { get; set; }

        private readonly ISessionManager _sessionManager;

        public AllViewModel(ISessionManager sessionManager = null) : base()
        {
            // A null argument falls back to the service registered in the Splat locator, so
            // callers can supply their own manager.
            this._sessionManager = sessionManager ?? Locator.Current.GetService<ISessionManager>();
        }

        /// <summary>
        /// Loads the places each time the view shows; a failed load is logged.
        /// </summary>
        public override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // OnAppearing is async void, so no caller can observe its task; errors from Init
                // have to be caught here.
                await Init();
            }
            catch (System.Exception e)
            {
                LogError(e);
            }
        }

        private async Task Init()
        {            
            // The whole list is replaced on each load, and the Reactive attribute raises the
            // change notification for it.
            Locations = await _sessionManager.GetLocations(CTS.Token);
        }
    }
}
