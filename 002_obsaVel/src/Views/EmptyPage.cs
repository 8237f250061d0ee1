/*
 * Builds a placeholder page that shows a centered, localized loading label under a custom
 * navigation bar without a back button, and hides the platform navigation bar. All layout is
 * assembled once in the constructor.
 */
using Xamarin.Forms;
using obsaVel.Views.Controls;
using obsaVel.Helpers;

namespace obsaVel.Views
{
    public class EmptyPage : ContentPage
    {
        public EmptyPage()
        {
            
            // Hides the platform bar so that only the custom navigation bar added below is shown
            // at the top.
            NavigationPage.SetHasNavigationBar(this, false);
            // The resource indexer throws if the key is missing, and the cast throws if the stored
            // value is not a Color.
            Color mainColor = (Color)Application.Current.Resources["PrimaryBlueLight"];
            Label lbl = new Label()
            {
                FontFamily = UIHelper.GetAppResource<string>("GothamMedium"),
                TextColor = mainColor,
                FontSize = UIHelper.GetAppResource<double>("SizeBase"),
                HorizontalOptions = LayoutOptions.Center,
                Text = Locales.ApplicationLocal.loading
            };

          


            StackLayout carouselStack = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children = { lbl }
            };
                        
            // The auto row takes the navigation bar's own height, and the star row gives all
            // remaining height to the label stack, which centers itself there.
            var grid = new Grid()
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            //add navbar
            CustomNavBar navigationbar = new CustomNavBar() { ShowBackButton = false };

            grid.Children.Add(navigationbar);
            Grid.SetRow(navigationbar, 0);


            grid.Children.Add(carouselStack);
            // Places the label stack in the star row, below the navigation bar.
            Grid.SetRow(carouselStack, 1);

            Content = grid;

        }
    }
}
