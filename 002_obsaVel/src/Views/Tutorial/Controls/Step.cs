/*
 * Shows a tutorial step as a BoxView circle with a centred number label, both in one Grid cell.
 * Text and IsActive both call Refresh, which recomputes the label text and both colours from the
 * current values, so it does not matter which is set first.
 */
using obsaVel.Views.Controls;
using Xamarin.Forms;

namespace obsaVel.Views.Tutorial.Controls
{
    /// <summary>A round tutorial step marker with its number; filled white while active.</summary>
    public class Step : TappableContentView
    {
        public static readonly BindableProperty TextProperty = ControlProperty.Create<Step, string>(nameof(Text), null, s => s.Refresh());
        public static readonly BindableProperty IsActiveProperty = ControlProperty.Create<Step, bool>(nameof(IsActive), false, s => s.Refresh());

        readonly BoxView circle = new BoxView();
        readonly Label number = new Label { FontSize = 18, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool IsActive { get => (bool)GetValue(IsActiveProperty); set => SetValue(IsActiveProperty, value); }

        public Step()
        {
            Content = new Grid { Children = { circle, number } };
            // Applies the default look (inactive colours, no text) before any property is set.
            Refresh();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Half the shorter side, so a 40x40 step gets radius 20 and is a circle, while a 60x40
            // one becomes a pill.
            circle.CornerRadius = System.Math.Min(width, height) / 2;
        }

        void Refresh()
        {
            number.Text = Text;
            circle.Color = IsActive ? Color.White : Color.FromRgba(1, 1, 1, 0.3);
            number.TextColor = IsActive ? Color.FromHex("#1d7bff") : Color.White;
        }
    }
}
