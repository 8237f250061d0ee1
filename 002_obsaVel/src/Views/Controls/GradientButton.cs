/*
 * Declares a button that stores gradient settings for a platform renderer. Here only InitColor has
 * an effect: each change to it is copied into BackgroundColor.
 */
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// A button with gradient colours; with no gradient renderer it takes InitColor as its
    /// background.
    /// </summary>
    public class GradientButton : Button
    {
        /// <summary>
        /// A change to InitColor overwrites BackgroundColor. A background set later stays until
        /// InitColor changes again, and changing FinalColor alone alters nothing here.
        /// </summary>
        public static readonly BindableProperty InitColorProperty = ControlProperty.Create<GradientButton, Color>(nameof(InitColor), Color.Default, b => b.BackgroundColor = b.InitColor);
        public static readonly BindableProperty FinalColorProperty = BindableProperty.Create(nameof(FinalColor), typeof(Color), typeof(GradientButton), Color.Default);

        public Color InitColor { get => (Color)GetValue(InitColorProperty); set => SetValue(InitColorProperty, value); }
        public Color FinalColor { get => (Color)GetValue(FinalColorProperty); set => SetValue(FinalColorProperty, value); }
        public GradientLabel.Orientation Angle { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
    }
}
