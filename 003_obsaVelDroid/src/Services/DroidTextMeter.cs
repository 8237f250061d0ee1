/*
 * Predicts how tall a piece of text will be, in dp, when wrapped across the screen width minus
 * given side margins. It builds a TextPaint from the font size and a cached asset typeface, then
 * lays the text out with a StaticLayout using the current activity's display metrics.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using obsaVel.Droid.Extensions;
using obsaVel.Services.Platform;
using Java.Lang;
using Plugin.CurrentActivity;
using static Android.Graphics.Paint;

namespace obsaVel.Droid.Services
{
    public class DroidTextMeter : ITextMeter
    {
        Typeface textTypeface;
        /// <summary>
        /// The offsets are in dp and are converted to pixels with the density before being
        /// subtracted from the real screen width.
        /// </summary>
        public double MeasureTextSize(string text, double leftOffset, double rigthOffset, double fontSize, string fontName = null)
        {
            Activity act = CrossCurrentActivity.Current.Activity;
            TextPaint textPaint = new TextPaint(); 
            textPaint.TextSize = UIExtensions.GetPxFromSp(act, (float)fontSize);
            textPaint.SetTypeface(UIExtensions.GetTypeface(act, fontName));
            textPaint.SetStyle(Style.Fill);
            Rect bounds = new Rect();
            // Measures the tight pixel bounds of the whole string in a single line.
            textPaint.GetTextBounds(text, 0, text.Length, bounds);
            int textH = bounds.Width();
            int textW = bounds.Height();

            DisplayMetrics metrics = new DisplayMetrics();
            // GetRealMetrics reports the full display size, including system bar areas.
            act.WindowManager.DefaultDisplay.GetRealMetrics(metrics);
            // For example, a 1080 px wide screen at density 3 with offsets 10 and 10 wraps at 1080
            // − 60 = 1020 px.
            double widthPx = metrics.WidthPixels - (metrics.Density * (leftOffset + rigthOffset));

            var wall = Android.Text.Layout.Alignment.AlignNormal;
            // The spacing multiplier is 1 with no extra spacing, and includePad is false, so the
            // height is just the wrapped lines.
            StaticLayout sl = new StaticLayout(new Java.Lang.String(text), textPaint,
                           (int)widthPx, wall, 1, 0, false);
            // Pixel height is divided by density to give dp. For example, 150 px at density 3
            // gives 50.
            var realSize = (sl.Height /  act.Resources.DisplayMetrics.Density);


            return realSize;
        }
    }
}
