/*
 * Declares an empty class with only a parameterless constructor; it derives from no renderer and
 * no ExportRenderer registers it.
 */
using Android.Content;
using obsaVel.Views.Controls;
using obsaVel.Droid.Extensions;
using Xamarin.Forms.Platform.Android;

using static Android.Text.Layout;
using Android.OS;
using Android.Graphics.Drawables;
using Android.Views;

namespace obsaVel.Droid.Renderers
{
    public class DroidCustomLabelRenderer
    {
        public DroidCustomLabelRenderer()
        {
        }
    }
}
