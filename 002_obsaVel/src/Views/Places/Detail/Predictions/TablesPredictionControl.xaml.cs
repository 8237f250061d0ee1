/*
 * Binds a date selector to the view model's dates and selected day while the view is active, and
 * shows a table list once a non-null item collection is set through a bindable property.
 */
using ReactiveUI;
using ReactiveUI.XamForms;
using System.Collections.Generic;
using System.Reactive.Disposables;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using obsaVel.Models;
using obsaVel.ViewModels;

namespace obsaVel.Views.Places.Detail.Predictions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TablesPredictionControl : ReactiveContentView<PlaceDetailPredictionViewModel>
    {
        public TablesPredictionControl()
		{
            InitializeComponent();

			// Bindings made here are disposed on deactivation, so they end with the view's active
			// period.
			this.WhenActivated(disposables =>
			{
				this.OneWayBind(ViewModel, vm => vm.DatesItems, v => v.DateSelector.ItemsSource)
					.DisposeWith(disposables);
                // The selected item is cast back to DateSelectableItem, so the selector should
                // only hold such items or null.
                this.Bind(ViewModel, vm => vm.SelectedDay, v => v.DateSelector.SelectedItem, v => v, v => (DateSelectableItem)v)
			        .DisposeWith(disposables);
                
            });
        }

        public static readonly BindableProperty ItemsProperty =
            BindableProperty.Create(nameof(Items), typeof(IEnumerable<PredictionTableItemViewModel>),
                typeof(TablesPredictionControl), null, BindingMode.OneWay, null, CollectionChanged);
        private static void CollectionChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            // A null collection leaves the current list and visibility settings unchanged.
            if (newvalue == null)
                return;

            ((TablesPredictionControl)bindable).SetItems();
        }
        private void SetItems()
        {
            // An empty collection still shows the list and hides ErrorNoInfo, because only null is
            // filtered out.
            TableItemsList.IsVisible = true;
            ErrorNoInfo.IsVisible = false;

            TableItemsList.ItemsSource = Items;
        }
        public IEnumerable<PredictionTableItemViewModel> Items
        {
            get { return (IEnumerable<PredictionTableItemViewModel>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }
    }

}
