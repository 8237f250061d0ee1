/*
 * Displays one PlaceItem as a small view: an icon picked from the location's type, the location
 * name, and a favorite marker that is visible only when the item is a favorite. The three bindings
 * are created on activation and released on deactivation.
 */
using System.Reactive.Disposables;
using FFImageLoading.Forms;
using obsaVel.Models;
using ReactiveUI;
using ReactiveUI.XamForms;
using Xamarin.Forms;

namespace obsaVel.Views.Places.Controls
{
    public partial class PlaceItemView : ReactiveContentView<PlaceItem> 
    {
        public PlaceItemView()
        {
            InitializeComponent();

            // Bindings made here are added to the activation's disposables, so they end when the
            // view deactivates and are created again on each activation.
            this.WhenActivated(disposables =>
            {
                // The location type is passed through GetLocationImage, so the image control
                // receives an ImageSource rather than the enum value.
                this.OneWayBind(this.ViewModel,
                        vm => vm.Location.LocationType,
                        v => v.LocationTypeImage.Source,
                        GetLocationImage)
                    .DisposeWith(disposables);

                this.OneWayBind(this.ViewModel,
                        vm => vm.Location.Name,
                        v => v.Text.Text)
                    .DisposeWith(disposables);

                this.OneWayBind(this.ViewModel,
                        vm => vm.IsFavorite,
                        v => v.IsFavoriteImage.IsVisible)
                    .DisposeWith(disposables);
            });
        }

        private ImageSource GetLocationImage(LocationType locationType)
        {
            switch (locationType)
            {
                case LocationType.City:
                    return ImageSource.FromFile("localidad");
                case LocationType.Beach:
                    return ImageSource.FromFile("playa");
                // Every type other than City or Beach falls through to the "puerto" image.
                default:
                    return ImageSource.FromFile("puerto");
            }
        }
    }
}
