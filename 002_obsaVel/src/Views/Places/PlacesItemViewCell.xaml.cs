/*
 * Renders the rows of a places list. The selector picks a header, empty-message or place cell by
 * each item's runtime type. The place cell fills its icon, label and favorite marker from its
 * bound item each time the binding context changes.
 */
using obsaVel.Models;
using obsaVel.Views.Places.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PlacesItemViewCell : ViewCell
	{
		public PlacesItemViewCell()
		{
			InitializeComponent();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();

			var placeItem = BindingContext as PlaceItem;
			// When the context is null, not a place item, or has no location, nothing is reset, so
			// a reused cell keeps showing its previous values.
			if (placeItem == null || placeItem.Location == null)
				return;

			LocationTypeImage.Source = GetLocationImage(placeItem.Location.LocationType);
			Text.Text = placeItem.Location.Name;
			IsFavoriteImage.IsVisible = placeItem.IsFavorite;
		}

		private ImageSource GetLocationImage(LocationType locationType)
		{
			switch (locationType)
			{
				case LocationType.City:
					return ImageSource.FromFile("localidad");
				case LocationType.Beach:
					return ImageSource.FromFile("playa");
				// Any location type other than City or Beach, including values added later, gets
				// this third image.
				default:
					return ImageSource.FromFile("puerto");
			}
		}
	}

	public class PlacesListTemplateSelector : DataTemplateSelector
	{
		private readonly DataTemplate HeaderTemplate;
		private readonly DataTemplate EmptyMessageTemplate;
		private readonly DataTemplate PlaceItemTemplate;

		/// <summary>
		/// The three templates are built once here and returned for every matching item, rather
		/// than created per row.
		/// </summary>
		public PlacesListTemplateSelector()
		{
			HeaderTemplate = new DataTemplate(typeof(PlacesHeaderViewCell));
			EmptyMessageTemplate = new DataTemplate(typeof(PlacesEmptyMessageViewCell));
			PlaceItemTemplate = new DataTemplate(typeof(PlacesItemViewCell));
		}

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			if (item is PlaceItemHeader)
				return HeaderTemplate;

			if (item is PlaceItemEmptyMessage)
				return EmptyMessageTemplate;

			if (item is PlaceItem)
				return PlaceItemTemplate;

			// Any item of another type makes template selection fail with this exception.
			throw new System.ArgumentException("Item type is not supported");
		}
	}
}
