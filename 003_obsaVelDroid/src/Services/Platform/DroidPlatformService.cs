/*
 * Carries out device actions on Android for shared code: hiding the soft keyboard, reporting
 * screen width in dp, opening URLs, starting an email app and opening a full-screen web activity.
 * Every method except OpenExternalUrl reaches the foreground activity through
 * CrossCurrentActivity. Without a current activity, only CloseKeyboard returns quietly.
 * CloseKeyboard also swallows any exception it hits.
 */
using System;

using Android.App;

using Android.Content;

using Android.Content.PM;

using Android.Util;

using Android.Views;

using Android.Views.InputMethods;
using Android.Webkit;
using obsaVel.Services;
using Plugin.CurrentActivity;
using Xamarin.Forms;

namespace obsaVel.Droid.Services.Platform
{
    public class DroidPlatformService : IPlatformService
    {
        public DroidPlatformService()
        {
        }

        /// <summary>
        /// Does nothing when no view has focus. Otherwise it hides the keyboard for the focused
        /// view's window and then clears focus, so the view does not keep an input target.
        /// </summary>
        public void CloseKeyboard()
        {
            try
            {
                var currentActivity = CrossCurrentActivity.Current.Activity;
                if (currentActivity == null || currentActivity.IsFinishing)
                {
                    return;
                }

                // Hide the "soft keyboard"
                var inputMethodManager = (InputMethodManager)currentActivity.GetSystemService(Context.InputMethodService);
                if (currentActivity.CurrentFocus != null)
                {
                    inputMethodManager.HideSoftInputFromWindow(currentActivity.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                    currentActivity.CurrentFocus.ClearFocus();
                }
            }
            catch (System.Exception e)
            {
                string abc =e.Message;
            }
        }

        /// <summary>
        /// Real display width in pixels divided by density. For example, 1080 px at density 2.625
        /// gives about 411.4.
        /// </summary>
        public double GetDeviceWidth()
        {
            Activity mActivity = CrossCurrentActivity.Current.Activity;
            DisplayMetrics metrics = new DisplayMetrics();
            mActivity.WindowManager.DefaultDisplay.GetRealMetrics(metrics);
            return (metrics.WidthPixels / metrics.Density);
        }

        public void OpenExternalUrl(string url)
        {
            // The Uri constructor throws on a relative or malformed string before anything is
            // opened.
            Device.OpenUri(new Uri(url));
        }   

        /// <summary>
        /// Builds a mailto intent. Returns false without starting anything when no installed app
        /// can handle it, and true once an app is launched.
        /// </summary>
        public bool SendEmail(string emailAddress)
        {
            Activity mActivity = CrossCurrentActivity.Current.Activity;
            Intent intent = new Intent(Intent.ActionSendto);
            intent.SetData(Android.Net.Uri.Parse("mailto:" + emailAddress));
            var email = mActivity.PackageManager;
            if (intent.ResolveActivity(email) != null)
            {
                mActivity.StartActivity(intent);
            }
            else
            {
                return false;
            }

            return true;
        }

        public void ShowFullScreenUrl(string fullScreenUrl, string title)
        {
            Activity activity = CrossCurrentActivity.Current.Activity;
            var goWebViewIntent = new Intent(activity, typeof(FullScreenActivity));
            // The extras use plain string keys, so the code that reads them must use exactly
            // "TargetUrlKey" and "TitleKey".
            goWebViewIntent.PutExtra("TargetUrlKey", fullScreenUrl);
            goWebViewIntent.PutExtra("TitleKey", title);
            activity.StartActivity(goWebViewIntent);
        }
    }
}
