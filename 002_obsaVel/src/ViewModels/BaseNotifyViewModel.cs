/*
 * Gives view models localized strings and a configuration-change signal shared by every instance.
 * The string indexer looks up resource keys in the culture that subclasses return from
 * GetCurrentCulture. SetConfigurationChanged pushes a change into the raising instance's own
 * subject directly. Every other instance still alive gets it through the static event and forwards
 * it into its subject. Each subject then calls the overridable OnConfigurationChanged.
 */
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reactive.Subjects;
using System.Resources;
using System.Runtime.CompilerServices;

namespace obsaVel.ViewModels
{
    public abstract class BaseNotifyViewModel : ReactiveObject
    {
        #region Life cycle event

        public enum LifecicleEvents
        {
            Appearing,
            Disappearing
        }

        /// <summary>
        /// Created in the constructor; subclasses publish appearing and disappearing events into
        /// it.
        /// </summary>
        protected Subject<LifecicleEvents> LifecycleObs;

        #endregion

        #region Configuration Change

        public enum ConfigChanges
        {
            Culture,
            MeasureUnits,
            None,
        }

        /// <summary>
        /// Every change this instance handles passes through this subject, whether raised here or
        /// relayed from another instance.
        /// </summary>
        protected Subject<ConfigChanges> ConfigChagesObs;
        protected IObservable<ConfigChanges> ConfigChangesObservable;
        protected IDisposable ConfigSubscription;

        #endregion
        #region Resources

        protected abstract CultureInfo GetCurrentCulture();

        public ResourceManager ResourceManager { get; protected set; }

        /// <summary>
        /// Returns an empty string when ResourceManager is null, the key is absent or the lookup
        /// throws. The finally block records every requested key, duplicates included, whatever the
        /// outcome.
        /// </summary>
        [IndexerName("Strings")]
        public string this[string index]
        {
            get
            {
                try
                {
                    return ResourceManager?.GetString(index, GetCurrentCulture()) ?? string.Empty;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
                finally
                {
                    _resourcesNames.Add(index);
                }
            }
        }
        #endregion


        /// <summary>
        /// Static, so a single invocation list spans all instances; each constructor adds one
        /// handler to it.
        /// </summary>
        static event EventHandler<ConfigChanges> OnConfigChanged;
        protected void SetConfigurationChanged(ConfigChanges changes)
        {
            // The raising instance skips the change the static event brings back to it, so its own
            // OnConfigurationChanged receives it once.
            OnConfigChanged?.Invoke(this, changes);

            ConfigChagesObs?.OnNext(changes);
        }

        List<string> _resourcesNames { get; } = new List<string>();
        public BaseNotifyViewModel()
        {
            // Subscribing here means every instance hears changes raised by any other. The static
            // event holds the instance weakly, so a discarded view model can be collected.
            var instance = new WeakReference<BaseNotifyViewModel>(this);
            OnConfigChanged += (sender, e) => { if (instance.TryGetTarget(out var target)) target.BaseNotifyViewModel_OnConfigChanged(sender, e); };

            // The subject and its subscription are created here, so relayed changes reach
            // OnConfigurationChanged from construction on. They run synchronously on the thread
            // that raised them.
            ConfigChagesObs = new Subject<ConfigChanges>();
            ConfigSubscription = ConfigChagesObs.Subscribe(OnConfigurationChanged);
            LifecycleObs = new Subject<LifecicleEvents>();
        }

        /// <summary>
        /// Runs once per change raised by this or any other instance; the base does nothing.
        /// </summary>
        protected virtual void OnConfigurationChanged(ConfigChanges changes)
        {

        }

        private void BaseNotifyViewModel_OnConfigChanged(object sender, ConfigChanges e)
        {
            if (sender != this)
                ConfigChagesObs?.OnNext(e);
        }

        /// <summary>
        /// Raises PropertyChanged through ReactiveUI, using the caller's member name when no name
        /// is passed.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
    => IReactiveObjectExtensions.RaisePropertyChanged(this, propertyName);

    }
}
