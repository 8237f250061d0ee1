/*
 * Shows one saved place as a list row. When the cell's binding context becomes a
 * FavoriteItemViewModel, it copies the name, a type-based icon, three formatted readings, and the
 * alert levels and directions into the XAML controls. It also subscribes once to the view model's
 * EditMode to swap the navigation hint for a delete label. Tapping the row either opens the place
 * detail page or deletes the item, depending on that mode. Appearing and disappearing toggle the
 * view model's IsVisible flag, and Dispose ends the edit-mode subscription.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using obsaVel.Extensions;
using obsaVel.Models;
using obsaVel.ViewModels;
using obsaVel.Contracts;
using obsaVel.Helpers;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteViewCell : ReactiveViewCell<FavoriteItemViewModel>, IDisposable
    {
        Color predictionValueColor = Color.Default;
       
        IDisposable editModeSubscription;

        public FavoriteViewCell()
        {
            InitializeComponent();

            // Read after InitializeComponent. This one color is used for both the value and the
            // unit text, and for the empty placeholder.
            predictionValueColor = UIHelper.GetAppResource<Color>("DarkBlueGrey");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var favorite = this.BindingContext as FavoriteItemViewModel;

            // If the context is null or of another type, the controls keep whatever they showed
            // before.
            if(favorite != null)
            {
                Name.Text = favorite.Location.Name;
                PlaceIcon.Source = SetIcon(favorite.Location.LocationType);

                WindSpeedValue.FormattedText = GetFormattedStringForValue(favorite.WindSpeed, 1);
                WaveHeightValue.FormattedText = GetFormattedStringForValue(favorite.WaveHeight, 1);
                SeaHeightValue.FormattedText = GetFormattedStringForValue(favorite.SeaHeight, 1);

                WindVelocityImage.AlertLevel = favorite.WindAlert;
                SeaHeightImage.AlertLevel = favorite.SeaHeightAlert;
                WaveHeightImage.AlertLevel = favorite.WaveAlert;

                WindVelocityImage.Direction = favorite.WindDegree;
                // Only the wave degree goes through GetRotatedFixedValue; the wind degree is used
                // as is. A missing wave degree clears the direction.
                WaveHeightImage.Direction = favorite.WaveDegree.HasValue? favorite.WaveDegree.Value.GetRotatedFixedValue(): (double?)null;

                // Rebinding a reused cell must not stack subscriptions. The expression watches the
                // ViewModel property chain, so one subscription follows later view models too.
                if (editModeSubscription == null)
                {
                    editModeSubscription = this.WhenAnyValue(v => v.ViewModel.EditMode).Subscribe(this.EditMode);
                }
            }
        }

        ImageSource SetIcon(LocationType locationType)
        {
            switch (locationType)
            {
                case LocationType.Beach:
                    return ImageSource.FromFile("playa.png");
                case LocationType.Harbor:
                    return ImageSource.FromFile("puerto.png");
            }

            // Used for every location type other than Beach and Harbor.
            return ImageSource.FromFile("localidad.png");
        }

        FormattedString GetFormattedStringForValue(PredictionValue value, int decimals)
        {
            // Shows the empty placeholder when the value is null or has no amount.
            return value != null && value.Ammount.HasValue
                ? UIHelper.GetMainDataFormattedString(value.FormatAmmount(decimals), value.Unit, predictionValueColor, predictionValueColor, -1d, -1d, "GothamBold", "GothamBold", true)
                : UIHelper.GetMainDataEmptyFormattedString(predictionValueColor, -1d, "GothamBold");
        }

        void EditMode(bool edit)
        {
            if (edit)
            {
                MoreText.IsVisible = false;
                ArrowImage.IsVisible = false;
                DeleteText.IsVisible = true;
            }
            else
            {
                MoreText.IsVisible = true;
                ArrowImage.IsVisible = true;
                DeleteText.IsVisible = false;
            }
        }

        async void PlaceDetailTapped(object sender, EventArgs e)
        {
            // One tap handler serves both modes: it navigates outside edit mode and deletes inside
            // it.
            if (this.ViewModel.EditMode == false)
            {
                await Locator.Current.GetService<INavigationService>().NavigateToAsync<PlaceDetailViewModel, PlaceDetailBundle>(new PlaceDetailBundle(this.ViewModel.Location));
            }
            else
            {
                this.ViewModel.DeleteItem();
            }
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // OnDisappearing sets this back to false.
            this.ViewModel.IsVisible = true;
        }

        protected override void OnDisappearing()
        {
            if (this.ViewModel != null)
            {
                this.ViewModel.IsVisible = false;
            }

            base.OnDisappearing();
        }

        public void Dispose()
        {
            // The subscription stays null until a FavoriteItemViewModel is first bound.
            this.editModeSubscription?.Dispose();
        }
    }
}
