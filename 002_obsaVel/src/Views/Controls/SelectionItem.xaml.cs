/*
 * A labelled picker bound to ISelectableItem objects. When ItemsSource changes, each item's
 * DisplayName is copied into the picker in the same order, so picker index i always names
 * ItemsSource element i. Setting SelectedItem moves the picker to that element's index. When the
 * user picks an entry, the element is written back to the two-way SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using obsaVel.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2014/forms", "obsaVel.Views.Controls")]

// ReSharper disable once CheckNamespace

namespace obsaVel.Views.Controls
{
	public partial class SelectionItem : ContentView
	{
		public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(SelectionItem), "");

		public string Label
		{
			get { return (string)GetValue(LabelProperty); }
			set { SetValue(LabelProperty, value); }
		}

		public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable<ISelectableItem>), typeof(SelectionItem), default(IEnumerable<ISelectableItem>), BindingMode.OneWay, propertyChanged: ItemsSourceChanged);

		private static void ItemsSourceChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			// A null source or the same reference again is skipped, so clearing ItemsSource leaves
			// the old strings in the picker.
			if (newvalue == null || newvalue == oldvalue)
				return;

			var selectionItem = (SelectionItem)bindable;
			selectionItem.SetItems();
		}

		private void SetItems()
		{
			var itemsSourceStr = this.ItemsSource.Select(x => x.DisplayName).ToList();
			ItemsPicker.ItemsSource = itemsSourceStr;
		}

		public IEnumerable<ISelectableItem> ItemsSource
		{
			get { return (IEnumerable<ISelectableItem>)GetValue(ItemsSourceProperty); }
			set { SetValue(ItemsSourceProperty, value); }
		}

		public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(ISelectableItem), typeof(SelectionItem), default(ISelectableItem), BindingMode.TwoWay, propertyChanged: OnSelectedItemChanged);
		static void OnSelectedItemChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			var pickerSelection = bindable as SelectionItem;
			if (pickerSelection != null)
			{
				var newSelectedItem = (ISelectableItem)newvalue;

				// Items missing from the source are ignored, and the picker keeps its previous
				// index; for example, with source [A, B, C], setting C gives index 2.
				if (pickerSelection.ItemsSource != null && pickerSelection.ItemsSource.Contains(newSelectedItem))
				{
					var newIndex = pickerSelection.ItemsSource.IndexOf(newSelectedItem);
					pickerSelection.ItemsPicker.SelectedIndex = newIndex;
				}
			}
		}

		public ISelectableItem SelectedItem
		{
			get { return (ISelectableItem)GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}

		public SelectionItem()
		{
			InitializeComponent ();
			// On iOS the index event fires only when the user finishes with the picker, not on
			// every scroll step.
			ItemsPicker.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);
			ItemsPicker.SelectedIndexChanged += ItemsPickerOnSelectedIndexChanged;
		}

		private void ItemsPickerOnSelectedIndexChanged(object sender, EventArgs e)
		{
			if(ItemsSource == null)
				return;

			var index = ItemsPicker.SelectedIndex;
			// An index of -1 means nothing is selected, and an index past the end is ignored; for
			// example, index 3 with three items is dropped.
			if(ItemsSource.Count() >= 0 && index >= 0 && index < ItemsSource.Count())
			{
				SelectedItem = ItemsSource.ElementAt(index);
			}
		}
	}
}
