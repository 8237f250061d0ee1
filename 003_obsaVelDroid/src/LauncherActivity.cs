using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace obsaVel.Droid
{
    /// <summary>
    /// Starts MainActivity, then closes itself so it is not left on the stack.
    /// </summary>
    [Activity(MainLauncher = true, ParentActivity = typeof(MainActivity), ScreenOrientation = ScreenOrientation.Portrait)]
    public class LauncherActivity : Android.Support.V7.App.AppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            TaskStackBuilder
            .Create(this)
            .AddNextIntent(new Intent(this, typeof(MainActivity)))
            .StartActivities();

            Finish();
        }
    }
}
