/*
 * Renders a GradientLabel as a multi-line Android text view with a two-color linear gradient
 * background, optionally with rounded corners. When the element is set, padding is converted from
 * dp to pixels and the gradient is built. Later changes to either color rebuild the gradient,
 * while changes to the text or text color are copied straight to the control. The gradient is
 * applied only when both InitColor and FinalColor differ from Color.Default; otherwise the
 * background is left unchanged.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using obsaVel.Droid.Extensions;
using obsaVel.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(GradientLabel), typeof(obsaVel.Droid.Renderers.DroidGradientLabelRenderer))]

namespace obsaVel.Droid.Renderers
{
    public class DroidGradientLabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        public DroidGradientLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (Control != null)
            {
                // Turning off single-line mode lets long text wrap instead of being cut to one
                // line.
                Control.SetSingleLine(false);

                // The element's padding is in dp and is converted to pixels for the native view.
                Control.SetPadding(Context.GetPxFromDp(MyElement.Padding.Left), 
                    Context.GetPxFromDp(MyElement.Padding.Top),
                    Context.GetPxFromDp(MyElement.Padding.Right),
                    Context.GetPxFromDp(MyElement.Padding.Bottom));

                AddGradient();
            }
        }

        void AddGradient()
        {
            // Builds nothing unless both colors are set, so a label with only one color keeps its
            // previous background.
            if (MyElement != null)
            {
                if (MyElement.InitColor != Xamarin.Forms.Color.Default &&
                    MyElement.FinalColor != Xamarin.Forms.Color.Default)
                {
                    // Clears the renderer's own background, so only the control's gradient shows.
                    this.SetBackgroundColor(Android.Graphics.Color.Transparent);

                    GradientDrawable.Orientation orientation;

                    // Maps the element's direction to Android's; any other value, including
                    // top-to-bottom, falls back to TopBottom.
                    switch (MyElement.Angle)
                    {
                        case GradientLabel.Orientation.BottomToTop:
                            orientation = GradientDrawable.Orientation.BottomTop;
                            break;
                        case GradientLabel.Orientation.LeftToRight:
                            orientation = GradientDrawable.Orientation.LeftRight;
                            break;
                        case GradientLabel.Orientation.RightToLeft:
                            orientation = GradientDrawable.Orientation.RightLeft;
                            break;
                        default:
                            orientation = GradientDrawable.Orientation.TopBottom;
                            break;
                    }

                    // A radius of zero or less means square corners; a positive radius is
                    // converted from dp to pixels.
                    var cornerRadius = (MyElement.CornerRadius) > 0 ? Context.GetPxFromDp(MyElement.CornerRadius) : 0;

                    var gradient = GetRoundBorderBackground(MyElement.InitColor.ToAndroid(),
                        MyElement.FinalColor.ToAndroid(), orientation, cornerRadius);

                    Control.SetBackgroundDrawable(gradient);
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Only color changes rebuild the gradient, so a new Angle or CornerRadius shows up at
            // the next color change or element change.
            if (e.PropertyName == GradientLabel.InitColorProperty.PropertyName || 
                e.PropertyName == GradientLabel.FinalColorProperty.PropertyName)
            {
                AddGradient();
                return;
            }
            else if (e.PropertyName == Label.TextColorProperty.PropertyName)
            {
                Control.SetTextColor(Element.TextColor.ToAndroid());
                return;
            }
            else if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                Control.Text = Element.Text;
            }
        }

        GradientLabel MyElement => Element as GradientLabel;

        /// <summary>
        /// Makes a rectangle gradient running from initColor to finalColor along the given
        /// orientation. With LeftRight, for example, initColor is on the left edge. Each color is
        /// passed to Android as its packed ARGB int.
        /// </summary>
        GradientDrawable GetRoundBorderBackground(Android.Graphics.Color initColor, Android.Graphics.Color finalColor, GradientDrawable.Orientation orientation, float cornerRadius)
        {
            var gd = new GradientDrawable(
                orientation,
                new int[] { (int) initColor, (int) finalColor});
            
            gd.SetShape(ShapeType.Rectangle);
            
            gd.SetCornerRadius(cornerRadius);

            return gd;
        }
    }
}
