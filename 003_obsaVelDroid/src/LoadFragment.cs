/*
 * A fragment whose view is inflated from the maslovka layout. It shows the logoWater image until
 * HideBg hides it and paints the content area white. HideBg uses the views captured in
 * OnCreateView, so it must only be called after the view exists.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using obsaVel.Droid;
using Android;
using Android.Graphics;

namespace obsaVel.Droid
{
    public class LoadFragment : Android.Support.V4.App.Fragment
    {
        RelativeLayout contentLayout;
        ImageView progressBar;
        public static Activity Instance;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View cv = inflater.Inflate(Resource.Layout.maslovka, container, false);

            this.contentLayout = cv.FindViewById<RelativeLayout>(Resource.Id.contentLayout);
            this.progressBar = cv.FindViewById<ImageView>(Resource.Id.progressBar);
            progressBar.SetImageResource(Resource.Drawable.logoWater);

            return cv;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        internal void HideBg()
        {
            // Invisible keeps the image's layout space, so the content does not shift when it
            // disappears.
            this.progressBar.Visibility = ViewStates.Invisible;
            this.contentLayout.SetBackgroundColor(Color.White);
        }
    }
}
