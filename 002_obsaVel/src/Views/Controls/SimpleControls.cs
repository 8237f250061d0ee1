/*
 * Groups a few small controls: subclasses that add a property or nothing at all, a container that
 * sizes itself as width times a ratio, and a label that shows one entry of a date list by index.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>A frame with a shadow of ShadowWidth.</summary>
    public class CustomFrame : Frame
    {
        /// <summary>
        /// A plain property, not a bindable one, so it cannot be bound and raises no change
        /// notification.
        /// </summary>
        public double ShadowWidth { get; set; }
    }

    /// <summary>The stack that holds a settings card's SelectionItems.</summary>
    public class SelectionContainer : StackLayout
    {
    }

    /// <summary>
    /// Adds no members of its own and behaves exactly as a Picker.
    /// </summary>
    public class CustomPicker : Picker
    {
    }

    /// <summary>Sizes its content to its width times AspectRatio in height.</summary>
    public class AspectRatioContainer : ContentView
    {
        /// <summary>
        /// A change triggers a new measure, so the new height applies at the next layout.
        /// </summary>
        public static readonly BindableProperty AspectRatioProperty = ControlProperty.Create<AspectRatioContainer, double>(nameof(AspectRatio), 1d, c => c.InvalidateMeasure());

        public double AspectRatio { get => (double)GetValue(AspectRatioProperty); set => SetValue(AspectRatioProperty, value); }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            // With no width limit, as in a horizontal stack, the ratio cannot apply, so the
            // content's own size is used.
            if (double.IsInfinity(widthConstraint))
                return base.OnMeasure(widthConstraint, heightConstraint);
            // For example, a width of 300 with AspectRatio 0.5 asks for 300 by 150 whatever the
            // height limit. The same size is also the minimum.
            var size = new Size(widthConstraint, widthConstraint * AspectRatio);
            return new SizeRequest(size, size);
        }
    }

    /// <summary>The date of the prediction at DatePrediction in DateList.</summary>
    public class PredictionMarker : ContentView
    {
        public static readonly BindableProperty DatePredictionProperty = ControlProperty.Create<PredictionMarker, int>(nameof(DatePrediction), 0, m => m.Refresh());
        public static readonly BindableProperty DateListProperty = ControlProperty.Create<PredictionMarker, List<string>>(nameof(DateList), null, m => m.Refresh());

        readonly Label date = new Label { FontSize = 14, FontAttributes = FontAttributes.Bold, TextColor = Color.FromHex("#222e4c") };

        public int DatePrediction { get => (int)GetValue(DatePredictionProperty); set => SetValue(DatePredictionProperty, value); }
        public List<string> DateList { get => (List<string>)GetValue(DateListProperty); set => SetValue(DateListProperty, value); }

        public PredictionMarker()
        {
            Content = date;
        }

        void Refresh()
        {
            // A missing list or an index outside it shows empty text instead of throwing. For
            // example, index 3 in a list of three shows nothing.
            date.Text = DateList != null && DatePrediction >= 0 && DatePrediction < DateList.Count ? DateList[DatePrediction] : "";
        }
    }
}
