/*
 * Supplies an HttpClient and an HttpMessageHandler to code that makes HTTP requests.
 */
using System.Net.Http;

namespace obsaVel.Contracts.Api
{
    public interface IHttpClientService
    {
        HttpClient GetClient();

        HttpMessageHandler GetHandler();
    }
}
