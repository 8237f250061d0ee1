/*
 * Reports connectivity from Plugin.Connectivity and relays its change event as a bool that is true
 * when connected.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace obsaVel.Services
{
    /// <summary>
    /// Answers from Plugin.Connectivity. The plugin's event is followed only while someone
    /// listens, since a new instance is made on every resolve.
    /// </summary>
    public class ConnectivityService : IConnectivityService
    {
        private EventHandler<bool> _connectionChanged;

        public event EventHandler<bool> ConnectionChanged
        {
            add
            {
                // The first listener subscribes this instance to the plugin, so an instance with
                // no listeners holds no handler on the plugin's shared object.
                if (_connectionChanged == null)
                    CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
                _connectionChanged += value;
            }
            remove
            {
                _connectionChanged -= value;
                // When the last listener leaves, the plugin subscription is dropped as well.
                if (_connectionChanged == null)
                    CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChanged;
            }
        }

        public Task<bool> CheckInternetConnection()
        {
            return Task.FromResult(CrossConnectivity.Current.IsConnected);
        }

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            _connectionChanged?.Invoke(this, e.IsConnected);
        }
    }
}
