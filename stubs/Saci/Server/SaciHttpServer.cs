// Stand-in for the document storage back end's REST services (storageRestServices[V2]/addapi/...), the paths that
// MiraRio.Core's ADDClientFacade calls: an HttpListener on 127.0.0.1 answering from the Saci store.
// Start: Saci.Server.exe [port (8731)] [data folder (the nearest "data" folder above the exe)]
using MiraRio.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Saci.Store;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Saci.Server
{
    public class SaciHttpServer : IDisposable
    {
        static readonly JsonSerializerSettings NoDates = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        static readonly string[] Parameters = { "columnas", "queryset", "pag", "rpp", "tipodoc" };
        readonly HttpListener listener = new HttpListener();
        readonly SaciStore store;

        public int Port { get; }

        /// <summary>Starts answering on http://127.0.0.1:port/ in the background.
        /// catalogueFolder holds tags.txt and catalogos.txt when they are not in the data folder.</summary>
        public SaciHttpServer(string dataFolder, int port, string catalogueFolder = null)
        {
            store = new SaciStore(dataFolder, catalogueFolder);
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                    try { Answer(listener.GetContext()); } catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException) { }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        public static void Main(string[] args)
        {
            var data = args.Length > 1 ? args[1] : null;
            for (var dir = AppDomain.CurrentDomain.BaseDirectory; data == null && dir != null; dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\')))
                if (File.Exists(Path.Combine(dir, "data", "companies.txt"))) data = Path.Combine(dir, "data");
            using (var server = new SaciHttpServer(data ?? "data", args.Length > 0 ? int.Parse(args[0]) : 8731))
            {
                Console.WriteLine("Saci stand-in on http://127.0.0.1:" + server.Port + "/ with data " + Path.GetFullPath(data ?? "data"));
                Thread.Sleep(Timeout.Infinite);
            }
        }

        static string Dec(string s) => Uri.UnescapeDataString((s ?? "").Replace('+', ' '));

        /// <summary>Query parameters in the order the client writes them; the queryset JSON travels unescaped, so a '&'
        /// that starts no known parameter belongs to the value before it.</summary>
        static Dictionary<string, string> Query(string query)
        {
            var result = new Dictionary<string, string>();
            string last = null;
            foreach (var part in query.Split('&'))
            {
                var eq = part.IndexOf('=');
                var name = eq > 0 ? part.Substring(0, eq) : "";
                if (Parameters.Contains(name)) result[last = name] = part.Substring(eq + 1);
                else if (last != null) result[last] += "&" + part;
            }
            return result.ToDictionary(kv => kv.Key, kv => Dec(kv.Value));
        }

        static Condition ToCondition(JObject set)
        {
            var c = set["C"];
            return new Condition
            {
                Columns = c is JArray a ? a.Select(x => (string)x).ToArray() : new[] { (string)c },
                Values = (set["V"] as JArray ?? new JArray()).Select(x => Dec((string)x)).ToList(),
                O = (int?)set["O"] ?? 0,
                Not = (int?)set["I"] == 1,
                Separator = (string)set["S"]
            };
        }

        void Answer(HttpListenerContext context)
        {
            var raw = context.Request.RawUrl;
            int status = 200;
            string body;
            try
            {
                body = Route(raw, context.Request.Headers["Authorization"], ref status);
            }
            catch (Exception ex)
            {
                status = 500;
                body = "HTTP Error 500 - " + ex.Message;
            }
            Console.WriteLine(status + " " + raw);
            var bytes = new UTF8Encoding(false).GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = (status == 200 ? "application/json" : "text/plain") + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>The answer to one GET; an unknown company gives an empty body (no data), an empty tag list or the
        /// environment's error shape, as the client reads them.</summary>
        string Route(string raw, string token, ref int status)
        {
            var q = raw.IndexOf('?');
            var path = (q < 0 ? raw : raw.Substring(0, q)).Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            var args = Query(q < 0 ? "" : raw.Substring(q + 1));
            var v2 = path[0] == "storageRestServicesV2";
            var at = path.Length > 2 && path[2] == "etiquetas" ? 3 : 4;
            Guid.TryParse(path.Length > at ? path[at] : "", out var company);
            Guid.TryParse(path.Length > 5 ? path[5] : "", out var doc);
            var route = path.Length > 3 && path[1] == "addapi" && (path[0] == "storageRestServices" || v2) ? path[2] + "/" + (at == 3 ? "" : path[3]) : "";
            if (route != "" && v2 && string.IsNullOrEmpty(token))
            {
                status = 401;
                return "HTTP Error 401.0 - Unauthorized";
            }
            if (route == "documentos/datas" && path.Length == 5)
            {
                var result = store.Query(company, (args.TryGetValue("columnas", out var cols) ? cols : "").Split(','),
                    JsonConvert.DeserializeObject<JArray>(args.TryGetValue("queryset", out var qs) && qs != "" ? qs : "[]", NoDates).OfType<JObject>().Select(ToCondition),
                    args.TryGetValue("pag", out var pag) && int.TryParse(pag, out var p) ? p : 1, args.TryGetValue("rpp", out var rpp) && int.TryParse(rpp, out var r) ? r : 300);
                return result == null ? "" : JsonConvert.SerializeObject(result);
            }
            if (route == "servicios/ambiente" && path.Length == 5)
                return JsonConvert.SerializeObject(store.Environment(company) ?? new EnvironmentInformation
                {
                    Code = "404", Message = "El índice " + path[4] + " no existe", Cause = "IndexNotFound", ClientMessage = "La empresa no tiene un almacén digital", Type = "error", Category = "index"
                }, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            if (route == "etiquetas/" && path.Length == 5)
                return JsonConvert.SerializeObject(store.Find(company) == null ? new List<Tag>() : store.Tags(path[4]));
            if (route == "documentos/tipos" && path.Length == 5)
                return store.DocumentTypes(company) is List<DocumentType> types ? JsonConvert.SerializeObject(types) : "";
            if (route == "documentos/tipos" && path.Length == 6)
                return store.References(company, doc) is List<Reference> refs ? JsonConvert.SerializeObject(refs) : "";
            status = 404;
            return "HTTP Error 404.0 - Not Found";
        }
    }
}
