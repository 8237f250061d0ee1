/*
 * Declares an empty public class. The file has only namespace imports besides it.
 */
using Android.Graphics;
using Android.Text.Style;
using Android.Views;
using Image = Xamarin.Forms.Image;

namespace obsaVel.Droid
{
    public class LinkerPleaseInclude
    {
    }
}
