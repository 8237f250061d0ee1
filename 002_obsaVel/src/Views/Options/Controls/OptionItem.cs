/*
 * Builds one row of the options list as a horizontal stack: a 24x24 image, a title label and a
 * fixed-width arrow image. Title and Source are bindable properties, and the lambda given for each
 * copies the new value onto the label or the image, so setting or binding them is what fills the
 * row.
 */
using obsaVel.Views.Controls;
using Xamarin.Forms;

namespace obsaVel.Views.Options.Controls
{
    /// <summary>A row of the options list: its image, its title and a disclosure arrow.</summary>
    public class OptionItem : TappableContentView
    {
        public static readonly BindableProperty TitleProperty = ControlProperty.Create<OptionItem, string>(nameof(Title), null, o => o.title.Text = o.Title);
        public static readonly BindableProperty SourceProperty = ControlProperty.Create<OptionItem, string>(nameof(Source), null, o => o.image.Source = o.Source);

        readonly Image image = new Image { WidthRequest = 24, HeightRequest = 24 };
        /// <summary>
        /// FillAndExpand makes the title take all the width left by the two images and the 12-unit
        /// spacing, which pushes the arrow to the right edge.
        /// </summary>
        readonly Label title = new Label { FontSize = 14, TextColor = Color.FromHex("#222e4c"), VerticalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.FillAndExpand };

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public string Source { get => (string)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

        public OptionItem()
        {
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 12,
                Children = { image, title, new Image { Source = "disclosureIndicator", WidthRequest = 12 } }
            };
        }
    }
}
