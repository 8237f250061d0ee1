/*
 * Checks internet access asynchronously and raises ConnectionChanged with a bool argument.
 */
using System;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using Plugin.Connectivity;

namespace obsaVel.Services
{
    public interface IConnectivityService
    {
        Task<bool> CheckInternetConnection();

        event EventHandler<bool> ConnectionChanged;
    }
}
