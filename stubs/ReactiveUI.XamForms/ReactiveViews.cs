// Stands in for ReactiveUI.XamForms' ReactiveContentView<T> and ReactiveViewCell<T>.
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    public class ReactiveContentView<TViewModel> : ContentView, IViewFor<TViewModel> where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty = ViewModelBinding.Create<TViewModel>(typeof(ReactiveContentView<TViewModel>));

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ViewModelBinding.Follow<TViewModel>(this, ViewModelProperty);
        }
    }

    public class ReactiveViewCell<TViewModel> : ViewCell, IViewFor<TViewModel> where TViewModel : class
    {
        public static readonly BindableProperty ViewModelProperty = ViewModelBinding.Create<TViewModel>(typeof(ReactiveViewCell<TViewModel>));

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            ViewModelBinding.Follow<TViewModel>(this, ViewModelProperty);
        }
    }

    /// <summary>
    /// ViewModel and BindingContext follow each other: setting the view model sets the binding
    /// context, and a binding context that is null or a TViewModel becomes the view model (other
    /// types, such as a parent page's view model inherited by a child view, are ignored).
    /// </summary>
    static class ViewModelBinding
    {
        public static BindableProperty Create<TViewModel>(System.Type owner) =>
            BindableProperty.Create("ViewModel", typeof(TViewModel), owner, null, BindingMode.OneWay, null, (b, o, n) => b.BindingContext = n);

        public static void Follow<TViewModel>(BindableObject view, BindableProperty property)
        {
            if (view.BindingContext == null || view.BindingContext is TViewModel)
                view.SetValue(property, view.BindingContext);
        }
    }
}
