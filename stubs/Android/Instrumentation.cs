// Stands in for Android's main looper and activity manager: one main thread with a work queue, and the stack of the app's activities.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// The way in for a host program or a test: Launch starts an activity as the device's launcher does,
    /// RunOnMainThread runs work on the app's main thread and hands back its result.
    /// </summary>
    public static class Instrumentation
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly List<Activity> stack = new List<Activity>();
        static readonly Thread main;

        static Instrumentation()
        {
            main = new Thread(Loop) { IsBackground = true, Name = "main" };
            main.Start();
        }

        /// <summary>Exceptions thrown by work on the main thread that no caller awaited (Android would crash with them).</summary>
        public static ConcurrentQueue<Exception> Errors { get; } = new ConcurrentQueue<Exception>();

        /// <summary>The URI schemes that other apps on the device handle (a browser, a mail app).</summary>
        public static ISet<string> OtherApps { get; } = new HashSet<string> { "http", "https", "mailto" };

        /// <summary>Every intent started (the app's activities and other apps' views, mails, ...), oldest first.</summary>
        public static ConcurrentQueue<Intent> Started { get; } = new ConcurrentQueue<Intent>();

        /// <summary>The activity on top of the stack, or null.</summary>
        public static Activity CurrentActivity { get { lock (stack) return stack.LastOrDefault(); } }

        /// <summary>Starts the activity type as a new task (OnCreate, OnStart, OnResume on the main thread); completes once it has resumed.</summary>
        public static Task<Activity> Launch(Type activityType)
        {
            // An installed app's files folder exists; .NET on Linux maps it (Personal) to $HOME/Documents and answers "" while that is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            return RunOnMainThread(() => Task.FromResult(Push(new Intent(null, activityType), true)));
        }

        public static Task RunOnMainThread(Func<Task> work) => RunOnMainThread(async () => { await work(); return true; });

        public static Task<T> RunOnMainThread<T>(Func<Task<T>> work)
        {
            var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            queue.Add(async () =>
            {
                try { done.SetResult(await work()); }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }

        internal static bool IsMainThread => Thread.CurrentThread == main;
        internal static void Post(Action work) => queue.Add(work);

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            foreach (var work in queue.GetConsumingEnumerable())
            {
                try { work(); }
                catch (Exception e) { Errors.Enqueue(e); Console.Error.WriteLine("Unhandled on main thread: " + e); }
            }
        }

        sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (IsMainThread) { d(state); return; }
                RunOnMainThread(() => { d(state); return Task.FromResult(true); }).GetAwaiter().GetResult();
            }
            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>StartActivity/StartActivities: checks the intents now, runs them after the current work; only the top one is created at once.</summary>
        internal static void Start(IList<Intent> intents)
        {
            foreach (var intent in intents)
                if (intent.ResolveActivity(null) == null)
                    throw new ActivityNotFoundException($"No Activity found to handle {intent.Component?.ClassName ?? intent.Action}");
            foreach (var intent in intents) Started.Enqueue(intent);
            var copy = intents.Where(i => i.Component != null).ToList();
            Post(() => { for (int i = 0; i < copy.Count; i++) Push(copy[i], i == copy.Count - 1); });
        }

        static Activity Push(Intent intent, bool show)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component.Type);
            activity.Intent = intent;
            Activity below;
            lock (stack) { below = stack.LastOrDefault(); stack.Add(activity); }
            if (!show) return activity;
            var pause = below != null && below.resumed;
            if (pause) below.PerformPause();
            Show(activity);
            if (pause) below.PerformStop();
            return activity;
        }

        static void Show(Activity activity)
        {
            if (!activity.created) activity.PerformCreate();
            if (activity.IsFinishing) return;
            activity.PerformStart();
            activity.PerformResume();
        }

        internal static void Destroy(Activity activity)
        {
            Activity top;
            lock (stack) { if (!stack.Remove(activity)) return; top = stack.LastOrDefault(); }
            if (activity.resumed) { activity.PerformPause(); activity.PerformStop(); }
            if (activity.created) activity.PerformDestroy();
            if (top != null && !top.resumed && !top.IsFinishing) Show(top);
        }
    }
}
