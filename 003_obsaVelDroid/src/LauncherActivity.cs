using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace obsaVel.Droid
{
    /// <summary>
    /// Starts a back stack of MainActivity and LoadFragment, then closes itself so it is not left
    /// on the stack.
    /// </summary>
    [Activity(ParentActivity = typeof(MainActivity), ScreenOrientation = ScreenOrientation.Portrait)]
    public class LauncherActivity : Android.Support.V7.App.AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            TaskStackBuilder
            .Create(this)
            .AddNextIntent(new Intent(this, typeof(MainActivity)))
            .AddNextIntent(new Intent(this, typeof(LoadFragment)))
            .StartActivities();

            Finish();
        }
    }
}
