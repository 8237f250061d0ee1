/*
 * Shows a popup of help hints. Each hint is a small square rotated 45 degrees into a diamond
 * pointer at a screen point, plus a rounded text label beside it, both added to OverlayGrid. On
 * activation it walks ViewModel.Hints. GetIndicator and GetLabelMargin both start from GetAnchorX
 * and GetAnchorY, so the pointer and its label stay aligned for each AnchorDirection. Label height
 * comes from the text meter, and the Left case uses the device width from the platform service.
 */
using System;
using FFImageLoading.Forms;
using obsaVel.Helpers;
using obsaVel.Services;
using obsaVel.Services.Platform;
using obsaVel.ViewModels;
using ReactiveUI;
using Rg.Plugins.Popup.Services;
using Splat;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Point = obsaVel.ViewModels.Point;

namespace obsaVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpView : BasePopup<HelpViewModel>
    {
        private const double IndicatorSide = 15;
        private const double LateralMargin = 10;
        private const double LabelLateralPadding = 10;
        private const double LabelVerticalPadding = 10;

        private readonly ITextMeter _textMeter;
        private readonly IPlatformService _platformService;
        /// <summary>
        /// The diagonal of the 15-unit square, about 21.21, which is the width and height the
        /// square spans once rotated 45 degrees.
        /// </summary>
        private readonly double IndicatorHyp = Math.Sqrt(2 * Math.Pow(IndicatorSide, 2));
        private readonly Color HintBackgroundColor = Color.FromHex("1d7bff");
        private readonly string HintFontFamily;

        /// <summary>
        /// How far the rotated square reaches past its unrotated 15-unit box on each side: (21.21 -
        /// 15) / 2, about 3.11.
        /// </summary>
        private double rotationFix => (IndicatorHyp - IndicatorSide)/2;

        public HelpView()
        {
            InitializeComponent();

            _textMeter = Locator.Current.GetService<ITextMeter>();
            _platformService = Locator.Current.GetService<IPlatformService>();

            HintFontFamily = UIHelper.GetAppResource<string>("GothamBook");

            // Popup system padding is turned on only on Android; GetLabelMargin has a matching
            // Android-only shift for Top hints.
            if (Device.RuntimePlatform == "Android")
                HasSystemPadding = true;
            else
                HasSystemPadding = false;

            OverlayGrid.GestureRecognizers.Add(new TapGestureRecognizer(a =>
            {
                ViewModel.Close();
            }));


            this.WhenActivated(disposables =>
            {
                // Collect hints
                if (ViewModel != null)
                {
                    foreach (var viewHint in ViewModel.Hints)
                    {
                        // The square is rotated after GetIndicator places it, and rotation turns
                        // about its centre, so the translation worked out from the unrotated box
                        // still holds, with rotationFix covering the overhang.
                        var indicator = GetIndicator(viewHint.Point);
                        indicator.Rotation = 45;
                        indicator.BackgroundColor = HintBackgroundColor;

                        // VerticalOptions Start makes the label's top margin its distance from the
                        // grid's top, which is how GetLabelMargin positions it.
                        var label = new Controls.GradientLabel()
                        {
                            Padding = new Thickness(LabelLateralPadding, LabelVerticalPadding),
                            CornerRadius = 5,
                            VerticalOptions = LayoutOptions.Start,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            TextColor = Color.White,
                            FontSize = 12.5,
                            FontFamily = HintFontFamily,
                            Text = viewHint.Text,
                            InitColor = HintBackgroundColor,
                            FinalColor = HintBackgroundColor,
                            Margin = GetLabelMargin(viewHint.Point, viewHint.Text, 12.5, HintFontFamily)
                        };

                        OverlayGrid.Children.Add(indicator);
                        OverlayGrid.Children.Add(label);
                    }
                }
            });
        }

        /// <summary>
        /// Y of the indicator box's top edge. Left and Right put it one diagonal below point.Y.
        /// Bottom gives point.Y + 3.11, and Top gives point.Y - 18.11, so with Y = 100 a Top
        /// pointer starts at 81.89.
        /// </summary>
        private double GetAnchorY(Point point)
        {
            if(point.Direction == AnchorDirection.Left || point.Direction == AnchorDirection.Right)
            {
                return point.Y + IndicatorHyp;
            }
            else
            {
                return point.Y - (point.Direction == AnchorDirection.Bottom ? -rotationFix : (IndicatorSide + rotationFix));
            }
        }

        /// <summary>
        /// X of the indicator box's left edge. Top and Bottom centre the box on point.X (X - 7.5);
        /// Left places it 18.11 left of X and Right 18.11 right of it, clearing the overhang.
        /// </summary>
        private double GetAnchorX(Point point)
        {
            if (point.Direction == AnchorDirection.Bottom || point.Direction == AnchorDirection.Top)
            {
                return point.X - (IndicatorSide / 2);
            }
            else
            {
                return point.Direction == AnchorDirection.Left ? point.X - IndicatorSide - rotationFix : point.X + IndicatorSide + rotationFix;
            }
        }


        /// <summary>
        /// Returns left, top and right margins with a zero bottom. Left hints set the right margin
        /// so the label ends at the pointer, Right hints set the left margin to point.X plus half
        /// the diagonal, and others keep 10 on both sides.
        /// </summary>
        private Thickness GetLabelMargin(Point point, string text, double fontSize, string fontFamily)
        {     
            double anchorY = GetAnchorY(point);
            double anchorX = GetAnchorX(point);

            var trailMargin = LateralMargin;
            var leadMargin = LateralMargin;
            if(point.Direction == AnchorDirection.Left)
            {
                leadMargin = _platformService.GetDeviceWidth() - anchorX - (IndicatorSide / 2);
            }
            else
            {
                if(point.Direction == AnchorDirection.Right)
                    trailMargin = point.X + (IndicatorHyp / 2);  
            }

            // The margins, each with the lateral padding added, are passed to the text meter as the
            // left and right offsets it takes off the screen width.
            double labelMaxWidth = trailMargin + LabelLateralPadding;
            double labelMaxHeight = leadMargin + LabelLateralPadding;
            // The vertical padding is above and below the text, so the label's height is the
            // measured text plus two paddings.
            var measuredTextHeight = _textMeter.MeasureTextSize(text, labelMaxWidth, labelMaxHeight, fontSize, fontFamily) + 2 * LabelVerticalPadding;

            // Top offset added to anchorY. For Bottom it is -3.11 + 10.61 = 7.5, below the
            // pointer. For Top a 60-unit label with Y = 100 gets -60 - 3.11 + 10.61 = -52.5,
            // starting at 29.39. For Left and Right, -21.21 cancels GetAnchorY's extra diagonal,
            // so the label top equals point.Y.
            double anchorMargin = 0;
            if (point.Direction == AnchorDirection.Bottom)
            {
                anchorMargin = 0 - rotationFix + IndicatorHyp/2;
            }
            else
            {
                anchorMargin = point.Direction == AnchorDirection.Top ? -measuredTextHeight - rotationFix + IndicatorHyp/2 : -IndicatorHyp;
                if (Device.RuntimePlatform == "Android" && point.Direction == AnchorDirection.Top)
                    anchorMargin -= IndicatorHyp/2;
            }

            return new Thickness(trailMargin, anchorY + anchorMargin, leadMargin, 0);
        }

        /// <summary>
        /// A fixed 15 by 15 box held at the grid's top-left corner and moved by translation, which
        /// shifts it on screen without changing the grid's layout.
        /// </summary>
        private BoxView GetIndicator(Point point)
        {
            var bar = new BoxView
            {
                WidthRequest = IndicatorSide,
                HeightRequest = IndicatorSide,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
            };

            double anchorY = GetAnchorY(point);
            double anchorX = GetAnchorX(point);

            bar.TranslationY = anchorY;
            bar.TranslationX = anchorX;
            return bar;
        }
    }
}
