/*
 * Generic HTTP helper offering typed GET and POST against an endpoint, a form-encoded POST to a
 * url and a raw byte download. Every method is asynchronous and takes a CancellationToken.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace obsaVel.Services.Api
{
    public interface IHttpConnector
    {
        Task<T> Get<T>(string endpoint, CancellationToken cancellationToken) where T : class;

        /// <summary>
        /// This overload sends no body and only deserializes the reply as TOutput.
        /// </summary>
        Task<TOutput> Post<TOutput>(string endpoint, CancellationToken cancellationToken) where TOutput : class;

        /// <summary>
        /// Both type parameters must be reference types.
        /// </summary>
        Task<TOutput> Post<TInput, TOutput>(string endpoint, TInput body, CancellationToken cancellationToken) where TInput : class where TOutput : class;

        /// <summary>
        /// Unlike the other methods, TOutput has no class constraint here, so value types are
        /// allowed.
        /// </summary>
        Task<TOutput> PostFormUrlEncoded<TOutput>(string url, IEnumerable<KeyValuePair<string, string>> postData, CancellationToken cancellationToken);

        Task<byte[]> GetResponseAsByteAsync(string endpoint, CancellationToken cancellationToken);
    }
}
