using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using CfdiDownload.Server;
using XMLOnline.SATWS.CfdiDownload;
using XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities;
using XMLOnline.SATWS.CfdiDownload.Models;
using XMLOnline.SATWS.CfdiDownload.Utilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CfdiDownload.Tests
{
    /// <summary>The stand-in server on a free loopback port, requests ready after 3 s; key.pem and ExceptionManager's log go to a temporary working directory.</summary>
    public class StandInFixture : IDisposable
    {
        /// <summary>
        /// The 3 here is what both status tests wait past with Thread.Sleep(3100); a value above
        /// 3.1 s would leave their requests still pending.
        /// </summary>
        public readonly StandIn Server = new StandIn(3);
        public readonly string Url;

        public StandInFixture()
        {
            int port = FreePort();
            Server.Start(port);
            Url = "http://127.0.0.1:" + port + "/";
            // The Guid makes a new empty working directory for each fixture, so key.pem and the
            // log from one run never meet those from another.
            Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "cfdidownload-tests-" + Guid.NewGuid())).FullName);
            // This path has no leading slash, so Unix treats it as relative; making it after the
            // directory change puts it inside the temporary working directory.
            Directory.CreateDirectory("C:/DescargasXMLenlinea/Bitacoras servicios"); // the log's folder as MONO_IOMAP maps it
        }

        /// <summary>
        /// Binding to port 0 makes the system choose an unused loopback port; stopping the probe
        /// releases that port for the caller.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Under IClassFixture this runs once, after the last test of CfdiDownloadTests.
        /// </summary>
        public void Dispose() { Server.Stop(); }
    }

    public class CfdiDownloadTests : IClassFixture<StandInFixture>
    {
        /// <summary>
        /// The expected text for an unknown request id, for a WebException with an unmapped status,
        /// and for a message that carries no leading code.
        /// </summary>
        private const string NoConnection = "404 - No se pudo establecer la comunicación, verifique que tenga conexión con Internet.";
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private static readonly CfdiRequestConfig Request = new CfdiRequestConfig
        {
            StartDate = new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.FromHours(-6)),
            EndDate = new DateTimeOffset(2024, 1, 31, 0, 0, 0, TimeSpan.FromHours(-6)),
            TypeRequest = 1, DocumentType = DocumentTypeEnum.Emitidos, ComplementType = ComplementTypeEnum.Todos
        };
        private readonly string _url;

        public CfdiDownloadTests(StandInFixture fixture) { _url = fixture.Url; }

        private CfdiDownloadParameter Sat()
        {
            return new CfdiDownloadParameter
            {
                Url = _url, UrlCriptoGateway = _url, Token = "isv-demo-7f3a", Rfc = "AAA010101AAA", Password = "12345678a",
                PathCert = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(Data, "efirma.cer"))),
                PathKey = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(Data, "efirma.key")))
            };
        }

        private Client DataLake(string password)
        {
            return new Client(new CfdiDownloadParameter
            {
                Rfc = "AAA010101AAA", UserCredentials = new UserCredentials { User = "demo", Password = password },
                UrlAuthentication = _url, UrlUsers = _url, UrlCompanies = _url, UrlCfdiControl = _url
            }, ClientType.DATA_LAKE);
        }

        [Fact]
        public void DataLake_signs_in_and_out_and_refuses_a_bad_password()
        {
            var client = DataLake("demo123");
            client.Login();
            client.Logout();
            // xUnit's Assert.Throws<Exception> requires the exact type Exception, so a subclass
            // thrown on a refused login would fail this check.
            Assert.Equal("Unauthorized - Credenciales incorrectas", Assert.Throws<Exception>(() => DataLake("wrong").Login()).Message);
        }

        [Fact]
        public void DataLake_count_and_requests_end_at_the_licence_check_with_its_reason()
        {
            var client = DataLake("demo123");
            // All three calls must fail with the same message: the status text "OK" joined to the
            // licence reason.
            foreach (Action job in new Action[] { () => client.Count(Request), () => client.SendRequest(Request), () => client.SendRequestAllInOne(Request) })
                Assert.Equal("OK - El usuario no tiene licencia para el servicio", Assert.Throws<Exception>(job).Message);
        }

        [Fact]
        public void ServiciosSat_request_goes_from_pending_to_ready_and_its_files_are_served()
        {
            var p = Sat();
            var client = new Client(p, ClientType.SERVICIOS_SAT);
            Guid id = client.SendRequest(Request);
            var pending = client.GetStatusOfCollection(new List<Guid> { id }).Single();
            Assert.Equal((1, 2), (pending.StatusID, pending.NumberDocuments)); // the invoice and the payroll issued in January
            // 3100 ms is just past the fixture's 3 s, so the same id must now read "Listo".
            Thread.Sleep(3100);
            Assert.Equal("Listo", client.GetStatus(id).Single().Status);

            var urls = client.GetInfoRequest(id);
            Assert.Equal(3, urls.Count);
            var web = new WebClient { Encoding = Encoding.UTF8 };
            Assert.Contains("Emisor Rfc=\"AAA010101AAA\"", web.DownloadString(urls[0]));
            // Empty entries are removed when the text is split on CRLF, so a trailing line break
            // does not count; three lines must remain.
            Assert.Equal(3, web.DownloadString(urls[2]).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length);
            // Assert.Equal compares the two lists in order, so the concurrent call must return the
            // same URLs in the same sequence.
            Assert.Equal(urls, client.GetConcurrentInfoRequest(id, p.Rfc, p.Token, p.PathCert, p.PathKey, p.Password));
            // A fresh Guid was never recorded, so its status lookup ends in the no-connection
            // message.
            Assert.Equal(NoConnection, Assert.Throws<Exception>(() => client.GetStatus(Guid.NewGuid())).Message);
        }

        [Fact]
        public void DataLake_follows_the_status_of_a_recorded_request()
        {
            Guid id = new Client(Sat(), ClientType.SERVICIOS_SAT).SendRequest(Request);
            var client = DataLake("demo123");
            Assert.Equal(CFDIRequestStatusEnum.Pendiente, client.GetStatus(id).Single().StatusId);
            Thread.Sleep(3100);
            var ready = client.GetStatusOfCollection(new List<Guid> { id }).Single();
            // The tuple checks the status, the text count "2" and the number of URLs together, so
            // a failure shows all three values.
            Assert.Equal((CFDIRequestStatusEnum.Listo, "2", 2), (ready.StatusId, ready.Count, ready.CfdisURLs.Count));
            Assert.Equal(NoConnection, Assert.Throws<Exception>(() => client.GetStatus(Guid.NewGuid())).Message);
        }

        [Theory]
        [InlineData("The remote server returned an error: (401) Unauthorized.", "401 - El Token ha caducado o no es válido. Intente de nuevo.")]
        [InlineData("402 (Payment Required): {}", "402 - El servicio no esta disponible para esta licencia.")]
        [InlineData("400 (Bad Request): {\"Detail\":\"Fecha invalida\"}", "Fecha invalida")]
        [InlineData("500 (Internal Server Error): {}", "500 - El servicio no esta disponible inténtelo mas tarde.")]
        [InlineData("Status: BadRequest\r\nMessage: Bad Request", NoConnection)]
        public void ExceptionManager_maps_the_codes_in_a_message(string inner, string expected)
        {
            // The code is taken from the inner message. For example, "400 (Bad Request)" with a
            // Detail field gives that detail verbatim, while "Status: BadRequest" has no leading
            // number and falls to NoConnection.
            Assert.Equal(expected, ExceptionManager.ManageException(new AggregateException(new Exception(inner)), ""));
        }

        [Fact]
        public void ExceptionManager_maps_web_exceptions()
        {
            // ConnectFailure maps to the 600 text; UnknownError, like other unmapped statuses,
            // maps to NoConnection.
            Assert.Equal("600 - El servicio no esta disponible inténtelo mas tarde.", ExceptionManager.ManageException(new WebException("x", WebExceptionStatus.ConnectFailure)));
            Assert.Equal(NoConnection, ExceptionManager.ManageException(new WebException("x", WebExceptionStatus.UnknownError)));
        }

        [Theory]
        [InlineData("{\"Message\":\"Sin base de datos\",\"ServiceException\":\"SqlException\"}", "Sin base de datos")]
        [InlineData("", "Internal Server Error")]
        [InlineData("<html>Error</html>", "Internal Server Error")]
        public async Task RestCaller_puts_the_message_of_a_500_in_the_status_description(string content, string expected)
        {
            string url = "http://127.0.0.1:" + StandInFixture.FreePort() + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // Answers exactly one request and then closes the response. Awaiting this task after
            // ExecuteAsync surfaces any failure on the serving side.
            var serve = Task.Run(() =>
            {
                var context = listener.GetContext();
                context.Response.StatusCode = 500;
                var body = Encoding.UTF8.GetBytes(content);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            });
            // The route and method only have to reach the listener, since a prefix accepts every
            // path beneath it.
            var response = await new RestCaller().ExecuteAsync(new RestConfiguration { Endpoint = url, ApiRoute = "api/cfdiCount", Method = RestSharp.Method.POST, Body = new { } });
            await serve;
            listener.Close();
            // A JSON body with a Message field gives that text; an empty or HTML body leaves
            // "Internal Server Error", the standard reason phrase for 500.
            Assert.Equal((HttpStatusCode.InternalServerError, expected), (response.StatusCode, response.StatusDescription));
        }
    }
}
