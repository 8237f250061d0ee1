/*
 * Shows the first tutorial step as two selectable buttons bound to a TutorialViewModel. Both
 * buttons invoke the same user-type command, and their selected state mirrors IsAdvancedUser, so
 * exactly one appears selected. Bindings are created on each activation and released with that
 * activation's disposables.
 */
namespace obsaVel.Views.Tutorial.Controls {
    using System.Reactive.Disposables;
    using ReactiveUI;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;


    public partial class StepOne : global::ReactiveUI.XamForms.ReactiveContentView<global::obsaVel.ViewModels.TutorialViewModel> {
        /// <summary>
        /// Exposes the XAML-defined buttons so outside code can reach them.
        /// </summary>
        public global::obsaVel.Views.Controls.SelectableButton Simple {
            get { return this.OptionSimple; }
        }

        public global::obsaVel.Views.Controls.SelectableButton Advanced {
            get { return this.OptionAdvanced; }
        }

        public StepOne() {
            this.InitializeComponent();
            this.WhenActivated((disposables) => {
                if (this.ViewModel == null) {
                    // Falls back to the locator's registered view model only when none was
                    // assigned before activation.
                    this.ViewModel = Splat.DependencyResolverMixins.GetService<global::obsaVel.ViewModels.TutorialViewModel>(Splat.Locator.Current);
                }
                this.BindCommand(this.ViewModel, (vm => vm.SelectUserTypeCommand), (v => v.OptionSimple)).DisposeWith(disposables);
                this.BindCommand(this.ViewModel, (vm => vm.SelectUserTypeCommand), (v => v.OptionAdvanced)).DisposeWith(disposables);
                // Inverted so Simple shows selected when IsAdvancedUser is false.
                this.OneWayBind(this.ViewModel, (vm => vm.IsAdvancedUser), (v => v.@OptionSimple.@IsSelected), (isAdvancedUser => !isAdvancedUser)).DisposeWith(disposables);
                this.OneWayBind(this.ViewModel, (vm => vm.IsAdvancedUser), (v => v.@OptionAdvanced.@IsSelected)).DisposeWith(disposables);
            });
        }
    }
}
