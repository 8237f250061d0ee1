/*
 * Sets up a page of four option items that all run one view-model command, each telling it which
 * option was chosen. The constructor loads the XAML layout, then registers work that runs each
 * time the view is activated. On activation, each item gets a fixed Options value as its command
 * parameter and is bound to the shared OptionCommand. Every binding is added to the activation's
 * CompositeDisposable, so the bindings are released on deactivation and rebuilt on the next
 * activation.
 */
using System.Reactive.Disposables;

namespace obsaVel.Views {
    public partial class OptionsView : BaseView<global::obsaVel.ViewModels.OptionsViewModel>, IMainPageView {
        
        /// <summary>
        /// The Configuration, Profiles, Contact and Information items come from the XAML, so
        /// InitializeComponent must run before the activation block touches them.
        /// </summary>
        public OptionsView() {
            this.InitializeComponent();
            // Binding here rather than directly in the constructor ties each binding to one
            // activation, so the disposables collection ends it when the view goes inactive.
            ReactiveUI.ViewForMixins.WhenActivated(((ReactiveUI.IActivatableView)(this)), ((global::System.Action<global::System.Reactive.Disposables.CompositeDisposable>)((disposables) => {
                        // Each item carries its own Options value as CommandParameter, so the one
                        // shared command can tell which item invoked it; for example, tapping
                        // Profiles passes Options.Profiles to OptionCommand.
                        this.Configuration.CommandParameter = global::obsaVel.ViewModels.OptionsViewModel.Options.Configuration;
                        // DisposeWith hands the binding to the activation's disposables, so it is
                        // not left attached after deactivation.
                        ReactiveUI.CommandBinder.BindCommand<OptionsView, global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>, global::obsaVel.Views.Options.Controls.OptionItem>(this, this.ViewModel, ((global::System.Linq.Expressions.Expression<global::System.Func<global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>>>)((vm) => vm.OptionCommand)), ((global::System.Linq.Expressions.Expression<global::System.Func<OptionsView, global::obsaVel.Views.Options.Controls.OptionItem>>)((v) => v.Configuration))).DisposeWith(disposables);
                        this.Profiles.CommandParameter = global::obsaVel.ViewModels.OptionsViewModel.Options.Profiles;
                        ReactiveUI.CommandBinder.BindCommand<OptionsView, global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>, global::obsaVel.Views.Options.Controls.OptionItem>(this, this.ViewModel, ((global::System.Linq.Expressions.Expression<global::System.Func<global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>>>)((vm) => vm.OptionCommand)), ((global::System.Linq.Expressions.Expression<global::System.Func<OptionsView, global::obsaVel.Views.Options.Controls.OptionItem>>)((v) => v.Profiles))).DisposeWith(disposables);
                        this.Contact.CommandParameter = global::obsaVel.ViewModels.OptionsViewModel.Options.Contact;
                        ReactiveUI.CommandBinder.BindCommand<OptionsView, global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>, global::obsaVel.Views.Options.Controls.OptionItem>(this, this.ViewModel, ((global::System.Linq.Expressions.Expression<global::System.Func<global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>>>)((vm) => vm.OptionCommand)), ((global::System.Linq.Expressions.Expression<global::System.Func<OptionsView, global::obsaVel.Views.Options.Controls.OptionItem>>)((v) => v.Contact))).DisposeWith(disposables);
                        this.Information.CommandParameter = global::obsaVel.ViewModels.OptionsViewModel.Options.Information;
                        // Information follows the same pattern as the other three items; adding an
                        // option means setting another Options parameter and binding the same
                        // command.
                        ReactiveUI.CommandBinder.BindCommand<OptionsView, global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>, global::obsaVel.Views.Options.Controls.OptionItem>(this, this.ViewModel, ((global::System.Linq.Expressions.Expression<global::System.Func<global::obsaVel.ViewModels.OptionsViewModel, ReactiveUI.ReactiveCommand<global::obsaVel.ViewModels.OptionsViewModel.Options, global::System.Reactive.Unit>>>)((vm) => vm.OptionCommand)), ((global::System.Linq.Expressions.Expression<global::System.Func<OptionsView, global::obsaVel.Views.Options.Controls.OptionItem>>)((v) => v.Information))).DisposeWith(disposables);
                    })), null);
        }
        
        /// <summary>
        /// Keeps no state and always returns false, so every back request gets the same answer from
        /// this view.
        /// </summary>
        public bool OnBackRequested() {
            return false;
        }
    }
}
