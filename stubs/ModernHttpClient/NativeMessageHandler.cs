// Stands in for modernhttpclient's NativeMessageHandler: the plain .NET handler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
