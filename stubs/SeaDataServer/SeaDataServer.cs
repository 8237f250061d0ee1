// Stands in for the SIMO, CMA and AEMET hosts: an HTTP server on 127.0.0.1 that routes each request to its API.
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace SeaData
{
    // An answer to send: a status code, a content type and a body.
    public sealed record Reply(int Status, string ContentType, byte[] Body)
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        public static Reply Json(object value, int status = 200) =>
            new Reply(status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Settings)));

        public static Reply Html(string html, int status = 200) =>
            new Reply(status, "text/html; charset=utf-8", Encoding.UTF8.GetBytes(html));
    }

    // An error answer: the HTTP status and the API's error body.
    public sealed class ApiException : Exception
    {
        public Reply Reply { get; }

        public ApiException(Reply reply) : base(reply.Status.ToString()) => Reply = reply;

        // The SIMO and CMA error envelope: {status, content: [message]}.
        public static ApiException Envelope(int status, string message) =>
            new ApiException(Reply.Json(new { status, content = new[] { message } }, status));
    }

    public sealed class SeaDataServer : IDisposable
    {
        readonly HttpListener _listener = new HttpListener();
        readonly Simo _simo;
        readonly Aemet _aemet;

        public string BaseUrl { get; }
        // The path and query of each request received, oldest first.
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();
        public string SimoBaseUrl => BaseUrl + "/simo";
        public string CmaBaseUrl => BaseUrl + "/cma2";
        public string AemetBaseUrl => BaseUrl + "/opendata";

        SeaDataServer(int port)
        {
            BaseUrl = $"http://127.0.0.1:{port}";
            var data = Data.Load();
            _simo = new Simo(data, SimoBaseUrl);
            _aemet = new Aemet(data, AemetBaseUrl);
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            _ = Task.Run(Serve);
        }

        // Starts the server on the given port, or on a free one when port is 0.
        public static SeaDataServer Start(int port = 0)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    return new SeaDataServer(port != 0 ? port : FreePort());
                }
                catch (HttpListenerException) when (port == 0 && attempt < 5)
                {
                }
            }
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception) when (!_listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    continue;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext context)
        {
            Reply reply;
            Requests.Enqueue(context.Request.Url.PathAndQuery);
            try
            {
                reply = Route(context.Request.Url.AbsolutePath.Trim('/').Split('/'), context.Request.QueryString);
            }
            catch (ApiException e)
            {
                reply = e.Reply;
            }
            catch (Exception e)
            {
                reply = ApiException.Envelope(500, e.Message).Reply;
            }
            try
            {
                context.Response.StatusCode = reply.Status;
                context.Response.ContentType = reply.ContentType;
                context.Response.ContentLength64 = reply.Body.Length;
                context.Response.OutputStream.Write(reply.Body);
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away.
            }
        }

        Reply Route(string[] path, NameValueCollection query)
        {
            var rest = path.Skip(1).ToArray();
            switch (path[0])
            {
                case "simo":
                    return _simo.Answer(rest, query);
                case "cma2" when rest.SequenceEqual(new[] { "app", "CMA", "adhoc", "station_data" }):
                    return _simo.StationData(query);
                case "opendata":
                    return _aemet.Answer(rest, query);
                default:
                    throw ApiException.Envelope(404, "Not found: /" + string.Join("/", path));
            }
        }

        public void Dispose()
        {
            if (_listener.IsListening)
                _listener.Stop();
            _listener.Close();
        }
    }
}
