/*
 * Supplies HTTP objects: a plain HttpClient with the default handler, or an AndroidClientHandler
 * for the Android network stack. Each call creates a new instance.
 */
using System.Net.Http;
using Xamarin.Android.Net;
using obsaVel.Contracts.Api;

namespace obsaVel.Droid
{
    public class DroidHttpClientService : IHttpClientService
    {
        public DroidHttpClientService()
        {
        }

        public HttpClient GetClient()
        {
            return new HttpClient();
        }

        public HttpMessageHandler GetHandler()
        {
            return new AndroidClientHandler();
        }
    }
}
