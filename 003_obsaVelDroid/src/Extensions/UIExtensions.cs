/*
 * Android drawing and measurement helpers: tinting drawables into bitmaps, dp/sp to pixel
 * conversion, darkening colours, looking up drawable ids by file name, and a shared cache of
 * typefaces loaded from assets. The methods work independently. The typeface cache is the only
 * state they share, and it stays in place for the life of the process.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Util;
using Android.Widget;

namespace obsaVel.Droid.Extensions
{
    public static class UIExtensions
    {
        /// <summary>
        /// Returns a mutable ARGB copy where every visible pixel takes tintColor and keeps its own
        /// alpha, because of the SrcIn mode. If any step throws, the exception is caught and null
        /// is returned.
        /// </summary>
        public static Bitmap GetTintedBitmap(this Drawable drawable, Color tintColor)
        {
            Bitmap bitmap = null;


            Bitmap tintedBitmap = null;
            try
            {
                // Uses the drawable's own bitmap when it has one. Otherwise it draws the drawable
                // onto a blank bitmap its size, or 1×1 when the size is unknown, so CreateBitmap
                // never receives zero.
                if (drawable is BitmapDrawable)
                {
                    BitmapDrawable bitmapDrawable = (BitmapDrawable)drawable;
                    if (bitmapDrawable.Bitmap != null)
                    {
                        bitmap = bitmapDrawable.Bitmap;
                    }
                }

                if (bitmap == null)
                {
                    if (drawable.IntrinsicWidth <= 0 || drawable.IntrinsicHeight <= 0)
                    {
                        bitmap = Bitmap.CreateBitmap(1, 1, Bitmap.Config.Argb8888);
                    }
                    else
                    {
                        bitmap = Bitmap.CreateBitmap(drawable.IntrinsicWidth, drawable.IntrinsicHeight, Bitmap.Config.Argb8888);
                    }
                    // The drawable has no bitmap of its own, so it is drawn onto the blank one.
                    drawable.SetBounds(0, 0, bitmap.Width, bitmap.Height);
                    drawable.Draw(new Canvas(bitmap));
                }

                // The copy is made mutable so a Canvas can draw onto it. The drawable's own bitmap
                // is left untouched.
                tintedBitmap = bitmap.Copy(Bitmap.Config.Argb8888, true);
                Paint paint = new Paint();
                ColorFilter filter = new PorterDuffColorFilter(tintColor, PorterDuff.Mode.SrcIn);
                paint.SetColorFilter(filter);

                Canvas canvas = new Canvas(tintedBitmap);

                canvas.DrawBitmap(tintedBitmap, 0, 0, paint);
            }
            catch (System.Exception e)
            {
                string def =e.Message;
            }
            return tintedBitmap;
        }
        /// <summary>
        /// Mutate gives this drawable its own state, so setting alpha to fully opaque (255) does
        /// not change other drawables loaded from the same resource. Null is passed through.
        /// </summary>
        public static Drawable GetTintedDrawable(this Drawable drawable)
        {
            if (drawable != null)
            {
                drawable.Mutate();
                drawable.SetAlpha(255);
            }
            return drawable;
        }
        /// <summary>
        /// Multiplies by screen density and rounds to the nearest integer, with halves going to
        /// even. For example, 10 dp at density 2.75 gives 27.5, which becomes 28.
        /// </summary>
        public static int GetPxFromDp(this Context context, float dp)
        {
            var metrics = context.Resources.DisplayMetrics;
            return Convert.ToInt32((dp * metrics.Density));
        }
        public static int GetPxFromDp(this Context context, double dp)
        {
            var metrics = context.Resources.DisplayMetrics;
            return Convert.ToInt32((dp * metrics.Density));
        }

        /// <summary>
        /// Uses the sp scale, which follows the user's font size setting, then truncates. For
        /// example, 14 sp at a scale of 3 gives 42 px.
        /// </summary>
        public static int GetPxFromSp(Context context, float sp)
        {
            int pixel = (int)((TypedValue.ApplyDimension(ComplexUnitType.Sp, sp, context.Resources.DisplayMetrics)));
            return pixel;
        }

        /// <summary>
        /// Subtracts a share of the channel, floors it at 0 and truncates. For example, 255 at 0.5
        /// gives 127. Any fraction of 1 or more gives 0.
        /// </summary>
        static int darkenColor( int color, double fraction)
        {
            return (int)Math.Max(color - (color * fraction), 0);
        }

        /// <summary>
        /// Darkens red, green and blue alike and keeps alpha unchanged.
        /// </summary>
        public static Android.Graphics.Color GetDarkerColor(this Android.Graphics.Color baseColor, float fraction = 0.2F)
        {
            int red = baseColor.R;
            int blue = baseColor.B;
            int green = baseColor.G;
            red = darkenColor(red, fraction);
            green = darkenColor(green, fraction);
            blue = darkenColor(blue, fraction);

            var alpha = baseColor.A;
            return Android.Graphics.Color.Argb(alpha, red, green, blue);
        }

        /// <summary>
        /// Turns a file-like name into a drawable resource id in this app's package. For example,
        /// "Ic_Pin.png" is looked up as "ic_pin". An empty name, a failed lookup or any exception
        /// gives 0.
        /// </summary>
        public static int GetResourceIdentifierByName(this Android.Content.Context context, string drawableName)
        {
            try
            {
                if (String.IsNullOrEmpty(drawableName))
                {
                    return 0;
                }
                if (drawableName.Contains(".png"))
                {
                    drawableName = drawableName.Replace(".png", "");
                }
                drawableName = drawableName.ToLower();
                int resourceId = context.Resources.GetIdentifier(drawableName, "drawable", context.PackageName);
                return resourceId;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Typefaces are keyed by asset path and never removed, so each font file is loaded only
        /// once.
        /// </summary>
        private static readonly Dictionary<string, Typeface> cache = new Dictionary<string, Typeface>();
        /// <summary>
        /// Synchronized locks on the class, so concurrent callers cannot both add the same key to
        /// the dictionary.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static Typeface GetTypeface(Context c, string name)
        {
            // Anything from the first '#' on is dropped. For example, "fonts/a.ttf#A" loads
            // "fonts/a.ttf".
            if (name.Contains("#"))
            {
                name = name.Split('#')[0];
            }
            if (!cache.ContainsKey(name))
            {
                var t = Typeface.CreateFromAsset(c.Assets, name);
                cache.Add(name, t);
            }
            return cache[name];
        }
    }
}
