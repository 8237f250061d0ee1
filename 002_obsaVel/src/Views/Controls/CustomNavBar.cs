/*
 * Builds a white header, a fixed 44-unit row above an optional bottom area, and keeps its parts in
 * step with its bindable properties. Every text, flag and location-type property calls Refresh on
 * change, and Refresh rewrites all the child views at once. The two View properties skip Refresh
 * and place their content straight into the right-hand holder or the bottom holder. The back arrow
 * pops the navigation stack of the page that holds the bar.
 */
using obsaVel.Models;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// Page header: back button (pops the page), location icon, title and subtitle, the
    /// NavigationItems on the right and BottomItem underneath.
    /// </summary>
    public class CustomNavBar : ContentView
    {
        /// <summary>
        /// Title through NavigationBottomContainerVisible share Refresh, so setting any one of them
        /// reapplies every field. By default the back button and bottom area show and the icon is
        /// hidden.
        /// </summary>
        public static readonly BindableProperty TitleProperty = ControlProperty.Create<CustomNavBar, string>(nameof(Title), null, n => n.Refresh());
        public static readonly BindableProperty SubtitleProperty = ControlProperty.Create<CustomNavBar, string>(nameof(Subtitle), null, n => n.Refresh());
        public static readonly BindableProperty HasIconProperty = ControlProperty.Create<CustomNavBar, bool>(nameof(HasIcon), false, n => n.Refresh());
        public static readonly BindableProperty ShowBackButtonProperty = ControlProperty.Create<CustomNavBar, bool>(nameof(ShowBackButton), true, n => n.Refresh());
        public static readonly BindableProperty LocationTypeProperty = ControlProperty.Create<CustomNavBar, LocationType>(nameof(LocationType), LocationType.City, n => n.Refresh());
        public static readonly BindableProperty NavigationBottomContainerVisibleProperty = ControlProperty.Create<CustomNavBar, bool>(nameof(NavigationBottomContainerVisible), true, n => n.Refresh());
        /// <summary>
        /// NavigationItems and BottomItem go straight into their holders, and a null value empties
        /// the holder.
        /// </summary>
        public static readonly BindableProperty NavigationItemsProperty = ControlProperty.Create<CustomNavBar, View>(nameof(NavigationItems), null, n => n.items.Content = n.NavigationItems);
        public static readonly BindableProperty BottomItemProperty = ControlProperty.Create<CustomNavBar, View>(nameof(BottomItem), null, n => n.bottom.Content = n.BottomItem);

        /// <summary>
        /// The back image is the arrow asset turned 180 degrees, with a 12-unit margin on each
        /// side.
        /// </summary>
        readonly Image back = new Image { Source = "ArrowBlue", Rotation = 180, WidthRequest = 24, Margin = new Thickness(12, 0) };
        readonly Image icon = new Image { WidthRequest = 24, HeightRequest = 24 };
        /// <summary>
        /// Long titles end in an ellipsis instead of wrapping, so the header row keeps its single
        /// line.
        /// </summary>
        readonly Label title = new Label { FontSize = 18, TextColor = Color.FromHex("#222e4c"), LineBreakMode = LineBreakMode.TailTruncation };
        readonly Label subtitle = new Label { FontSize = 12, TextColor = Color.FromHex("#626b82") };
        readonly ContentView items = new ContentView { HorizontalOptions = LayoutOptions.End };
        readonly ContentView bottom = new ContentView();

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string Subtitle { get => (string)GetValue(SubtitleProperty); set => SetValue(SubtitleProperty, value); }
        public bool HasIcon { get => (bool)GetValue(HasIconProperty); set => SetValue(HasIconProperty, value); }
        public bool ShowBackButton { get => (bool)GetValue(ShowBackButtonProperty); set => SetValue(ShowBackButtonProperty, value); }
        public LocationType LocationType { get => (LocationType)GetValue(LocationTypeProperty); set => SetValue(LocationTypeProperty, value); }
        public bool NavigationBottomContainerVisible { get => (bool)GetValue(NavigationBottomContainerVisibleProperty); set => SetValue(NavigationBottomContainerVisibleProperty, value); }
        public View NavigationItems { get => (View)GetValue(NavigationItemsProperty); set => SetValue(NavigationItemsProperty, value); }
        public View BottomItem { get => (View)GetValue(BottomItemProperty); set => SetValue(BottomItemProperty, value); }

        public CustomNavBar()
        {
            // The pop uses the bar's own Navigation, so it acts on the stack of the page that
            // holds the bar. It does not check ShowBackButton; hiding the arrow is what stops the
            // tap.
            back.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(async () => await Navigation.PopAsync()) });
            // The back arrow and items columns size to their content, and the title column takes
            // the space left over.
            var header = new Grid
            {
                HeightRequest = 44,
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition(), new ColumnDefinition { Width = GridLength.Auto } },
            };
            header.Children.Add(back, 0, 0);
            header.Children.Add(new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(12, 0),
                Children = { icon, new StackLayout { Spacing = 0, Children = { title, subtitle } } }
            }, 1, 0);
            header.Children.Add(items, 2, 0);
            BackgroundColor = Color.White;
            Content = new StackLayout { Spacing = 0, Children = { header, bottom } };
            // Change callbacks only run on a change, so without this call the defaults would never
            // reach the children. For example, the subtitle label would stay visible with a null
            // Subtitle.
            Refresh();
        }

        void Refresh()
        {
            back.IsVisible = ShowBackButton;
            icon.IsVisible = HasIcon;
            // Beach maps to "playa" and Harbor to "puerto". Every other type, City included, maps
            // to "localidad".
            icon.Source = LocationType == LocationType.Beach ? "playa" : LocationType == LocationType.Harbor ? "puerto" : "localidad";
            title.Text = Title;
            subtitle.Text = Subtitle;
            // An empty subtitle is hidden so it takes no height under the title.
            subtitle.IsVisible = !string.IsNullOrEmpty(Subtitle);
            // Only the bottom holder is hidden; its content stays set.
            bottom.IsVisible = NavigationBottomContainerVisible;
        }
    }
}
