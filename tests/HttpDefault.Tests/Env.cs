/*
 * Builds the environment that both kinds of test share. Env writes a throwaway data folder of
 * pipe-separated text files, and it can sign in in process by putting an ObSession into a
 * fabricated HttpContext. Site starts the site as a separate mono process over such a folder and
 * talks to it with HttpClient: it waits for the login page to answer, and Dispose deletes the
 * folder. Send turns every response into a (status, body, Location) tuple, Call wraps page-method
 * JSON in and out, and SignIn and PostBack chain these calls the way a browser does. Tests in the
 * assembly run one at a time, since Env.Context sets the process-wide HttpContext.Current.
 */
using Newtonsoft.Json.Linq;
using Saci.Services;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;
using SaciReferences.SecurityService;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HttpDefault.Tests
{
    /// <summary>A data folder of the back end made by the tests: two companies (one indexed by an older version), users, settings.</summary>
    public static class Env
    {
        /// <summary>
        /// Company guids written into companies.txt by NewData: Co carries the current index
        /// version, while Old carries an earlier version and the lucene kind, which PageTests
        /// expect to need conversion.
        /// </summary>
        public const string Co = "11111111-2222-3333-4444-555555555555", Old = "66666666-7777-8888-9999-000000000000";
        /// <summary>
        /// Computed once, by walking up from the test binaries folder to the directory that holds
        /// the solution file.
        /// </summary>
        public static readonly string Repo = Up(AppDomain.CurrentDomain.BaseDirectory);

        /// <summary>
        /// Recurses to the parent until the solution file is found; TrimEnd('/') makes
        /// GetDirectoryName return the real parent of a path ending in a slash, such as
        /// BaseDirectory.
        /// </summary>
        static string Up(string dir) => File.Exists(Path.Combine(dir, "MiraRio.sln")) ? dir : Up(Path.GetDirectoryName(dir.TrimEnd('/')));

        public static string Catalogue => Path.Combine(Repo, "stubs/Saci/data");

        /// <summary>
        /// Sample documents are split by name, e.g. T-1.xml resolves to
        /// stubs/Saci/data/empresa2/T-1.xml and F-101.xml to the empresa1 folder.
        /// </summary>
        public static string Cfdi(string name) => Path.Combine(Catalogue, name.StartsWith("T-") ? "empresa2" : "empresa1", name);

        public static string NewData()
        {
            // A new folder under the temp path per call, named with a dashless guid, so no two
            // fixtures share data; callers delete it.
            var d = Path.Combine(Path.GetTempPath(), "saci-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(d);
            // One line per company: guid, folder, RFC, name, index kind, its label and the index
            // version. PageTests read the RFC and the kind back, and expect the second line's
            // version to be rewritten on conversion.
            File.WriteAllText(d + "/companies.txt", Co + "|co|CMR180512KT3|MIRA RIO|sql|SQL|12.1.0\n" + Old + "|old|TAR190101AB7|ARCO|lucene|Lucene|11.0.0\n");
            // Users as name|password|flag: the user with flag 1 passes Security.IsAdmin and the
            // one with 0 does not.
            File.WriteAllText(d + "/users.txt", "ana|a1|1\nbeto|b2|0\n");
            // Settings as component|section|key|two fields|value, with # lines ignored. Everything
            // after the fifth field is the value, so Compras|Gastos is one value. %SACI_DATA%
            // stands for the data folder, which Site passes in the environment; the mail test
            // finds its message in data/outbox.
            File.WriteAllText(d + "/configuration.txt", "# settings\nSecurity|AppSettings|AdminFeature|1||C4E75A8F-A559-43B7-B3DF-D01D7D928D6D\n"
                + "DigitalStorage|AppSettings|Procesos|0||Compras|Gastos\nDigitalStorage|ReceptionValidations|4.0|0|cuatro|1\nDigitalStorage|ReceptionValidations|3.3|0|tres|1\n"
                + "Fiscal|AppSettings|FullPathCSDUpload|0||%SACI_DATA%/CSD.txt\nDelivery|AppSettings|PickupDirectory|0||%SACI_DATA%/outbox\n");
            return d;
        }

        /// <summary>A request's context with a session holding the ObSession, as ASP.NET hands it to the page methods.</summary>
        public static void Context(ObSession ob)
        {
            // A bare request to the page-method URL, with the response written to a throwaway
            // StringWriter.
            var ctx = new HttpContext(new HttpRequest("", "http://127.0.0.1/App/AjaxServices.aspx", ""), new HttpResponse(new StringWriter()));
            // Attaches a new, writable, in-process session with a 20-minute timeout, so
            // HttpContext.Current.Session is non-null in page code.
            SessionStateUtility.AddHttpSessionStateToContext(ctx, new HttpSessionStateContainer("s", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // A null ob still gives a context with a session, only without a sign-in; tests use
            // this for the signed-out paths.
            ctx.Session["ObSession"] = ob;
            // Each call replaces the previous context for the whole process.
            HttpContext.Current = ctx;
        }

        /// <summary>Signs in as Login.aspx does and keeps the ObSession in the request's session.</summary>
        public static ObSession Login(string user, string password, SaciEntities.Sessions.Type type = SaciEntities.Sessions.Type.Administrator)
        {
            // Calls the security service client directly, not the page. PageTests show the service
            // returns null for a wrong password, so this helper is meant for valid credentials.
            var s = new SecurityServicesClient().Login(new Session { aplication = new Aplication { type = type }, user = new User { name = user, password = password } });
            // ControlTagSaci starts empty; SetCompany fills it later, e.g. with the RFC that
            // PageTests check.
            var ob = new ObSession { Guid = s.guid, User = user, ControlTagSaci = new ControlTagSaci() };
            // Code run after this sees this user, not the one from any earlier Login.
            Context(ob);
            return ob;
        }
    }

    /// <summary>The site served by stubs/SiteHost over a data folder of its own (Env.NewData, else the one given), and a
    /// browser's cookies.</summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// The SiteHost process; Dispose kills it.
        /// </summary>
        readonly Process host;
        public readonly string Data, Url;

        public Site() : this(Env.NewData()) { }

        /// <summary>
        /// Protected, so a derived fixture can pass a data folder it prepared itself.
        /// </summary>
        protected Site(string data)
        {
            Data = data;
            // Binding port 0 lets the OS pick a free loopback port; the listener is stopped right
            // away so the host can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            var start = new ProcessStartInfo("mono", "stubs/SiteHost/bin/Debug/net48/SiteHost.exe --port " + Url.Split(':')[2] + " --root src/HttpDefault/bin/site")
            { WorkingDirectory = Env.Repo, UseShellExecute = false, RedirectStandardOutput = true };
            start.EnvironmentVariables["SACI_DATA"] = Data;
            start.EnvironmentVariables["SACI_CATALOGUE"] = Env.Catalogue;
            host = Process.Start(start);
            // Polls the login page once a second with a fresh client, for up to 120 tries. A
            // refused connection comes back from Send as status 0, so the loop keeps waiting;
            // after two minutes the constructor returns even if the site never answered.
            for (var i = 0; i < 120 && Get(NewClient(), "/App/Login.aspx").Item1 != HttpStatusCode.OK; i++) System.Threading.Thread.Sleep(1000);
        }

        /// <summary>
        /// Waits for the host to exit before deleting the folder it was using.
        /// </summary>
        public void Dispose() { host.Kill(); host.WaitForExit(); Directory.Delete(Data, true); }

        /// <summary>
        /// Each client has its own cookie container and so is a separate browser session. Redirects
        /// are not followed, so tests can read the Location header.
        /// </summary>
        public HttpClient NewClient() => new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Url), Timeout = TimeSpan.FromMinutes(3) };

        public static Tuple<HttpStatusCode, string, string> Get(HttpClient c, string path) => Send(c, () => c.GetAsync(path));

        public static Tuple<HttpStatusCode, string, string> Post(HttpClient c, string path, HttpContent content) => Send(c, () => c.PostAsync(path, content));

        /// <summary>
        /// Blocks on the task. A failed request, such as a refused connection or a timeout,
        /// surfaces as AggregateException and becomes status 0, an empty body and a null location.
        /// </summary>
        static Tuple<HttpStatusCode, string, string> Send(HttpClient c, Func<System.Threading.Tasks.Task<HttpResponseMessage>> send)
        {
            try
            {
                var r = send().Result;
                return Tuple.Create(r.StatusCode, r.Content.ReadAsStringAsync().Result, r.Headers.Location?.ToString());
            }
            catch (AggregateException) { return Tuple.Create((HttpStatusCode)0, "", (string)null); }
        }

        /// <summary>Calls a page method as the pages' scripts do; its result (d), or an exception with its message.</summary>
        public static JToken Call(HttpClient c, string method, object args, string page = "/App/AjaxServices.aspx")
        {
            // Arguments are serialized by property name into the JSON body, e.g. new { companyGuid
            // = Co } becomes {"companyGuid":"…"} posted to page/method.
            var r = Post(c, page + "/" + method, new StringContent(JObject.FromObject(args).ToString(), Encoding.UTF8, "application/json"));
            // Both outcomes are JSON: success wraps the return value in d and failure carries
            // Message. An empty body, as from status 0, makes Parse throw.
            var j = JObject.Parse(r.Item2);
            if (r.Item1 != HttpStatusCode.OK) throw new Exception((string)j["Message"]);
            return j["d"];
        }

        /// <summary>Signs in through Login.aspx and opens the company.</summary>
        public HttpClient SignIn(string user = "ana", string password = "a1", string company = Env.Co)
        {
            var c = NewClient();
            // A successful sign-in answers with a redirect to Home.aspx; anything else fails the
            // assertion right here.
            Assert.Equal("/App/Home.aspx", Post(c, "/App/Login.aspx", Form(("txtUsername", user), ("txtPassword", password))).Item3);
            // GetCompanies must come first: PageTests show SetCompany throws when the list has not
            // been loaded in the session.
            Call(c, "GetCompanies", new { });
            Call(c, "SetCompany", new { companyGuid = company });
            return c;
        }

        public static FormUrlEncodedContent Form(params (string, string)[] fields) =>
            new FormUrlEncodedContent(fields.Select(f => new System.Collections.Generic.KeyValuePair<string, string>(f.Item1, f.Item2)));

        /// <summary>Posts a page back with its hidden fields, the button, fields and files (name, path).</summary>
        public static string PostBack(HttpClient c, string page, string button, (string, string)[] fields, params (string, string)[] files)
        {
            // Fetches the page first, so the postback carries the page's current hidden ASP.NET
            // fields.
            var html = Get(c, page).Item2;
            var form = new MultipartFormDataContent();
            // Matches only hidden inputs whose name starts with two underscores and whose
            // attributes come in exactly this order.
            foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                form.Add(new StringContent(m.Groups[2].Value), m.Groups[1].Value);
            // Finds the button by the end of its name, keeping any prefix the page adds in front.
            // The value is arbitrary, because the field's presence alone tells which button was
            // pressed.
            form.Add(new StringContent("x"), Regex.Match(html, "name=\"([^\"]*" + button + ")\"").Groups[1].Value);
            foreach (var f in fields) form.Add(new StringContent(f.Item2), f.Item1);
            // Each file part gets its file name, so the page receives it as an upload.
            foreach (var f in files) form.Add(new ByteArrayContent(File.ReadAllBytes(f.Item2)), f.Item1, Path.GetFileName(f.Item2));
            return Post(c, page, form).Item2;
        }
    }
}
