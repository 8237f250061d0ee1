/*
 * Base for tabbed pages bound to a ReactiveUI view model. It holds the view model in a bindable
 * property whose change callback sets BindingContext and then calls a virtual hook.
 */
using System.Reactive.Linq;
using obsaVel.Helpers;
using obsaVel.ViewModels;
using ReactiveUI;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views
{
    public class BaseTabbedPage<TViewModel> : Xamarin.Forms.TabbedPage, IViewFor<TViewModel> where TViewModel : BaseViewModel
    {
        public static readonly BindableProperty ViewModelProperty =
            BindableProperty.Create("ViewModel", typeof(TViewModel), typeof(BaseTabbedPage<TViewModel>), default(TViewModel), BindingMode.OneWay, null, OnViewModelChanged);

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
            set { ViewModel = (TViewModel)value; }
        }

        private static void OnViewModelChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // BindingContext is set before the hook runs, so an override already sees bindings
            // resolved against the new view model.
            bindable.BindingContext = newvalue;
            ((BaseTabbedPage<TViewModel>)bindable).OnViewModelChanged();
        }

        /// <summary>
        /// Empty by default. Subclasses override it to react to a new view model, and it also runs
        /// when the view model is set to null.
        /// </summary>
        protected virtual void OnViewModelChanged()
        {

        }
    }
}
