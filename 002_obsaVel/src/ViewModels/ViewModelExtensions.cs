using ReactiveUI;
using Splat;
using Xamarin.Forms;

namespace obsaVel.ViewModels
{
    public static class ViewModelExtensions
    {
        /// <summary>
        /// A new page from the IViewFor&lt;TViewModel&gt; registration, showing this view model;
        /// null when none is registered.
        /// </summary>
        public static Page GetView<TViewModel>(this TViewModel viewModel) where TViewModel : BaseViewModel
        {
            var view = Locator.Current.GetService<IViewFor<TViewModel>>();
            if (view == null)
                return null;
            view.ViewModel = viewModel;
            return view as Page;
        }
    }
}
