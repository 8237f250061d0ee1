/*
 * Popup page that makes sure it has an InfoPopupViewModel when activated and wires that view
 * model's back command to the accept button, keeping BindingContext equal to ViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using System.Reactive.Disposables;
using ReactiveUI.XamForms;
using ReactiveUI;
using obsaVel.ViewModels;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InfoPopupView : PopupPage, IViewFor<InfoPopupViewModel>, IActivatableView
    {
        public InfoPopupView()
        {
            InitializeComponent();
            // Bindings made here are disposed on deactivation and rebuilt on each activation.
            this.WhenActivated(disposables => 
            {
                // Only creates a view model when none was assigned before activation.
                if (ViewModel is null)
                {
                    ViewModel = new InfoPopupViewModel();
                }

                this.BindCommand(ViewModel, vm => vm.BackCommand, v => v.AcceptButton).DisposeWith(disposables);
            });
        }

        public InfoPopupViewModel ViewModel
        {
            get => (InfoPopupViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create(nameof(ViewModel), typeof(InfoPopupViewModel), typeof(InfoPopupView), null, BindingMode.OneWay, null, OnViewModelChanged);

        private static void OnViewModelChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // XAML bindings follow the ViewModel because each assignment is copied here.
            bindable.BindingContext = newvalue;
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            // Any object other than an InfoPopupViewModel or null throws InvalidCastException.
            set => ViewModel = (InfoPopupViewModel)value;
        }
    }
}
