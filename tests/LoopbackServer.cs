/*
 * Runs an HttpListener on a free loopback port, with a background loop that records each incoming
 * request and answers it according to its path. The constructor picks the port, starts the
 * listener and starts Serve on the thread pool; Dispose closes the listener, which ends the loop.
 * Tests read Requests and Count after their calls have completed.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 for the network tests: a request to /N is answered with status N
    /// and the body {"message":"mN"}, and every request is kept.
    /// </summary>
    sealed class LoopbackServer : IDisposable
    {
        /// <summary>
        /// One recorded request. Body is null when the request had no entity body.
        /// </summary>
        public sealed class Request
        {
            public string Path;
            public string Method;
            public string Body;
            public string ContentType;
            public string Authorization;
        }

        readonly HttpListener listener = new HttpListener();

        /// <summary>
        /// A concurrent queue, because Serve adds to it on a thread-pool thread while tests read
        /// it.
        /// </summary>
        public ConcurrentQueue<Request> Requests { get; } = new ConcurrentQueue<Request>();

        public string Url { get; }

        public LoopbackServer()
        {
            Url = $"http://127.0.0.1:{FreePort()}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// A loopback port where nothing listens once this returns.
        /// </summary>
        public static int FreePort()
        {
            // Binding to port 0 lets the system choose a free port, which is read back and then
            // released.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Paths are compared as received, leading slash included, for example "/401".
        /// </summary>
        public int Count(string path) => Requests.Count(r => r.Path == path);

        async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener makes this wait throw, and the loop then returns.
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                var request = context.Request;
                var path = request.Url.AbsolutePath;
                // The request body is read in full before the reply is written.
                Requests.Enqueue(new Request
                {
                    Path = path,
                    Method = request.HttpMethod,
                    Body = request.HasEntityBody ? new StreamReader(request.InputStream).ReadToEnd() : null,
                    ContentType = request.ContentType,
                    Authorization = request.Headers["Authorization"]
                });
                // For "/404", trimming gives "404", so the reply is status 404 with the message
                // "m404".
                var reply = Encoding.UTF8.GetBytes("{\"message\":\"m" + path.Trim('/') + "\"}");
                context.Response.StatusCode = int.Parse(path.Trim('/'));
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                // Closing the response sends it to the client.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
