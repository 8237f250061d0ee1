/*
 * Holds a label's gradient colours, corner radius and direction for a renderer. No drawing and no
 * change handling take place in this shared code.
 */
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// A label on a rounded gradient from InitColor to FinalColor; the platform renderer draws it.
    /// </summary>
    public class GradientLabel : Label
    {
        /// <summary>
        /// This is the direction of the gradient. GradientButton reuses the same type for its
        /// Angle.
        /// </summary>
        public enum Orientation
        {
            TopToBottom,
            BottomToTop,
            LeftToRight,
            RightToLeft
        }

        public static readonly BindableProperty InitColorProperty = BindableProperty.Create(nameof(InitColor), typeof(Color), typeof(GradientLabel), Color.Default);
        public static readonly BindableProperty FinalColorProperty = BindableProperty.Create(nameof(FinalColor), typeof(Color), typeof(GradientLabel), Color.Default);

        public Color InitColor { get => (Color)GetValue(InitColorProperty); set => SetValue(InitColorProperty, value); }
        public Color FinalColor { get => (Color)GetValue(FinalColorProperty); set => SetValue(FinalColorProperty, value); }
        /// <summary>
        /// CornerRadius and Angle are plain properties, not bindable ones, so bindings cannot
        /// target them and changing them raises no notification.
        /// </summary>
        public double CornerRadius { get; set; }
        public Orientation Angle { get; set; }
    }
}
