/*
 * Base for popup pages bound to a ReactiveUI view model. The ViewModel bindable property holds the
 * view model, and its change callback copies the new value into BindingContext so XAML bindings
 * follow whichever view model is assigned.
 */
using obsaVel.ViewModels;
using ReactiveUI;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace obsaVel.Views
{
    public class BasePopup<TViewModel> : PopupPage, IViewFor<TViewModel> where TViewModel : BaseViewModel
    {
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create("ViewModel", typeof(TViewModel), typeof(BasePopup<TViewModel>), default(TViewModel), BindingMode.OneWay, null, OnViewModelChanged);

        public TViewModel ViewModel
        {
            get
            {
                return (TViewModel)GetValue(ViewModelProperty);
            }
            set
            {
                SetValue(ViewModelProperty, value);
            }
        }

        object IViewFor.ViewModel
        {
            get { return ViewModel; }
            // Assigning an object of another type through the non-generic interface throws
            // InvalidCastException, while null passes through.
            set { ViewModel = (TViewModel)value; }
        }

        private static void OnViewModelChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            bindable.BindingContext = newvalue;
        }
    }
}
