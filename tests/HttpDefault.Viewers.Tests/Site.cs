// The site (007) served by SiteHost (HttpDefault.Tests' Site) over a data folder made here (one company, five CFDI, a
// withholding CFDI, an electronic accounting file and another document),
// and a signed-in user's viewer page that posts the direct methods, direct events and store refreshes as the Ext.NET
// stand-in's script does.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace HttpDefault.Viewers.Tests
{
    /// <summary>
    /// Passes a folder built here to the shared Site, so the same host serves this data and the
    /// base Dispose deletes the folder.
    /// </summary>
    public sealed class Site : HttpDefault.Tests.Site
    {
        /// <summary>
        /// The one company, whose RFC appears as emitter or receiver in the sample documents.
        /// </summary>
        public const string Company = "0e1f2a3b-4c5d-4e6f-8a9b-0c1d2e3f4a5b", Rfc = "AAA010101AAA";
        /// <summary>
        /// Fixed UUIDs, so tests can find documents by guid: R1 is received, E1 and E2 are issued,
        /// N1 is payroll, P1 is a payment and W1 is a withholding.
        /// </summary>
        public const string R1 = "aaaaaaaa-0000-4000-8000-000000000001", E1 = "aaaaaaaa-0000-4000-8000-000000000002", E2 = "aaaaaaaa-0000-4000-8000-000000000003",
            N1 = "aaaaaaaa-0000-4000-8000-000000000004", P1 = "aaaaaaaa-0000-4000-8000-000000000005", W1 = "aaaaaaaa-0000-4000-8000-000000000006";

        /// <summary>
        /// A minimal CFDI 4.0 string with the timbre UUID in the complement. type defaults to I,
        /// and complement, such as a payroll or payment node, goes before the timbre.
        /// </summary>
        static string Cfdi(string uuid, string folio, string day, string emisor, string receptor, string total, string type = "I", string complement = "") =>
            "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" Version=\"4.0\" Serie=\"T\" Folio=\"" + folio
            + "\" Fecha=\"" + day + "T10:00:00\" SubTotal=\"" + total + "\" Moneda=\"MXN\" Total=\"" + total + "\" TipoDeComprobante=\"" + type + "\"><cfdi:Emisor Rfc=\"" + emisor
            + "\" Nombre=\"EMISOR " + emisor + "\"/><cfdi:Receptor Rfc=\"" + receptor + "\" Nombre=\"RECEPTOR " + receptor + "\"/><cfdi:Complemento>" + complement
            + "<tfd:TimbreFiscalDigital UUID=\"" + uuid + "\"/></cfdi:Complemento></cfdi:Comprobante>";

        /// <summary>
        /// The base constructor starts the host over this folder and waits for its login page.
        /// </summary>
        public Site() : base(NewData()) { }

        static string NewData()
        {
            var data = Path.Combine(Path.GetTempPath(), "viewers-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "empresa"));
            // Same layout as Env.NewData's companies.txt, with the current index version, as
            // PageTests' company with no update needed has.
            File.WriteAllText(Path.Combine(data, "companies.txt"), Company + "|empresa|" + Rfc + "|EMPRESA DE PRUEBA|lucene|Lucene.Net 3.0.3|12.1.0\n");
            File.WriteAllText(Path.Combine(data, "users.txt"), "ana|clave|0\n");
            File.WriteAllText(Path.Combine(data, "configuration.txt"), "DigitalStorage|AppSettings|Procesos|0||Compras|Gastos\n");
            // Each CFDI is saved as uuid.xml in empresa, the folder named in companies.txt.
            foreach (var (uuid, xml) in new[] {
                (R1, Cfdi(R1, "10", "2024-03-01", "PRO010101PR1", Rfc, "100.00")), (E1, Cfdi(E1, "20", "2024-03-02", Rfc, "CLI010101CL1", "200.00")),
                (E2, Cfdi(E2, "21", "2024-03-03", Rfc, "OTR010101OT1", "300.00")),
                (N1, Cfdi(N1, "30", "2024-03-04", Rfc, "EMP010101EM1", "400.00", "N", "<nomina12:Nomina xmlns:nomina12=\"http://www.sat.gob.mx/nomina12\"><nomina12:Receptor NumEmpleado=\"7\"/></nomina12:Nomina>")),
                (P1, Cfdi(P1, "40", "2024-03-05", Rfc, "CLI010101CL1", "0", "P", "<pago20:Pagos xmlns:pago20=\"http://www.sat.gob.mx/Pagos20\"><pago20:Pago FormaDePagoP=\"03\" Monto=\"200.00\"/></pago20:Pagos>")) })
                File.WriteAllText(Path.Combine(data, "empresa", uuid + ".xml"), xml);
            // A side JSON gives R1 a stored validation result.
            File.WriteAllText(Path.Combine(data, "empresa", R1 + ".json"), "{\"validationresult\":\"Documento válido\"}");
            // A withholding document under an arbitrary file name; its UUID sits in an unprefixed
            // TimbreFiscalDigital.
            File.WriteAllText(Path.Combine(data, "empresa", "ret.xml"), "<r:Retenciones xmlns:r=\"http://www.sat.gob.mx/esquemas/retencionpago/2\" Version=\"2.0\" FolioInt=\"5\" FechaExp=\"2024-03-06T10:00:00\" CveRetenc=\"16\">"
                + "<r:Emisor RfcE=\"BAN010101BA1\" NomDenRazSocE=\"BANCO\"/><r:Receptor><r:Nacional RfcR=\"" + Rfc + "\"/></r:Receptor><r:Totales MontoTotOperacion=\"125.50\"/>"
                + "<r:Complemento><TimbreFiscalDigital UUID=\"" + W1 + "\"/></r:Complemento></r:Retenciones>");
            // A document with no UUID.
            File.WriteAllText(Path.Combine(data, "empresa", "bce.xml"), "<Balanza Version=\"1.3\" RFC=\"" + Rfc + "\" Mes=\"02\" Anio=\"2024\" TipoEnvio=\"N\"/>");
            // A plain text document; the side JSON below gives its document type and timestamp.
            File.WriteAllText(Path.Combine(data, "empresa", "contrato.txt"), "Contrato de arrendamiento");
            File.WriteAllText(Path.Combine(data, "empresa", "contrato.json"), "{\"documenttype\":\"Contrato\",\"timestamp\":\"2024-03-07T09:00:00\"}");
            return data;
        }
    }

    /// <summary>A page of the site as a signed-in user's browser holds it: its form, posted back with each request.</summary>
    public class Viewer
    {
        /// <summary>
        /// One signed-in client per Viewer; its cookies carry the session.
        /// </summary>
        readonly HttpClient http;
        /// <summary>
        /// page is the path last opened and posted to; rm is the value read from the page's Ext.rm
        /// script and sent as __EVENTTARGET.
        /// </summary>
        string page, rm;
        /// <summary>
        /// The fields posted with each request: Open rebuilds this list and Set edits it.
        /// </summary>
        List<KeyValuePair<string, string>> form;

        /// <summary>
        /// SignIn asserts the redirect, so a failed sign-in fails the constructor.
        /// </summary>
        public Viewer(Site site) { http = site.SignIn("ana", "clave", Site.Company); }

        static KeyValuePair<string, string> Pair(string name, string value) => new KeyValuePair<string, string>(name, value);

        /// <summary>
        /// Returns the body whatever the status.
        /// </summary>
        string Post(string path, IEnumerable<KeyValuePair<string, string>> fields) => http.PostAsync(path, new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;

        /// <summary>Opens a page; its inputs and selects (not the check boxes) are the form that each request posts.</summary>
        public string Open(string path)
        {
            // Open must come before Set or Send, because both use the page, rm and form set here.
            Html = http.GetStringAsync(path).Result;
            page = path;
            // Empty when the page has no Ext.rm line.
            rm = Regex.Match(Html, "Ext.rm = '([^']*)'").Groups[1].Value;
            // Reads one attribute of a tag, HTML-decoded, or null when the tag lacks it.
            string Attr(string tag, string name) => Regex.Match(tag, name + "=\"([^\"]*)\"") is Match m && m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
            // Inputs without a name are skipped, and so are check boxes, whose checked rows are
            // added through Set. An input without a value posts an empty string, and select fields
            // follow the inputs.
            form = Regex.Matches(Html, "<input [^>]*>").Cast<Match>().Select(m => m.Value).Where(t => Attr(t, "name") != null && Attr(t, "type") != "checkbox")
                .Select(t => Pair(Attr(t, "name"), Attr(t, "value") ?? ""))
                .Concat(Regex.Matches(Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Cast<Match>()
                    .Select(m => Pair(m.Groups[1].Value, Attr(Regex.Match(m.Groups[2].Value, "<option [^>]*selected[^>]*>|<option [^>]*>").Value, "value") ?? ""))).ToList();
            return Html;
        }

        public string Html { get; private set; }

        /// <summary>Sets a field of the form ("name=value"; several values of one name are the checked rows of a grid).</summary>
        public Viewer Set(params string[] fields)
        {
            // Splits at the first =, so the value may itself contain =; e.g. "a=b=c" sets a to
            // b=c.
            var pairs = fields.Select(f => Pair(f.Substring(0, f.IndexOf('=')), f.Substring(f.IndexOf('=') + 1))).ToList();
            // Drops every existing pair with a name being set, then adds the new pairs: an empty
            // value only removes the field, and a repeated name gives several pairs.
            form = form.Where(p => pairs.All(x => x.Key != p.Key)).Concat(pairs.Where(p => p.Value != "")).ToList();
            return this;
        }

        /// <summary>
        /// Posts the whole form back to the open page, with rm as the event target and the argument
        /// as JSON, and parses the reply as JSON.
        /// </summary>
        public JObject Send(object argument) => JObject.Parse(Post(page, form.Concat(new[] { Pair("__EVENTTARGET", rm), Pair("__EVENTARGUMENT", JsonConvert.SerializeObject(argument)) })));

        /// <summary>
        /// A direct method call, with its arguments in order.
        /// </summary>
        public JObject Direct(string name, params object[] args) => Send(new { type = "method", name, args });

        /// <summary>
        /// A direct event on a button; extra defaults to an empty object.
        /// </summary>
        public JObject Event(string button, object extra = null) => Send(new { type = "event", target = button, extra = extra ?? new { } });

        /// <summary>
        /// A store refresh with paging and sorting. By default, params carries the column filters
        /// as a JSON string ("[]" for none); a parameters object replaces it.
        /// </summary>
        public JObject Refresh(string store, string filters = "[]", int start = 0, int limit = 50, string sort = "", string dir = "", object parameters = null) =>
            Send(new { type = "refresh", target = store, start, limit, sort, dir, @params = parameters ?? new { columnFilter = filters } });

        /// <summary>The records of a grid rendered in an answer.</summary>
        public static List<JObject> Rows(JObject answer, string grid) => Regex.Matches((string)answer["html"][grid] ?? "", "data-rec=\"([^\"]*)\"").Cast<Match>()
            .Select(m => JObject.Parse(WebUtility.HtmlDecode(m.Groups[1].Value))).ToList();

        /// <summary>
        /// The guid of each row, in render order.
        /// </summary>
        public static string[] Guids(JObject answer, string grid) => Rows(answer, grid).Select(r => (string)r["guid"]).ToArray();

        /// <summary>The content of a file that an answer's result names.</summary>
        public string Download(JObject answer) => http.GetStringAsync((string)answer["result"]).Result;
    }
}
