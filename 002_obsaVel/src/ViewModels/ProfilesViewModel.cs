/*
 * Lets the user switch between simple and advanced mode, storing the choice through the session
 * manager. The toggle starts from the stored user type. Every change writes the type back,
 * including the initial value that WhenAnyValue emits on subscription. Switching to simple also
 * resets the sea-level reference to NivelMedio.
 */
using obsaVel.Contracts;
using obsaVel.Locales;
using obsaVel.Models;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using System;

namespace obsaVel.ViewModels
{
    public class ProfilesViewModel : BaseViewModel
    {
        private readonly ISessionManager _sessionManager;

        [Reactive]
        public bool IsAdvancedUser { get; set; }

        public ProfilesViewModel(ISessionManager sessionManager = null)
        {
            ResourceManager = ProfilesLocal.ResourceManager;
            _sessionManager = GetService(ref sessionManager);

            IsAdvancedUser = _sessionManager.GetUserType() == UserType.Advanced;

            this.WhenAnyValue(x => x.IsAdvancedUser)
                .Subscribe(x =>
                {
                    _sessionManager.SetUserType(x ? UserType.Advanced : UserType.Simple);

                    if (!IsAdvancedUser)
                        _sessionManager.SetSeaLevelReference(SeaLevelReference.NivelMedio);
                });
        }
    }
}
