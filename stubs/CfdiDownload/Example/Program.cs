// Example of 008's Client against the stand-in server of stubs/CfdiDownload/Server, for both back ends.
// Run: mono CfdiDownload.Example.exe <port of the running stand-in>
using System;
using System.IO;
using System.Threading;
using XMLOnline.SATWS.CfdiDownload;
using XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities;
using XMLOnline.SATWS.CfdiDownload.Models;

namespace CfdiDownload.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string url = "http://127.0.0.1:" + args[0] + "/", data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            var request = new CfdiRequestConfig
            {
                StartDate = new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.FromHours(-6)),
                EndDate = new DateTimeOffset(2024, 1, 31, 0, 0, 0, TimeSpan.FromHours(-6)),
                TypeRequest = 1, DocumentType = DocumentTypeEnum.Emitidos, ComplementType = ComplementTypeEnum.Todos
            };
            var sat = new CfdiDownloadParameter
            {
                Url = url, UrlCriptoGateway = url, Token = "isv-demo-7f3a", Rfc = "AAA010101AAA", Password = "12345678a",
                PathCert = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(data, "efirma.cer"))),
                PathKey = Convert.ToBase64String(File.ReadAllBytes(Path.Combine(data, "efirma.key")))
            };
            var dataLake = new CfdiDownloadParameter
            {
                Rfc = "AAA010101AAA", UserCredentials = new UserCredentials { User = "demo", Password = "demo123" },
                UrlAuthentication = url, UrlUsers = url, UrlCompanies = url, UrlCfdiControl = url
            };

            Console.WriteLine("== SERVICIOS_SAT");
            Guid id = Run(new Client(sat, ClientType.SERVICIOS_SAT), request, Guid.Empty);
            Console.WriteLine("== DATA_LAKE (the request above)");
            Run(new Client(dataLake, ClientType.DATA_LAKE), request, id);

            Console.WriteLine("== Mistakes");
            Step("SERVICIOS_SAT GetStatus of an unknown request", () => new Client(sat, ClientType.SERVICIOS_SAT).GetStatus(Guid.NewGuid()));
            dataLake.UserCredentials.Password = "wrong";
            Step("DATA_LAKE Login with a bad password", () => { new Client(dataLake, ClientType.DATA_LAKE).Login(); return "OK"; });
        }

        private static Guid Run(Client client, CfdiRequestConfig request, Guid id)
        {
            Step("Login", () => { client.Login(); return "OK"; });
            Step("Count", () => client.Count(request).Count);
            Step("SendRequest", () => id = client.SendRequest(request));
            for (bool ready = false; !ready; Thread.Sleep(1000))
                Step("GetStatus", () =>
                {
                    var status = client.GetStatus(id)[0];
                    ready = status.StatusID == 10 || status.StatusId == CFDIRequestStatusEnum.Listo;
                    return status.StatusID != 0 ? status.Status + ", " + status.NumberDocuments + " documentos" : status.StatusId + ", " + status.Count + " documentos";
                });
            Step("GetInfoRequest", () => string.Join(Environment.NewLine + "  ", client.GetInfoRequest(id)));
            Step("Logout", () => { client.Logout(); return "OK"; });
            return id;
        }

        private static void Step(string name, Func<object> action)
        {
            try { Console.WriteLine("{0}: {1}", name, action()); }
            catch (Exception ex) { Console.WriteLine("{0}: {1}", name, ex.Message); }
        }
    }
}
