/*
 * Runs a three-step tutorial page whose commands and step state live in a view model. On each
 * activation the page takes its view model from the caller or the service locator, then binds its
 * commands and ties the step position to the step container both ways. Step changes also update
 * the step buttons, the Next label and the info control. The page also runs the view model's init
 * command while the unit items are unloaded, and passes back presses to the view model.
 */
using obsaVel.Locales;
using obsaVel.ViewModels;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using System;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialView : BaseView<TutorialViewModel>
    {
        public TutorialView()
        {
            InitializeComponent();

            // Sets the Next label before activation, so it has text before the first step value
            // arrives.
            Translates();

            this.WhenActivated((disposables) =>
            {
                // Keeps a view model set from outside and resolves one only when none was set.
                ViewModel = ViewModel ?? Locator.Current.GetService<TutorialViewModel>();

                this.BindCommand(ViewModel, vm => vm.NextStepCommand, v => v.TapNextStep).DisposeWith(disposables);
                this.BindCommand(ViewModel, vm => vm.ShowInfoCommand, v => v.TapInfo).DisposeWith(disposables);

                // Steps Commands
                StepOneButton.CommandParameter = 0;
                // Each step button carries its zero-based position, 0 to 2, for the shared select
                // command.
                this.BindCommand(ViewModel, vm => vm.SelectPositionCommand, v => v.StepOneButton).DisposeWith(disposables);
                StepTwoButton.CommandParameter = 1;
                this.BindCommand(ViewModel, vm => vm.SelectPositionCommand, v => v.StepTwoButton).DisposeWith(disposables);
                StepThreeButton.CommandParameter = 2;
                this.BindCommand(ViewModel, vm => vm.SelectPositionCommand, v => v.StepThreeButton).DisposeWith(disposables);

                // ViewModel change
                this.WhenAnyValue(v => v.ViewModel.Step)
                    .ObserveOn(RxApp.MainThreadScheduler)
                    .Subscribe(step =>
                    {
                        // For example, step 1 marks button two active and button three inactive,
                        // and keeps "next" with info shown. Step 2 switches to "finish" and hides
                        // info.
                        StepTwoButton.IsActive = step > 0;
                        StepThreeButton.IsActive = step > 1;
                        Next.Text = step < 2 ? TutorialLocal.next : TutorialLocal.finish;
                            Information.IsVisible = step < 2;
                    })
                    .DisposeWith(disposables);

                // Update view
                this.Bind(ViewModel, vm => vm.Step, v => v.StepContainer.Position).DisposeWith(disposables);

                // Runs init only once the command exists and the unit items are still null, so an
                // activation after loading does not load again.
                this.WhenAnyValue(v => v.ViewModel.InitCommand, v => v.ViewModel.SeaTemperatureUnitItems)
                    .Where(x => x.Item1 != null && x.Item2 == null)
                    .Select(x => Unit.Default)
                    .InvokeCommand(this, v => v.ViewModel.InitCommand)
                    .DisposeWith(disposables);
            });
        }

        /// <summary>
        /// With a view model, its OnBack result alone decides whether the press is handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (ViewModel != null)
            {
                return ViewModel.OnBack();
            }

            return base.OnBackButtonPressed();
        }

        void Translates()
        {
            Next.Text = TutorialLocal.next;
        }
    }
}
