// Stands in for Mono.Android's app model (Android.App, Android.Content, Android.OS, Android.Util, ...), the Support fragments, Plugin.CurrentActivity and Xamarin.Android.Net: activities and fragments run their lifecycle on the stand-in's main thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android
{
    public static class Resource
    {
        public static class Attribute { public const int SelectableItemBackground = 16843534; }
        public static class Id { public const int Content = 16908290; }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
    public interface IBinder : Runtime.IJavaObject { }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string text) => new Uri(text);
        public string Scheme => text.IndexOf(':') > 0 ? text.Substring(0, text.IndexOf(':')) : null;
        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    /// <summary>The stand-in device is a 1080x1920 phone at density 3 (360x640 dp).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;
        public float ScaledDensity { get; set; } = 3f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public class TypedValue : Java.Lang.Object
    {
        public int ResourceId { get; set; }
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
    }

    /// <summary>Logcat: lines go to System.Diagnostics.Trace.</summary>
    public static class Log
    {
        /// <summary>
        /// Returns 0 in this stub, where Android's Log methods return the number of bytes written.
        /// </summary>
        static int Write(string level, string tag, string msg) { System.Diagnostics.Trace.WriteLine($"{level}/{tag}: {msg}"); return 0; }
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Portrait = 1 }
    [Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, UiMode = 512 }
    public enum Permission { Denied = -1, Granted = 0 }
    public class PackageManager : Java.Lang.Object { }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object { }

    public class Resources : Java.Lang.Object
    {
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>Looks the name up in the application's Resource class; 0 when there is none.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) => ResourceTable.Id(defType, name);

        internal Graphics.Drawables.Drawable GetDrawable(int id) =>
            ResourceTable.Name(id) == null ? throw new NotFoundException(id) : new Graphics.Drawables.BitmapDrawable(Graphics.BitmapFactory.DecodeResource(this, id));

        public class Theme : Java.Lang.Object
        {
            /// <summary>The stand-in theme defines no attributes.</summary>
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) => false;
        }

        public class NotFoundException : Exception { public NotFoundException(int id) : base($"Resource ID #0x{id:x}") { } }
    }

    /// <summary>Resource ids by type and name, read from the application's Resource class ([assembly: ResourceDesigner(..., IsApplication = true)]); file-based names (drawables, layouts, ...) are lower case, as Android's.</summary>
    static class ResourceTable
    {
        static Dictionary<(string type, string name), int> ids;
        static Dictionary<int, (string type, string name)> names;
        internal static System.Reflection.Assembly Assembly { get; private set; }

        static void Load()
        {
            if (ids != null) return;
            ids = new Dictionary<(string, string), int>(); names = new Dictionary<int, (string, string)>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var attr = asm.GetCustomAttributes(typeof(Runtime.ResourceDesignerAttribute), false).Cast<Runtime.ResourceDesignerAttribute>().FirstOrDefault(a => a.IsApplication);
                if (attr == null) continue;
                Assembly = asm;
                foreach (var nested in asm.GetType(attr.FullName).GetNestedTypes())
                    foreach (var f in nested.GetFields().Where(f => f.IsStatic && f.FieldType == typeof(int)))
                    {
                        var key = (nested.Name.ToLowerInvariant(), nested.Name == "Id" ? f.Name : f.Name.ToLowerInvariant());
                        var id = (int)f.GetValue(null);
                        ids[key] = id;
                        if (nested.Name != "Styleable") names[id] = key;
                    }
            }
        }

        internal static int Id(string type, string name) { Load(); return ids.TryGetValue((type, name), out var id) ? id : 0; }
        internal static (string type, string name)? Name(int id) { Load(); return names.TryGetValue(id, out var n) ? n : ((string, string)?)null; }
    }
}

namespace Android.Content
{
    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(Type type) { Type = type; }
        internal ComponentName(string className) { this.className = className; }
        readonly string className;
        internal Type Type { get; }
        public string ClassName => Type?.FullName ?? className;
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionView = "android.intent.action.VIEW";
        readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { Component = new ComponentName(type); }

        public string Action { get; set; }
        public Net.Uri Data { get; private set; }
        public ComponentName Component { get; }
        public Intent SetData(Net.Uri data) { Data = data; return this; }
        public Intent PutExtra(string name, string value) { extras[name] = value; return this; }
        public string GetStringExtra(string name) => extras.TryGetValue(name, out var v) ? v : null;

        /// <summary>The stand-in device has the app's own activities and, for the schemes in Instrumentation.OtherApps, another app's.</summary>
        public ComponentName ResolveActivity(PackageManager pm) => Component != null ? (typeof(App.Activity).IsAssignableFrom(Component.Type) ? Component : null)
            : Data?.Scheme != null && App.Instrumentation.OtherApps.Contains(Data.Scheme) ? new ComponentName(Data.Scheme + " app") : null;
    }

    public class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        static readonly Resources resources = new Resources();

        public virtual Resources Resources => resources;
        public virtual Resources.Theme Theme { get; } = new Resources.Theme();
        public virtual string PackageName => "obsavel.droid";
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// Only the input method service exists here; for any other name this gives null, where
        /// Android returns the matching system service.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == InputMethodService ? new Views.InputMethods.InputMethodManager() : null;

        /// <summary>Starts the intent's activity on the main thread after the current work; throws ActivityNotFoundException when no activity on the device handles it.</summary>
        public virtual void StartActivity(Intent intent) => App.Instrumentation.Start(new[] { intent });
    }

    public class ActivityNotFoundException : Exception { public ActivityNotFoundException(string message) : base(message) { } }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, NotAlways = 2 }

    public class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Does nothing and returns false in this stub, where Android hides the soft keyboard for
        /// that window and returns true when the request was made.
        /// </summary>
        public bool HideSoftInputFromWindow(OS.IBinder windowToken, HideSoftInputFlags flags) => false;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public Type ParentActivity { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        internal bool created, resumed;
        readonly FrameLayout content;

        public Activity() { content = new FrameLayout(this) { Id = Android.Resource.Id.Content }; }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public string Title { get; set; }
        /// <summary>
        /// Always null in this stub, where Android returns the view that has focus in the
        /// activity's window.
        /// </summary>
        public View CurrentFocus => null;
        public IWindowManager WindowManager { get; } = new Window();

        public void SetContentView(int layoutResID) { content.RemoveAllViews(); LayoutInflater.From(this).Inflate(layoutResID, content, true); }
        public void SetContentView(View view) { content.RemoveAllViews(); content.AddView(view); }
        public T FindViewById<T>(int id) where T : View => content.FindViewById<T>(id);

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { if (CrossCurrent.Tracking) CrossCurrent.Instance.Activity = this; }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        public virtual void OnBackPressed() => Finish();
        public virtual void Finish() { if (IsFinishing) return; IsFinishing = true; Instrumentation.Post(() => Instrumentation.Destroy(this)); }

        /// <summary>
        /// savedInstanceState is always null here, as on a first launch; Android passes the saved
        /// Bundle when it recreates an activity.
        /// </summary>
        internal void PerformCreate() { created = true; OnCreate(null); }
        internal void PerformStart() => OnStart();
        internal void PerformResume() { resumed = true; OnResume(); }
        internal void PerformPause() { resumed = false; OnPause(); }
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();

        sealed class Window : Java.Lang.Object, IWindowManager { public Display DefaultDisplay { get; } = new Display(); }
    }

    public class TaskStackBuilder : Java.Lang.Object
    {
        readonly List<Intent> intents = new List<Intent>();
        public static TaskStackBuilder Create(Context context) => new TaskStackBuilder();
        public TaskStackBuilder AddNextIntent(Intent intent) { intents.Add(intent); return this; }
        public void StartActivities() => Instrumentation.Start(intents);
    }
}

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public Android.App.Activity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnDestroy() { }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Android.App.Activity activity;
        internal FragmentManager(Android.App.Activity activity) { this.activity = activity; }
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(activity);
    }

    /// <summary>Adds a fragment's view (OnCreate, OnCreateView) into the container with the given id, or removes it.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        readonly Android.App.Activity activity;
        readonly List<Action> ops = new List<Action>();
        internal FragmentTransaction(Android.App.Activity activity) { this.activity = activity; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment)
        {
            ops.Add(() =>
            {
                var container = activity.FindViewById<ViewGroup>(containerViewId) ?? throw new ArgumentException($"No view found for id 0x{containerViewId:x}");
                fragment.Activity = activity;
                fragment.OnCreate(null);
                // Only OnCreate and OnCreateView run here; Android also takes the fragment through
                // its attach, start and resume callbacks.
                fragment.View = fragment.OnCreateView(LayoutInflater.From(activity), container, null);
                if (fragment.View != null) container.AddView(fragment.View);
            });
            return this;
        }

        public FragmentTransaction Remove(Fragment fragment)
        {
            // Only OnDestroy runs here and Activity stays set; Android also pauses, stops,
            // destroys the view of and detaches the fragment.
            ops.Add(() => { (fragment.View?.Parent as ViewGroup)?.RemoveView(fragment.View); fragment.OnDestroy(); fragment.View = null; });
            return this;
        }

        /// <summary>Runs the transaction on the main thread after the current work, as Android does.</summary>
        public int Commit() { Android.App.Instrumentation.Post(CommitNow); return 0; }
        public void CommitNow() { foreach (var op in ops) op(); ops.Clear(); }
    }

    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;
        public FragmentManager SupportFragmentManager => fragments ?? (fragments = new FragmentManager(this));
    }
}

namespace Android.Support.V7.App
{
    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity { }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Android.App.Activity Activity { get; set; }
        void Init(Android.App.Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity { public static ICurrentActivity Current => Android.App.CrossCurrent.Instance; }
}

namespace Android.App
{
    /// <summary>Plugin.CurrentActivity's tracker: after Init, each activity that resumes becomes the current one.</summary>
    sealed class CrossCurrent : Plugin.CurrentActivity.ICurrentActivity
    {
        internal static readonly CrossCurrent Instance = new CrossCurrent();
        internal static bool Tracking;
        public Activity Activity { get; set; }
        public void Init(Activity activity, Bundle bundle) { Tracking = true; Activity = activity; }
    }
}

namespace Xamarin.Android.Net
{
    /// <summary>
    /// Inherits HttpClientHandler unchanged, so requests go through the .NET handler, not Android's
    /// HttpURLConnection as with the real class.
    /// </summary>
    public class AndroidClientHandler : System.Net.Http.HttpClientHandler { }
}
