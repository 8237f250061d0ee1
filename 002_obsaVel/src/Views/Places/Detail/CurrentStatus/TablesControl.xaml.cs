/*
 * Binds an Items collection to a list under a header showing today's date. Setting Items to a
 * non-null value hides the no-info message, shows the list and makes the collection its source.
 */
using System;
using System.Collections.Generic;
using obsaVel.Locales;
using obsaVel.Models;
using ReactiveUI.XamForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Detail.CurrentStatus {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TablesControl : ContentView {
		
		public static readonly BindableProperty ItemsProperty =
			BindableProperty.Create(
				nameof(Items),
				typeof(IEnumerable<PredictionTableItemViewModel>),
				typeof(TablesControl),
				defaultBindingMode: BindingMode.OneWay,
				propertyChanged: CollectionChanged);

		public IEnumerable<PredictionTableItemViewModel> Items {
			get => (IEnumerable<PredictionTableItemViewModel>) GetValue(ItemsProperty);
			set => SetValue(ItemsProperty, value);
		}
		
		public TablesControl() {
			InitializeComponent();
			// Only the weekday name is uppercased; the dd/MM/yyyy part follows it.
			Date.Text = $"{DateTime.Today:dddd}".ToUpper() + $" {DateTime.Today:dd/MM/yyyy}";
			ErrorNoInfo.Text = PlaceDetailCurrentStatus.errorNoInfo;
		}
		
		private static void CollectionChanged(BindableObject bindable, object oldvalue, object newvalue) {
			// Null leaves the list and message as they were.
			if(newvalue == null) return;
			
			var control = (TablesControl) bindable;
			control.SetItems();
		}

		private void SetItems() {
			// An empty collection still shows the list, not the message.
			ErrorNoInfo.IsVisible = false;
			TableItemsList.IsVisible = true;
			TableItemsList.ItemsSource = Items;
		}
	}
}
