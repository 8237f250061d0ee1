/*
 * Binds the third tutorial step's legal-conditions and contact taps to commands on the tutorial
 * view model while the view is active.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using Xamarin.Forms;
using obsaVel.ViewModels;

namespace obsaVel.Views.Tutorial.Controls
{
    public partial class StepThree : ReactiveContentView<TutorialViewModel>
    {
        public StepThree()
        {
            InitializeComponent();

            this.WhenActivated(disposables =>
            {
                // When no view model has been assigned, one is resolved from Splat's locator so
                // the bindings below have a target.
                if (ViewModel == null)
                {
                    ViewModel = Splat.DependencyResolverMixins.GetService<TutorialViewModel>(Locator.Current);
                }

                // Each binding is added to the activation disposables, so it is released on
                // deactivation and created again on the next activation.
                this.BindCommand(ViewModel,
                                    vm => vm.OpenLegalConditionsCommand,
                                    v => v.LegalTap)
                    .DisposeWith(disposables);

                this.BindCommand(ViewModel,
                                    vm => vm.SendMailCommand,
                                    v => v.ContactTap)
                    .DisposeWith(disposables);
            });
        }
    }
}
