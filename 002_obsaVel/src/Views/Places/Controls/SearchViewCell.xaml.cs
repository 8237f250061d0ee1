/*
 * Shows one search result row for a BaseLocation: an icon picked from its location type and its
 * name. Values are copied into the named controls each time the binding context changes, not
 * through XAML bindings.
 */
using ReactiveUI.XamForms;
using obsaVel.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views.Places.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchViewCell : ReactiveViewCell<BaseLocation>
    {
        public SearchViewCell()
        {
            InitializeComponent();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var model = BindingContext as BaseLocation;
            // A null context, or one that is not a BaseLocation, leaves the icon and name as they
            // were.
            if (model == null)
                return;

            LocationTypeImage.Source = GetLocationImage(model.LocationType);
            LocationName.Text = model.Name;
        }

        ImageSource GetLocationImage(LocationType locationType)
        {
            switch (locationType)
            {
                case LocationType.City:
                    return ImageSource.FromFile("localidad");
                case LocationType.Beach:
                    return ImageSource.FromFile("playa");
                // Every LocationType other than City or Beach falls back to this image.
                default:
                    return ImageSource.FromFile("puerto");
            }
        }
    }
}
