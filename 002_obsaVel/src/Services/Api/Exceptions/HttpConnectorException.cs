using System;

namespace obsaVel.Services.Api.Exceptions
{
    /// <summary>
    /// A request that did not succeed: the address asked for and the server's reason phrase.
    /// </summary>
    public class HttpConnectorException : Exception
    {
        public Uri Uri { get; }
        public string ReasonPhrase { get; }

        public HttpConnectorException(Uri uri, string reasonPhrase, string message) : base(message)
        {
            Uri = uri;
            ReasonPhrase = reasonPhrase;
        }
    }
}
