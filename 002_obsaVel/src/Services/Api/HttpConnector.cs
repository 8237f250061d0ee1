/*
 * Wraps one HttpClient for every call: the public methods pick the method and body, Read sends
 * through Send and turns the body into T, and GetResponseAsByteAsync returns the raw bytes. Send
 * checks the status first, so callers only see a successful response or an HttpConnectorException
 * carrying the url, reason phrase, status code and error body. Each response is disposed once its
 * body has been read.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using obsaVel.Services.Api.Exceptions;
using Splat;

namespace obsaVel.Services.Api
{
    /// <summary>
    /// Sends requests to absolute urls over the HttpClientHandler registered in Splat. Bodies are
    /// JSON read with Newtonsoft, except that a string result is the raw body. A response without
    /// a success status throws HttpConnectorException.
    /// </summary>
    public class HttpConnector : IHttpConnector
    {
        /// <summary>
        /// One client serves every request for the instance's lifetime instead of one per call.
        /// </summary>
        private readonly HttpClient _client;

        public HttpConnector(HttpClientHandler handler = null)
        {
            // An injected handler wins, then one registered in Splat, then a default handler.
            _client = new HttpClient(handler ?? Locator.Current.GetService<HttpClientHandler>() ?? new HttpClientHandler());
        }

        public Task<T> Get<T>(string endpoint, CancellationToken cancellationToken) where T : class
        {
            return Read<T>(HttpMethod.Get, endpoint, null, cancellationToken);
        }

        public Task<TOutput> Post<TOutput>(string endpoint, CancellationToken cancellationToken) where TOutput : class
        {
            return Read<TOutput>(HttpMethod.Post, endpoint, null, cancellationToken);
        }

        public Task<TOutput> Post<TInput, TOutput>(string endpoint, TInput body, CancellationToken cancellationToken) where TInput : class where TOutput : class
        {
            // The body is serialized with Newtonsoft's default settings and sent as UTF-8 JSON.
            var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            return Read<TOutput>(HttpMethod.Post, endpoint, content, cancellationToken);
        }

        public Task<TOutput> PostFormUrlEncoded<TOutput>(string url, IEnumerable<KeyValuePair<string, string>> postData, CancellationToken cancellationToken)
        {
            // Unlike the other calls, TOutput has no class constraint here, so a value type can be
            // read from the JSON body.
            return Read<TOutput>(HttpMethod.Post, url, new FormUrlEncodedContent(postData), cancellationToken);
        }

        public async Task<byte[]> GetResponseAsByteAsync(string endpoint, CancellationToken cancellationToken)
        {
            using (var response = await Send(HttpMethod.Get, endpoint, null, cancellationToken).ConfigureAwait(false))
                return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        private async Task<T> Read<T>(HttpMethod method, string url, HttpContent content, CancellationToken cancellationToken)
        {
            using (var response = await Send(method, url, content, cancellationToken).ConfigureAwait(false))
            {
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                // A string result gets the raw text unparsed; any other T is parsed as JSON, and
                // malformed JSON throws from Newtonsoft.
                return typeof(T) == typeof(string) ? (T)(object)body : JsonConvert.DeserializeObject<T>(body);
            }
        }

        private async Task<HttpResponseMessage> Send(HttpMethod method, string url, HttpContent content, CancellationToken cancellationToken)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            // ConfigureAwait(false) keeps continuations off the caller's context; a cancelled
            // token surfaces as an exception from SendAsync.
            var response = await _client.SendAsync(request, cancellationToken).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
                return response;

            // The failed response is disposed here, after its body is copied into the message,
            // because it is never returned; a 404 on GET, for example, gives "GET <url> answered
            // 404 Not Found: <body>".
            using (response)
            {
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                throw new HttpConnectorException(request.RequestUri, response.ReasonPhrase,
                    $"{method} {request.RequestUri} answered {(int)response.StatusCode} {response.ReasonPhrase}: {body}");
            }
        }
    }
}
