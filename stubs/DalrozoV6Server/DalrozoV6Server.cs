// Stand-in for the remote "Dalrozo V6" web platform that InterfaceeDalrozoV6Service calls (e-mail relay
// POST api/Emailing/SendEmail, asset rating PATCH api/PatrimonyRating/EvaluatePatrimony, GET api/Test),
// which is not here. An HTTP listener on 127.0.0.1, on a port chosen by the caller (0: any free port),
// recording each request and answering 200 with a non-empty body, as the service expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Dalrozo.Stubs
{
    /// <summary>A request as received.</summary>
    public class V6Request
    {
        public string Method { get; internal set; }
        /// <summary>Path and query, e.g. /api/Emailing/SendEmail.</summary>
        public string PathAndQuery { get; internal set; }
        public string ApiKey { get; internal set; }
        public string ContentType { get; internal set; }
        public string Body { get; internal set; }
    }

    public sealed class DalrozoV6Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<V6Request> requests = new List<V6Request>();

        public DalrozoV6Server(int port = 0)
        {
            if (port == 0)
            {
                // A free port, taken from the system.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public int Port { get; }

        /// <summary>The platform's address, as the SITE_REMOTE parameter holds it.</summary>
        public string Url => "http://127.0.0.1:" + Port + "/";

        public IReadOnlyList<V6Request> Requests { get { lock (requests) return requests.ToList(); } }

        /// <summary>Waits until a received request matches, or the time is up (then null).</summary>
        public V6Request WaitFor(Func<V6Request, bool> match, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            lock (requests)
                while (true)
                {
                    var found = requests.FirstOrDefault(match);
                    var left = end - DateTime.UtcNow;
                    if (found != null || left <= TimeSpan.Zero)
                        return found;
                    Monitor.Wait(requests, left);
                }
        }

        public void Dispose()
        {
            try { listener.Stop(); } catch (ObjectDisposedException) { }
            listener.Close();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; } // stopped
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                    body = reader.ReadToEnd();
                var request = new V6Request
                {
                    Method = context.Request.HttpMethod,
                    PathAndQuery = context.Request.Url.PathAndQuery,
                    ApiKey = context.Request.Headers["X-API-Key"],
                    ContentType = context.Request.ContentType,
                    Body = body,
                };
                lock (requests)
                {
                    requests.Add(request);
                    Monitor.PulseAll(requests);
                }
                var answer = System.Text.Encoding.UTF8.GetBytes("true");
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }
    }
}
