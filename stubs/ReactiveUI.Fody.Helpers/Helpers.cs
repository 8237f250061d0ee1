// Stands in for ReactiveUI.Fody.Helpers: the [Reactive]/[ObservableAsProperty] markers and ToPropertyEx.
using System;
using System.Linq.Expressions;
using System.Reactive.Linq;
using System.Reflection;

namespace ReactiveUI.Fody.Helpers
{
    /// <summary>The ReactiveUI.Fody weaver gives each marked auto-property a RaiseAndSetIfChanged setter.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class ReactiveAttribute : Attribute { }

    /// <summary>Marks a get-only auto-property that ToPropertyEx fills.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class ObservableAsPropertyAttribute : Attribute { }

    public static class ObservableAsPropertyExtensions
    {
        /// <summary>
        /// Stores each new value of <paramref name="item"/> in the auto-property's backing field and raises its change
        /// through ReactiveUI. The subscription starts at once; a value equal to the property's default is not raised first.
        /// </summary>
        public static IDisposable ToPropertyEx<TObj, TRet>(this IObservable<TRet> item, TObj source, Expression<Func<TObj, TRet>> property) where TObj : ReactiveObject
        {
            var member = ((MemberExpression)property.Body).Member;
            var name = member.Name;
            var field = member.DeclaringType.GetField("<" + name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? throw new ArgumentException($"{name} is not an auto-property of {source.GetType()}", nameof(property));
            return item
                .StartWith(default(TRet)).DistinctUntilChanged().Skip(1)
                .Subscribe(v =>
                {
                    source.RaisePropertyChanging(name);
                    field.SetValue(source, v);
                    source.RaisePropertyChanged(name);
                }, ex => RxApp.DefaultExceptionHandler.OnNext(ex));
        }
    }
}
