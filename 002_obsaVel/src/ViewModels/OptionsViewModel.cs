/*
 * Turns a choice in the options menu into navigation or a support email request. Setting
 * SelectedOption fires OptionCommand through a reactive subscription, and the command awaits
 * NavigateToOption, which opens a screen or asks the platform service to compose an email. A
 * localized alert is shown if the email cannot be sent. Exceptions from the command are routed to
 * HandleError rather than escaping the pipeline.
 */
using obsaVel.Locales;
using obsaVel.Services;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;
using Splat;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace obsaVel.ViewModels
{
    public class OptionsViewModel : BaseViewModel
    {
        public enum Options
        {
            None,
            Profiles,
            Configuration,
            Notifications,
            Contact,
            Information
        }

        private readonly IPlatformService _platformService;

        [Reactive] public Options SelectedOption { get; set; }

        public ReactiveCommand<Options, Unit> OptionCommand { get; }

        public OptionsViewModel(IPlatformService platformService = null)
        {
            IsBusy = false;
            ResourceManager = OptionsLocal.ResourceManager;
            // A service passed by the caller takes precedence; otherwise the one registered in the
            // Splat locator is used.
            _platformService = platformService ?? Splat.Locator.Current.GetService<IPlatformService>();

            // The first value arrives before OptionCommand exists and is skipped by the null check.
            this.WhenAnyValue(vm => vm.SelectedOption)
                .Do(opt => OptionCommand?.Execute(opt).Subscribe())
                .Subscribe();

            OptionCommand = ReactiveCommand.CreateFromTask<Options>(async arg => { await NavigateToOption(arg); });
            // Observing ThrownExceptions keeps a failure in NavigateToOption from being rethrown
            // by ReactiveUI as an unhandled error.
            OptionCommand.ThrownExceptions.Subscribe(ex => HandleError(ex));
        }

        private void HandleError(Exception ex)
        {
            var message = ex.Message;
        }

        private async Task NavigateToOption(Options option)
        {
            // None and Notifications have no case here, so choosing them completes without any
            // action.
            switch (option)
            {
                case Options.Profiles:
                    await _navigationService.NavigateToAsync<ProfilesViewModel>();
                    break;

                case Options.Configuration:
                    await _navigationService.NavigateToAsync<ConfigurationViewModel>();
                    break;

                case Options.Contact:
                    var mailSent = _platformService.SendEmail("support@app-help.example");
                    // A false result from SendEmail only produces the alert; the command still
                    // completes normally.
                    if (!mailSent)
                        await _navigationService.ShowAlert(ApplicationLocal.genericErrorTitle, ApplicationLocal.sendMailError, ApplicationLocal.accept);

                    break;

                case Options.Information:
                    await _navigationService.NavigateToAsync<InformationViewModel>();
                    break;
            }
        }
    }
}
