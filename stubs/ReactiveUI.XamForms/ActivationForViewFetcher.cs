// Stands in for ReactiveUI.XamForms' activation fetcher: when a page, view or cell is active.
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using Xamarin.Forms;

namespace ReactiveUI.XamForms
{
    /// <summary>
    /// Pages and cells are active between Appearing and Disappearing; views are active while
    /// IsVisible, starting with its current value.
    /// </summary>
    public class ActivationForViewFetcher : IActivationForViewFetcher
    {
        public int GetAffinityForView(Type view) =>
            typeof(Page).IsAssignableFrom(view) || typeof(View).IsAssignableFrom(view) || typeof(Cell).IsAssignableFrom(view) ? 10 : 0;

        public IObservable<bool> GetActivationForView(IActivatableView view)
        {
            IObservable<bool> activation;
            switch (view)
            {
                case Page page:
                    activation = On(h => page.Appearing += h, h => page.Appearing -= h, true)
                        .Merge(On(h => page.Disappearing += h, h => page.Disappearing -= h, false));
                    break;
                case View v:
                    activation = Observable.FromEvent<PropertyChangedEventHandler, string>(
                            h => (s, e) => h(e.PropertyName), h => v.PropertyChanged += h, h => v.PropertyChanged -= h)
                        .Where(name => name == nameof(View.IsVisible))
                        .Select(_ => v.IsVisible)
                        .StartWith(v.IsVisible);
                    break;
                case Cell cell:
                    activation = On(h => cell.Appearing += h, h => cell.Appearing -= h, true)
                        .Merge(On(h => cell.Disappearing += h, h => cell.Disappearing -= h, false));
                    break;
                default:
                    activation = Observable.Never<bool>();
                    break;
            }
            return activation.DistinctUntilChanged();
        }

        static IObservable<bool> On(Action<EventHandler> add, Action<EventHandler> remove, bool value) =>
            Observable.FromEvent<EventHandler, bool>(h => (s, e) => h(value), add, remove);
    }
}
