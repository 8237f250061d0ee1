// Stands in for Xam.Plugin.Connectivity: answers from this machine's network state.
using System;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }

        event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current => MachineConnectivity.Instance;

        /// <summary>The device's airplane-mode switch (for tests; nothing in the app touches it): while on there is no connection; flipping it raises ConnectivityChanged.</summary>
        public static bool AirplaneMode
        {
            get => MachineConnectivity.Instance.Airplane;
            set { if (AirplaneMode != value) { MachineConnectivity.Instance.Airplane = value; MachineConnectivity.Instance.Raise(); } }
        }
    }

    /// <summary>
    /// Connected while a network interface other than loopback is up; the change event follows
    /// the machine's network availability.
    /// </summary>
    sealed class MachineConnectivity : IConnectivity
    {
        internal static readonly MachineConnectivity Instance = new MachineConnectivity();
        EventHandler<ConnectivityChangedEventArgs> _changed;
        internal bool Airplane;

        public bool IsConnected => !Airplane && NetworkInterface.GetIsNetworkAvailable();

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                if (_changed == null)
                    NetworkChange.NetworkAvailabilityChanged += OnAvailabilityChanged;
                _changed += value;
            }
            remove
            {
                _changed -= value;
                if (_changed == null)
                    NetworkChange.NetworkAvailabilityChanged -= OnAvailabilityChanged;
            }
        }

        void OnAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e) => Raise();

        internal void Raise() => _changed?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = IsConnected });
    }
}
