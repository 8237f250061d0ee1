// Stands in for ReactiveUI.XamForms' platform registrations (ReactiveUI 20 no longer loads them itself).
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Splat;
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    /// <summary>
    /// Call once before any view is built: registers the Xamarin.Forms activation fetcher and makes
    /// RxApp.MainThreadScheduler run work on the Forms main thread.
    /// </summary>
    public static class XamFormsRegistration
    {
        public static void Register(IMutableDependencyResolver resolver)
        {
            RxApp.MainThreadScheduler = new FormsMainThreadScheduler();
            resolver.Register(() => new ActivationForViewFetcher(), typeof(IActivationForViewFetcher));
        }
    }

    /// <summary>
    /// Queues work with Device.BeginInvokeOnMainThread; delayed work runs from Device.StartTimer,
    /// which calls back on the main thread. Disposing before the work runs cancels it.
    /// </summary>
    sealed class FormsMainThreadScheduler : LocalScheduler
    {
        public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var disposable = new SingleAssignmentDisposable();
            void Run()
            {
                if (!disposable.IsDisposed)
                    disposable.Disposable = action(this, state);
            }

            dueTime = Scheduler.Normalize(dueTime);
            if (dueTime == TimeSpan.Zero)
                Device.BeginInvokeOnMainThread(Run);
            else
                Device.StartTimer(dueTime, () => { Run(); return false; });
            return disposable;
        }
    }
}
