// Stand-in for xsp4 (Debian's mono-xsp4 4.2 does not start on Mono 6.8: the Mono.Security TLS types it loads are gone):
// serves an ASP.NET site folder on 127.0.0.1 with Mono's System.Web, through HttpListener.
// Start: SiteHost.exe [--port 8080] [--root <site folder>]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;

public class SiteHost : MarshalByRefObject
{
    public static void Main(string[] args)
    {
        string Arg(string name, string def) { var i = Array.IndexOf(args, name); return i >= 0 && i + 1 < args.Length ? args[i + 1] : def; }
        var root = Path.GetFullPath(Arg("--root", ".")).TrimEnd('/') + "/";
        // ASP.NET creates the host in the site's own domain, which loads assemblies from the site's bin folder.
        Directory.CreateDirectory(root + "bin");
        File.Copy(typeof(SiteHost).Assembly.Location, root + "bin/SiteHost.exe", true);
        var prefix = "http://127.0.0.1:" + Arg("--port", "8080") + "/";
        Console.WriteLine("Listening on " + prefix + ", root " + root);
        // This runs until the process is killed. xsp4 stops when Return is pressed, unless it was
        // started with --nonstop.
        while (true)
        {
            // ASP.NET unloads the site's domain when its bin or settings change; the site then starts again.
            try { ((SiteHost)ApplicationHost.CreateApplicationHost(typeof(SiteHost), "/", root)).Listen(prefix); }
            catch (ThreadAbortException) { Thread.ResetAbort(); }
            catch (Exception ex) when (ex is AppDomainUnloadedException || ex is RemotingException) { }
        }
    }

    public override object InitializeLifetimeService() => null;

    /// <summary>Answers requests until the site's domain is unloaded.</summary>
    public void Listen(string prefix)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        AppDomain.CurrentDomain.DomainUnload += (s, e) => listener.Close();
        while (listener.IsListening)
        {
            HttpListenerContext c;
            try { c = listener.GetContext(); }
            catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException) { break; }
            ThreadPool.QueueUserWorkItem(_ => HttpRuntime.ProcessRequest(new Request(c)));
        }
    }

    /// <summary>One request: the path is split into the file (up to the first .aspx, .ashx, .asmx or .axd) and the path
    /// info after it; a folder stands for its Default.aspx.</summary>
    class Request : SimpleWorkerRequest
    {
        static readonly Regex Page = new Regex(@"^(.*?\.(aspx|ashx|asmx|axd))(/.*)?$", RegexOptions.IgnoreCase);
        readonly HttpListenerContext c;
        readonly string path, file, info;

        public Request(HttpListenerContext c) : base("", c.Request.Url.Query.TrimStart('?'), null)
        {
            this.c = c;
            path = Uri.UnescapeDataString(c.Request.Url.AbsolutePath);
            var m = Page.Match(path);
            file = m.Success ? m.Groups[1].Value : path;
            info = m.Success ? m.Groups[3].Value : "";
            if (file.EndsWith("/") && File.Exists(HttpRuntime.AppDomainAppPath + file.TrimStart('/') + "Default.aspx")) path = file += "Default.aspx";
        }

        public override string GetUriPath() => path;
        public override string GetFilePath() => file;
        public override string GetPathInfo() => info;
        public override string GetFilePathTranslated() => HttpRuntime.AppDomainAppPath + file.TrimStart('/');
        public override string GetHttpVerbName() => c.Request.HttpMethod;
        public override string GetRawUrl() => c.Request.RawUrl;
        public override string GetHttpVersion() => "HTTP/" + c.Request.ProtocolVersion;
        public override string GetRemoteAddress() => c.Request.RemoteEndPoint.Address.ToString();
        public override int GetRemotePort() => c.Request.RemoteEndPoint.Port;
        public override string GetLocalAddress() => c.Request.LocalEndPoint.Address.ToString();
        public override int GetLocalPort() => c.Request.LocalEndPoint.Port;
        public override string GetKnownRequestHeader(int index) => c.Request.Headers[GetKnownRequestHeaderName(index)];
        public override string GetUnknownRequestHeader(string name) => c.Request.Headers[name];
        public override string[][] GetUnknownRequestHeaders() =>
            c.Request.Headers.AllKeys.Where(k => GetKnownRequestHeaderIndex(k) < 0).Select(k => new[] { k, c.Request.Headers[k] }).ToArray();
        public override byte[] GetPreloadedEntityBody() => null;
        public override bool IsEntireEntityBodyIsPreloaded() => false;
        public override int ReadEntityBody(byte[] buffer, int size) => c.Request.InputStream.Read(buffer, 0, size);
        public override int ReadEntityBody(byte[] buffer, int offset, int size) => c.Request.InputStream.Read(buffer, offset, size);
        public override void SendStatus(int statusCode, string statusDescription) { c.Response.StatusCode = statusCode; c.Response.StatusDescription = statusDescription; }
        public override void SendKnownResponseHeader(int index, string value) => SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        public override void SendUnknownResponseHeader(string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "content-length": c.Response.ContentLength64 = long.Parse(value); break;
                case "content-type": c.Response.ContentType = value; break;
                case "transfer-encoding": case "connection": case "keep-alive": break;
                default: c.Response.Headers.Add(name, value); break;
            }
        }
        public override void SendResponseFromMemory(byte[] data, int length) => c.Response.OutputStream.Write(data, 0, length);
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var f = File.OpenRead(filename)) { f.Seek(offset, SeekOrigin.Begin); var b = new byte[length]; var n = f.Read(b, 0, b.Length); c.Response.OutputStream.Write(b, 0, n); }
        }
        public override void FlushResponse(bool finalFlush) => c.Response.OutputStream.Flush();
        public override void EndOfRequest() => c.Response.Close();
    }
}
