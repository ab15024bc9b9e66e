/*
 * Drives the running site over HTTP as a browser would. One Site fixture, and so one host process
 * and data folder, is shared by every test in the class, and each test signs in with its own
 * client and cookies. Page methods return JSON strings wrapped in d, and many wrap the payload
 * again in a Result property that Result unpacks. Uploads go through a queue: the page or handler
 * answers with a queue guid, Wait polls its progress, and the tests then read the outcome per
 * document. Sign-in and sign-out, certificate and SAT list uploads, and admin settings saved to
 * configuration.txt are covered too.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace HttpDefault.Tests
{
    /// <summary>The jobs as a browser does them, against the site served by stubs/SiteHost.</summary>
    public class SiteTests : IClassFixture<Site>
    {
        /// <summary>
        /// Shared through IClassFixture, so files one test writes stay there for the next.
        /// </summary>
        readonly Site site;

        public SiteTests(Site site) => this.site = site;

        /// <summary>
        /// d holds a JSON string; this parses it and returns its Result property.
        /// </summary>
        static JToken Result(JToken d) => JObject.Parse((string)d)["Result"];

        /// <summary>Waits for the upload queue to end, as the page's progress bar does.</summary>
        static void Wait(HttpClient c, string queue)
        {
            // Polls at most 100 times, 200 ms apart (about 20 seconds), until Percentage reaches
            // 100. It returns quietly if that never happens, leaving the following assertions to
            // fail.
            for (var i = 0; i < 100 && (int)Result(Site.Call(c, "FileUploadProgress", new { guidQueue = queue }))["Percentage"] < 100; i++) Thread.Sleep(200);
        }

        [Fact]
        public void Sign_in_with_a_wrong_password_then_in_and_out()
        {
            var c = site.NewClient();
            // A wrong password re-renders the login page with an HTML-encoded error instead of
            // redirecting.
            Assert.Contains("Inicio de sesi&#243;n inv&#225;lida", Site.Post(c, "/App/Login.aspx", Site.Form(("txtUserName", "ana"), ("txtPassword", "x"))).Item2);
            Assert.Equal("/App/Home.aspx", Site.Post(c, "/App/Login.aspx", Site.Form(("txtUserName", "ana"), ("txtPassword", "a1"))).Item3);
            Assert.Equal(HttpStatusCode.OK, Site.Get(c, "/App/Home.aspx").Item1);
            // Logging out redirects to the login page and ends the session, so Home afterwards
            // redirects to Logout with an error message.
            Assert.Equal("/App/Login.aspx", Site.Get(c, "/App/Logout.aspx").Item3);
            Assert.StartsWith("/App/Logout.aspx?error_message=", Site.Get(c, "/App/Home.aspx").Item3);
        }

        [Fact]
        public void Upload_received_files_with_metadata_shows_progress_result_and_validation()
        {
            var c = site.SignIn();
            // One file from each sample folder; the T-1 file's receiver RFC is not the company's,
            // so only one of the two is stored.
            var page = Site.PostBack(c, "/App/AddUpload.aspx", "btnCargarIE", new[] { ("Referencia", "REF-1"), ("Observaciones", "papel"), ("Responsable", "Laura"), ("Proceso", "Gastos") },
                ("archivos", Env.Cfdi("A-778.xml")), ("archivos_1", Env.Cfdi("T-1.xml")));
            // The queue guid is the Result inside the JSON argument of the page's
            // fnPreCallProgress call.
            var queue = (string)JObject.Parse(Regex.Match(page, "fnPreCallProgress\\('(.*?)'\\)").Groups[1].Value)["Result"];
            Wait(c, queue);
            Assert.Equal("Carga terminada: 1 de 2 documentos almacenados.", (string)Result(Site.Call(c, "FileUploadOut", new { guidQue = queue })));
            var results = Result(Site.Call(c, "GetResponseMessageQueue", new { guidQueue = queue }));
            // Results come in upload order: the stored document with its UUID first, then the
            // rejected one.
            Assert.Equal("8d2a6f10-4b7c-4e1d-a3b5-c7d9e1f20378", (string)results[0]["UUID"]);
            Assert.Contains("RFC receptor DSO170822HM5 no es el de la empresa", (string)results[1]["Result"]);
            // The session's last queue is the one just run.
            Assert.Equal(results.ToString(), Result(Site.Call(c, "GetLastResponseMessageQueue", new { })).ToString());
            Assert.True((bool)Result(Site.Call(c, "ThereIsLog", new { })));

            // An unknown document guid gives ObError in place of Result.
            var validation = Result(Site.Call(c, "GetValidationResult", new { guidDocument = (string)results[0]["UUID"] }, "/Add/ResultValidation.aspx"));
            Assert.StartsWith("Documento válido", (string)validation["Result"]);
            Assert.Equal("No se encontró Acuse de Validación para este Documento.",
                (string)JObject.Parse((string)Site.Call(c, "GetValidationResult", new { guidDocument = Guid.NewGuid().ToString() }, "/Add/ResultValidation.aspx"))["ObError"]);
            // Upload metadata sits beside the document in the company folder co, as a JSON file
            // named by UUID with lower-case keys.
            var side = File.ReadAllText(Path.Combine(site.Data, "co", "8d2a6f10-4b7c-4e1d-a3b5-c7d9e1f20378.json"));
            Assert.Contains("\"referenceapp\":\"REF-1\"", side);
            Assert.Contains("\"processapp\":\"Gastos\"", side);
            // A responsible person entered once is offered in the page's list afterwards.
            Assert.Contains("<option value=\"Laura\">Laura</option>", Site.Get(c, "/App/AddUpload.aspx").Item2);
        }

        [Fact]
        public void Upload_issued_files_through_the_handler()
        {
            var c = site.SignIn();
            // The handler takes a plain multipart post, with no postback fields, and answers
            // directly with JSON holding the queue guid.
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(File.ReadAllBytes(Env.Cfdi("F-102.xml"))), "f1", "F-102.xml");
            form.Add(new ByteArrayContent(File.ReadAllBytes(Env.Cfdi("A-778.xml"))), "f2", "A-778.xml");
            var queue = (string)JObject.Parse(Site.Post(c, "/App/FileHandler2.ashx", form).Item2)["Result"];
            Wait(c, queue);
            var results = Result(Site.Call(c, "GetResponseMessageQueue", new { guidQueue = queue }));
            Assert.Equal("5b1e4c7a-2d3f-4a8b-9c0d-1e2f3a4b5c62", (string)results[0]["UUID"]);
            // The second file is rejected over its emitter RFC, since this handler takes the
            // company's issued files.
            Assert.Contains("RFC emisor DSO170822HM5", (string)results[1]["Result"]);
            // FileHandler.ashx, given only a .pdf part, answers with an ObError.
            var none = new MultipartFormDataContent { { new StringContent("x"), "f1", "a.pdf" } };
            Assert.Equal("No Existen Documentos Válidos para Procesar.", (string)JObject.Parse(Site.Post(c, "/App/FileHandler.ashx", none).Item2)["ObError"]);
        }

        [Fact]
        public void Certificates_and_SAT_lists_upload_list_and_delete()
        {
            var c = site.SignIn();
            // The certificate is written from the Base64 constant at the end of the class; the
            // list file has a header and two rows.
            var cer = Path.Combine(site.Data, "c.CER");
            File.WriteAllBytes(cer, Convert.FromBase64String(Cer));
            File.WriteAllText(Path.Combine(site.Data, "l.txt"), "no_serie|fec_inicial_cert|fec_final_cert|RFC|edo_certificado\n1|2|3|4|A\n2|2|3|4|A\n");
            // An empty field array: only the hidden fields, the button and the two files are
            // posted.
            var page = Site.PostBack(c, "/App/CerList.aspx", "Button1", new (string, string)[0], ("f1", cer), ("f2", Path.Combine(site.Data, "l.txt")));
            Assert.Contains("El listado de certificados del SAT(CSD) se guard", page);
            // The two rows of the list file are reported as 2 registros.
            Assert.Contains("2 registros", (string)Site.Call(c, "CerListInfoList", new { }));
            var list = (string)Site.Call(c, "LoadCertificatesList", new { init = 0, end = 10 });
            // The list starts with the certificate count on its own line: 1 here and 0 after the
            // deletion below.
            Assert.StartsWith("1\n", list);
            Assert.Contains("30001000000500003416 (Pruebas)", list);
            Assert.Contains("CMR180512KT3", list);
            Site.Call(c, "DeletePublicCerList", new { serialNumber = new[] { "30001000000500003416" } });
            Assert.StartsWith("0\n", (string)Site.Call(c, "LoadCertificatesList", new { init = 0, end = 10 }));
            // The missing connection to the SAT comes back as an error message, which Call turns
            // into an exception.
            Assert.Contains("No hay conexión con el SAT", Assert.Throws<Exception>(() => Site.Call(c, "DownloadList", new { indexName = "CSD" })).Message);
        }

        [Fact]
        public void Admin_loads_and_saves_component_settings_others_cannot()
        {
            // The non-admin user is redirected to Home with a permissions error instead of seeing
            // Admin.aspx.
            Assert.StartsWith("/App/Home.aspx?error_message=No tiene permisos", Site.Get(site.SignIn("beto", "b2"), "/App/Admin.aspx").Item3);
            var c = site.SignIn();
            // LoadComponents returns script calls, one per component with its display label.
            Assert.Contains("admin.fnLoadConfig('Security','Seguridad');", (string)Site.Call(c, "LoadComponents", new { }));
            var items = JArray.Parse((string)Site.Call(c, "LoadConfig", new { configName = "DigitalStorage" }));
            Assert.Equal("Procesos", (string)items[0]["Label"]);
            // Multi-valued settings are pipe-separated inside Value.
            items[0]["Value"] = "Compras|Viáticos";
            Assert.Equal("Almacén Digital", (string)Result(Site.Call(c, "SaveConfig", new { configName = "DigitalStorage", jsonSave = items.ToString() }))["Title"]);
            var sections = JArray.Parse((string)Site.Call(c, "LoadConfigSec", new { configName = "DigitalStorage", section = "ReceptionValidations" }));
            // Sections come back with 3.3 before 4.0, although the file lists 4.0 first.
            Assert.Equal(new[] { "3.3", "4.0" }, sections.Select(x => (string)x["Label"]));
            sections[0]["Value"] = "0";
            var save = new { configName = "DigitalStorage", jsonSave = sections.ToString(), section = "ReceptionValidations" };
            // A fresh client that has not signed in is refused.
            Assert.Throws<Exception>(() => Site.Call(site.NewClient(), "SaveConfigSec", save));
            Site.Call(c, "SaveConfigSec", save);
            var security = JArray.Parse((string)Site.Call(c, "LoadConfig", new { configName = "Security" }));
            // The file still holds the previous guid afterwards, as the last assertion checks.
            security[0]["Value"] = Guid.Empty.ToString();
            Assert.Throws<Exception>(() => Site.Call(site.NewClient(), "SaveConfig", new { configName = "Security", jsonSave = security.ToString() }));
            Site.Call(c, "SaveConfig", new { configName = "Security", jsonSave = security.ToString() });
            var file = File.ReadAllText(Path.Combine(site.Data, "configuration.txt"));
            Assert.Contains("DigitalStorage|AppSettings|Procesos|0||Compras|Viáticos", file);
            // The last field of the 3.3 line changed from 1 to 0.
            Assert.Contains("DigitalStorage|ReceptionValidations|3.3|0|tres|0", file);
            Assert.Contains("|C4E75A8F-A559-43B7-B3DF-D01D7D928D6D", file);
        }

        /// <summary>
        /// Base64 certificate written to c.CER by the certificate test.
        /// </summary>
        const string Cer = "MIIB0zCCAXmgAwIBAgIUMzAwMDEwMDAwMDA1MDAwMDM0MTYwCgYIKoZIzj0EAwIwPzERMA8GA1UEAwwITUlSQSBSSU8xFTATBgNVBC0MDENNUjE4MDUxMktUMzETMBEGA1UECgwKZGUgcHJ1ZWJhczAe"
            + "Fw0yNjEyMTMxMTQ5NDNaFw0zNjEyMTAxMTQ5NDNaMD8xETAPBgNVBAMMCE1JUkEgUklPMRUwEwYDVQQtDAxDTVIxODA1MTJLVDMxEzARBgNVBAoMCmRlIHBydWViYXMwWTATBgcqhkjOPQIBBggqhkjOPQMBBwNC"
            + "AATWSlRHfGhdFS7r+XH5krgal0WEmxsUAFZjXqbeJM82XPMt3wUhwNRjmLZ2bXRk1TOaM+opSYP9AP6acmeLxnT7o1MwUTAdBgNVHQ4EFgQUhdzUuC3YfW7nz/rGqx/tmfMrF3YwHwYDVR0jBBgwFoAUhdzUuC3Y"
            + "fW7nz/rGqx/tmfMrF3YwDwYDVR0TAQH/BAUwAwEB/zAKBggqhkjOPQQDAgNIADBFAiA7WtfRcFHZm2+NLb0w6gfgAQYPRkobQKZhxQcNPjuP4gIhAJYcvhhBamFjJesxNZneorX36PQubO3tLzNYHIcUUh63";
    }
}
