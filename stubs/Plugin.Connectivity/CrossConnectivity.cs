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
        public static IConnectivity Current { get; } = new MachineConnectivity();
    }

    /// <summary>
    /// Connected while a network interface other than loopback is up; the change event follows
    /// the machine's network availability.
    /// </summary>
    sealed class MachineConnectivity : IConnectivity
    {
        EventHandler<ConnectivityChangedEventArgs> _changed;

        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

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

        void OnAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e) =>
            _changed?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
    }
}
