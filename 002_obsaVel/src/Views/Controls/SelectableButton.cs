/*
 * Keeps a button's colours and corner radius in step with its selection state: each bindable
 * property change calls Refresh, which sets BackgroundColor, TextColor and CornerRadius from the
 * current values. Sizing is handled separately. With IsSquare set, any size allocation that is not
 * already square requests a height equal to the width, which triggers another layout pass.
 */
using Xamarin.Forms;

namespace obsaVel.Views.Controls
{
    /// <summary>
    /// A button that takes SelectedBackgroundColor and white text while selected, else
    /// UnselectedBackgroundColor and dark text. IsSquare keeps its height equal to its width;
    /// DecorWidth is its corner radius.
    /// </summary>
    public class SelectableButton : Button
    {
        public static readonly BindableProperty IsSelectedProperty = ControlProperty.Create<SelectableButton, bool>(nameof(IsSelected), false, b => b.Refresh());
        public static readonly BindableProperty SelectedBackgroundColorProperty = ControlProperty.Create<SelectableButton, Color>(nameof(SelectedBackgroundColor), Color.FromHex("#1d7bff"), b => b.Refresh());
        public static readonly BindableProperty UnselectedBackgroundColorProperty = ControlProperty.Create<SelectableButton, Color>(nameof(UnselectedBackgroundColor), Color.FromHex("#d8d8d8"), b => b.Refresh());
        public static readonly BindableProperty DecorWidthProperty = ControlProperty.Create<SelectableButton, double>(nameof(DecorWidth), 0d, b => b.Refresh());

        public bool IsSelected { get => (bool)GetValue(IsSelectedProperty); set => SetValue(IsSelectedProperty, value); }
        public Color SelectedBackgroundColor { get => (Color)GetValue(SelectedBackgroundColorProperty); set => SetValue(SelectedBackgroundColorProperty, value); }
        public Color UnselectedBackgroundColor { get => (Color)GetValue(UnselectedBackgroundColorProperty); set => SetValue(UnselectedBackgroundColorProperty, value); }
        public double DecorWidth { get => (double)GetValue(DecorWidthProperty); set => SetValue(DecorWidthProperty, value); }
        /// <summary>
        /// IsSquare is not bindable and only takes effect at the next size allocation.
        /// </summary>
        public bool IsSquare { get; set; }

        public SelectableButton()
        {
            // This runs once so the default unselected colours apply before any property changes.
            Refresh();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The 0.5 tolerance stops rounding from requesting the height again and again. For
            // example, 80 by 44 sets HeightRequest to 80, and the next pass at 80 by 80 does
            // nothing.
            if (IsSquare && width > 0 && System.Math.Abs(width - height) > 0.5)
                HeightRequest = width;
        }

        void Refresh()
        {
            BackgroundColor = IsSelected ? SelectedBackgroundColor : UnselectedBackgroundColor;
            TextColor = IsSelected ? Color.White : Color.FromHex("#222e4c");
            // The radius is cut to a whole number, so a DecorWidth of 6.7 gives 6.
            CornerRadius = (int)DecorWidth;
        }
    }
}
