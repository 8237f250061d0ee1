/*
 * Shows one favorite place as a list row: it fills a name label and an icon from the bound item,
 * and swaps the row between browse and delete layouts as the item's edit mode changes. A tap
 * either opens the place's detail page or deletes the item, depending on that mode. The item is
 * marked visible or hidden as the cell appears and disappears.
 */
using System;
using System.Reactive.Disposables;
using obsaVel.Contracts;
using obsaVel.Models;
using obsaVel.ViewModels;
using ReactiveUI;
using ReactiveUI.XamForms;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingFavoriteViewCell : ReactiveViewCell<FavoriteItemViewModel>
    {
        public LoadingFavoriteViewCell()
        {
            InitializeComponent();

            // The edit-mode subscription lasts only while the cell is activated; disposing it on
            // deactivation stops updates to a removed cell.
            this.WhenActivated(disposables => {
                this.WhenAnyValue(v => v.ViewModel.EditMode)
                    .Subscribe(EditMode)
                    .DisposeWith(disposables);
            });

        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // The as-cast yields null for any other binding context, and the label and icon then
            // keep their previous values.
            var item = BindingContext as FavoriteItemViewModel;

            if (item != null)
            {
                Name.Text = item.Location.Name;
                PlaceIcon.Source = SetIcon(item.Location.LocationType);
            }
        }

        private ImageSource SetIcon(LocationType locationType)
        {
            switch (locationType)
            {
                case LocationType.Harbor:
                    return ImageSource.FromFile("puerto.png");
                case LocationType.Beach:
                    return ImageSource.FromFile("playa.png");
                // Any location type other than harbor or beach falls back to the generic place
                // icon.
                default:
                    return ImageSource.FromFile("localidad.png");

            }
        }

        private void EditMode(bool edit)
        {
            // Only one layout shows at a time: the "more" text and arrow in normal mode, or the
            // delete text in edit mode.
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
            // EditMode is read when the tap happens, so the same gesture navigates in normal mode
            // and deletes in edit mode.
            if (!ViewModel.EditMode)
            {
                var navService = Locator.Current.GetService<INavigationService>();
                await navService.NavigateToAsync<PlaceDetailViewModel, PlaceDetailBundle>(new PlaceDetailBundle(ViewModel.Location));
            }
            else
            {
                ViewModel.DeleteItem();
            }

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsVisible = true;
        }

        protected override void OnDisappearing()
        {
            // The view model may already be unbound when the cell disappears, so it is only
            // updated when present.
            if (ViewModel != null)
            {
                ViewModel.IsVisible = false;
            }
            base.OnDisappearing();
        }
    }
}
