/*
 * Page base that lays content out in a two-row grid: a header row sized to its content above a
 * body row that fills the rest. A full-cover white overlay sits over the body row and holds an
 * error image and a status label. Derived pages toggle these through the protected fields, and
 * tapping the image or the no-connection text calls the virtual ReloadPage. Header and body are
 * bindable, so XAML can set them, and whichever is set first creates the grid. On iOS the page
 * uses the safe area, plus a 20-unit top padding below version 11.
 */
using System;
using obsaVel.Helpers;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace obsaVel.Views
{
    public abstract class BaseView : ContentPage
    {
        public static readonly BindableProperty HeaderContentProperty =
            BindableProperty.Create("HeaderContent", typeof(View), typeof(BaseView), default(View), BindingMode.OneWay, null, HandleHeaderContentChanged);

        public View HeaderContent
        {
            get
            {
                return (View)GetValue(HeaderContentProperty);
            }
            set
            {
                SetValue(HeaderContentProperty, value);
            }
        }

        /// <summary>
        /// Only a non-null View on a BaseView is applied, so setting HeaderContent to null leaves
        /// whatever is already in the grid.
        /// </summary>
        private static void HandleHeaderContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            BaseView view = bindable as BaseView;
            View headView = newValue as View;

            if (view != null && headView != null)
            {
                view.SetHeaderContent(headView);
            }
        }

        public static readonly BindableProperty BodyContentProperty =
            BindableProperty.Create("BodyContent", typeof(View), typeof(BaseView), default(View), BindingMode.OneWay, null, HandleBodyContentChanged);

        public View BodyContent
        {
            get
            {
                return (View)GetValue(BodyContentProperty);
            }
            set
            {
                SetValue(BodyContentProperty, value);
            }
        }

        private static void HandleBodyContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            BaseView page = bindable as BaseView;
            View bodyView = newValue as View;

            if (page != null && bodyView != null)
            {
                page.SetBodyContent(bodyView);
            }
        }

        /// <summary>
        /// Created by the first SetHeaderContent or SetBodyContent call, and null until then.
        /// </summary>
        protected Grid contentGrid;

		/// <summary>
		/// The overlay grid starts visible but only SetBodyContent places it in the page, so a page
		/// without body content never shows it.
		/// </summary>
		protected Grid ActivityIndicator;

        protected readonly ILogger _logger;

        protected Label loadingLabel;

        protected Image noConnectionImage;

        private Grid CreateContentGrid()
        {
            Grid grid = new Grid()
            {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            return grid;
        }

        /// <summary>
        /// The grid is rebuilt if Content was replaced by something else, which drops anything
        /// added before. Each call adds another child in row 0 and does not remove earlier headers.
        /// </summary>
        protected void SetHeaderContent(View headerContent)
        {
            if (contentGrid == null || Content != contentGrid) {
                contentGrid = CreateContentGrid();
                Content = contentGrid;
            }

            contentGrid.Children.Add(headerContent);
            Grid.SetRow(headerContent, 0);
        }

        protected void SetBodyContent(View bodyContent)
        {
            if (contentGrid == null || Content != contentGrid) {
                contentGrid = CreateContentGrid();
                Content = contentGrid;
            }

            contentGrid.Children.Add(bodyContent);
            Grid.SetRow(bodyContent, 1);

            // Added after the body so it sits in the same row on top of it and covers it while
            // visible.
            contentGrid.Children.Add(ActivityIndicator);
            Grid.SetRow(ActivityIndicator, 1);
        }

        public BaseView()
        {
            _logger = Locator.Current.GetService<ILogger>(); 



            On<iOS>().SetUseSafeArea(true);
            
            if (Device.RuntimePlatform.Equals("iOS") && App.IOS_VERSION < 11)
            {
                Padding = new Thickness(0, 20, 0, 0);
            }

            BackgroundColor = Color.White;

            ActivityIndicator = new Grid
            {
                BackgroundColor = Color.White
            };

            ActivityIndicator.GestureRecognizers.Add(new ClickGestureRecognizer());

            ActivityIndicator.HorizontalOptions = LayoutOptions.FillAndExpand;
            ActivityIndicator.VerticalOptions = LayoutOptions.FillAndExpand;

            // The resource must exist in Application.Current.Resources and hold a Color, or
            // construction fails. Application.Current must already be set.
            var redColor = ((Color)Xamarin.Forms.Application.Current.Resources["PrimaryBlueLight"]);



            // The image and the label share one recognizer. It reloads only for the image, or for
            // the label while it shows the no-connection message, so tapping the loading text does
            // nothing.
            TapGestureRecognizer tap = new TapGestureRecognizer();

            // Did Tap
            tap.Tapped += (s, e) =>
            {
                // handle the tap
                if (s is Image || ((s is Label) && ((Label)s).Text.Equals(Locales.ApplicationLocal.noConnectionErrorMessage)))
                {
                    ReloadPage();
                }
            };

            this.loadingLabel = new Label()
            {
				FontFamily = UIHelper.GetAppResource<string>("GothamMedium"),
				TextColor = redColor,
				FontSize = UIHelper.GetAppResource<double>("SizeBase"),
                HorizontalOptions = LayoutOptions.Center,
                Text = Locales.ApplicationLocal.loading,
                
            };

			loadingLabel.GestureRecognizers.Add(tap);

            this.noConnectionImage = new Image()
            {
                Source = ImageSource.FromFile("icon_error"),
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };

            noConnectionImage.GestureRecognizers.Add(tap);
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Children = {
                    noConnectionImage,
                    loadingLabel
                }
            };

			ActivityIndicator.Children.Add(stack);
            // The overlay is visible from the start, so a page shows the loading text until the
            // overlay is hidden.
            ActivityIndicator.IsVisible = true;

            // Reapplies the 20-unit top padding on older iOS whenever device info changes. It does
            // nothing until a grid exists. The static event holds the page weakly, so a closed
            // page can be collected.
            var page = new WeakReference<BaseView>(this);
            Device.Info.PropertyChanged += (sender, arg) => {
                if (!page.TryGetTarget(out var view) || view.contentGrid == null || !Device.RuntimePlatform.Equals("iOS"))
                    return;


                if (App.IOS_VERSION < 11)
                {
                    view.Padding = new Thickness(0, 20, 0, 0);
                }
            };
        }

        /// <summary>
        /// Does nothing here; the generic BaseView overrides it to tell the view model the
        /// connection is back.
        /// </summary>
        protected virtual void ReloadPage()
        {
        }
    }
}
