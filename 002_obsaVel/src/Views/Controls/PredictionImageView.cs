/*
 * Draws a square prediction icon as a coloured disc with a text sign laid over it in one grid.
 * Every bindable property change and every size allocation calls Refresh. Refresh recomputes the
 * disc's colour, size, placement and corners, and the sign's text, rotation, colour and font size,
 * from the current width and height. OnMeasure keeps the control square, so Refresh can size both
 * parts from one side length.
 */
using obsaVel.Models;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>Dot: a small alert dot in a corner. Fill: the whole disc takes the alert colour.</summary>
    public enum AlertType
    {
        Dot,
        Fill
    }

    /// <summary>
    /// A prediction icon: its alert level as a colour (levels 0-4, none otherwise) and an arrow
    /// turned by Direction (degrees clockwise from north), or the type's sign when there is no
    /// direction. DecorWidth is the margin around the disc.
    /// </summary>
    public class PredictionImageView : ContentView
    {
        public static readonly BindableProperty AlertLevelProperty = ControlProperty.Create<PredictionImageView, int>(nameof(AlertLevel), 0, p => p.Refresh());
        public static readonly BindableProperty DirectionProperty = ControlProperty.Create<PredictionImageView, double?>(nameof(Direction), null, p => p.Refresh());
        public static readonly BindableProperty PredictionTypeProperty = ControlProperty.Create<PredictionImageView, PredictionType>(nameof(PredictionType), PredictionType.Undefined, p => p.Refresh());
        public static readonly BindableProperty AlertTypeProperty = ControlProperty.Create<PredictionImageView, AlertType>(nameof(AlertType), AlertType.Fill, p => p.Refresh());
        public static readonly BindableProperty DecorWidthProperty = ControlProperty.Create<PredictionImageView, double>(nameof(DecorWidth), 0d, p => p.Refresh());

        /// <summary>
        /// The index is the alert level: level 0 is white and levels 1 to 4 are the coloured ones.
        /// Any other level leaves the disc transparent.
        /// </summary>
        static readonly string[] AlertColors = { "#ffffff", "#9cde54", "#ffc100", "#f67d45", "#cf1146" };

        readonly BoxView disc = new BoxView();
        readonly Label sign = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center, FontAttributes = FontAttributes.Bold };

        public int AlertLevel { get => (int)GetValue(AlertLevelProperty); set => SetValue(AlertLevelProperty, value); }
        public double? Direction { get => (double?)GetValue(DirectionProperty); set => SetValue(DirectionProperty, value); }
        public PredictionType PredictionType { get => (PredictionType)GetValue(PredictionTypeProperty); set => SetValue(PredictionTypeProperty, value); }
        public AlertType AlertType { get => (AlertType)GetValue(AlertTypeProperty); set => SetValue(AlertTypeProperty, value); }
        public double DecorWidth { get => (double)GetValue(DecorWidthProperty); set => SetValue(DecorWidthProperty, value); }

        public PredictionImageView()
        {
            Content = new Grid { Children = { disc, sign } };
            Refresh();
        }

        /// <summary>
        /// The icon is square: its side is the requested height, else the requested width, else
        /// the smaller constraint, so its size never follows its own content.
        /// </summary>
        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // For example, a HeightRequest of 40 gives a 40 by 40 icon whatever the width. With no
            // requests and constraints of 100 by 60, the icon is 60 by 60.
            var side = HeightRequest > 0 ? HeightRequest : WidthRequest > 0 ? WidthRequest : System.Math.Min(widthConstraint, heightConstraint);
            // With no request and both constraints infinite, the side is infinite, so measuring
            // falls back to the content.
            return double.IsInfinity(side) ? base.OnMeasure(widthConstraint, heightConstraint) : new SizeRequest(new Size(side, side));
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Refresh reads Width and Height, so it must run again once the real size is known.
            // Before layout they are -1, and the computed size is below zero.
            Refresh();
        }

        void Refresh()
        {
            var size = System.Math.Min(Width, Height);
            var known = AlertLevel >= 0 && AlertLevel < AlertColors.Length;
            disc.Color = known ? Color.FromHex(AlertColors[AlertLevel]) : Color.Transparent;
            var dot = AlertType == AlertType.Dot;
            // A dot is a third of the side, for example 12 on a 36-unit icon. A filled disc is the
            // side less DecorWidth on both edges, for example 36 - 2*4 = 28.
            var discSize = dot ? size / 3 : size - 2 * DecorWidth;
            // A size of zero or less sets -1, which clears the request and lets the box size
            // itself. This happens before layout, or when DecorWidth is half the side or more.
            disc.WidthRequest = disc.HeightRequest = discSize > 0 ? discSize : -1;
            disc.CornerRadius = discSize > 0 ? discSize / 2 : 0;
            // The dot sits in the top-right corner; the filled disc is centred inside its
            // DecorWidth margin.
            disc.HorizontalOptions = dot ? LayoutOptions.End : LayoutOptions.Center;
            disc.VerticalOptions = dot ? LayoutOptions.Start : LayoutOptions.Center;
            disc.Margin = dot ? 0 : DecorWidth;
            // Whenever there is a direction, the sign is the arrow rotated by that many degrees.
            // Without a direction, the type's sign shows unrotated.
            sign.Text = Direction.HasValue ? "\u2191" : Sign(PredictionType);
            sign.Rotation = Direction ?? 0;
            // A dot leaves the sign outside the disc, so the sign takes the dark colour, the same
            // as on a transparent disc.
            sign.TextColor = dot || !known ? Color.FromHex("#222e4c") : Color.White;
            // The font size is half the side, for example 18 on a 36-unit icon. Before layout the
            // sign keeps its last font size.
            if (size > 0)
                sign.FontSize = size / 2;
        }

        /// <summary>
        /// Sea level and neutral tide share one sign, and the two temperatures share another. Any
        /// type not listed, Undefined included, shows no sign.
        /// </summary>
        static string Sign(PredictionType type)
        {
            switch (type)
            {
                case PredictionType.HighTide: return "\u25b2";
                case PredictionType.LowTide: return "\u25bc";
                case PredictionType.SeaLevel:
                case PredictionType.NeutralTide: return "\u2248";
                case PredictionType.SurfVelocity: return "\u223f";
                case PredictionType.WindVelocity: return "\u224b";
                case PredictionType.SeaTemperature:
                case PredictionType.WindTemperature: return "\u00b0";
                default: return "";
            }
        }
    }
}
