/*
 * Binds two switches two-way to the view model's IsAdvancedUser flag, one directly and one
 * inverted, so flipping either switch moves the other.
 */
using System.Reactive.Disposables;
using ReactiveUI;
using ReactiveUI.XamForms;
using obsaVel.ViewModels;
using Xamarin.Forms.Xaml;
using System.Reactive.Linq;
using obsaVel.Extensions;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfilesView
    {
        public ProfilesView()
        {
            InitializeComponent();

            // The bindings are disposed on deactivation, so they live only while the view is
            // active.
            this.WhenActivated((CompositeDisposable disposables) =>
            {
                this.Bind(ViewModel, vm => vm.IsAdvancedUser, v => v.AdvancedSwitch.IsToggled)
                    .DisposeWith(disposables);

                // Both converters negate, so if IsAdvancedUser is true then SimpleSwitch is off,
                // and turning SimpleSwitch on sets IsAdvancedUser to false.
                this.Bind(ViewModel, vm => vm.IsAdvancedUser, v => v.SimpleSwitch.IsToggled, v => !v, v => !v)
                    .DisposeWith(disposables);
            });
        }
    }
}
