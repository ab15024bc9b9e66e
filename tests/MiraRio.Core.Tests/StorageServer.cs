/*
 * Runs an HTTP listener on a loopback port for tests. The constructor finds a free port, starts
 * the listener and runs Serve in the background. Serve records each incoming request and answers
 * it with Answer's result, or a 404 when that is null. The assembly attribute turns off test
 * parallelism for the whole test assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiraRio.Core.Tests
{
    /// <summary>
    /// A document storage server on a free 127.0.0.1 port. Each GET gets Answer(request) as its
    /// body, or a 404 when that is null; the requests are kept.
    /// </summary>
    public sealed class StorageServer : IDisposable
    {
        public sealed class Request { public string Path, QuerySet, Page, Authorization; }

        private readonly HttpListener listener = new HttpListener();
        public readonly List<Request> Requests = new List<Request>();
        /// <summary>
        /// By default every request gets a 404.
        /// </summary>
        public Func<Request, string> Answer = r => null;
        public string Url { get; }

        public StorageServer()
        {
            // Binding a TcpListener to port 0 lets the OS pick a free port, which is read and
            // released before HttpListener takes it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Keeps only document data requests, leaving out catalogue and file requests.
        /// </summary>
        public List<Request> DataRequests => Requests.Where(r => r.Path.Contains("/documentos/datas/")).ToList();

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                // GetContextAsync throws once Dispose closes the listener, which ends the loop.
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                // parts[0] is the path and the rest are name=value pairs. Param unescapes the
                // first pair with that name, and gives null when there is none.
                string[] parts = context.Request.RawUrl.Split('?', '&');
                string Param(string name) => parts.Where(p => p.StartsWith(name + "=")).Select(p => Uri.UnescapeDataString(p.Substring(name.Length + 1))).FirstOrDefault();
                var request = new Request { Path = Uri.UnescapeDataString(parts[0]), QuerySet = Param("queryset"), Page = Param("pag"), Authorization = context.Request.Headers["Authorization"] };
                // Serve adds to Requests from a background thread, hence the lock.
                lock (Requests) Requests.Add(request);
                string body = Answer(request);
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not Found");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
