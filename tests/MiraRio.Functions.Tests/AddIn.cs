using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ExcelHost;
using Microsoft.Office.Interop.Excel;
using Saci.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiraRio.Functions.Tests
{
    /// <summary>
    /// The add-in (003) and its worksheet functions (004) started by the Excel host as a user starts them, over the
    /// document storage stand-in on a free loopback port with the sample data; the core finds it through a Mono
    /// registry folder and a client config of the test's own. Dates and numbers in the culture the code expects (es-MX).
    /// The dialogs' tests (which link this file) start the add-in alone, with open companies of their own.
    /// </summary>
    public sealed class AddIn : IDisposable
    {
        public static readonly CultureInfo Mexico = new CultureInfo("es-MX");
        public readonly string Data;
        public readonly Host Host = new Host(TextWriter.Null);
        readonly SaciHttpServer server;
        readonly string settings = Path.Combine(Path.GetTempPath(), "mirario-functions-" + Guid.NewGuid().ToString("N"));

        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public AddIn() : this(null, "MiraRio.Functions.dll") { }

        /// <summary>Companies, when given, replace AddOpenCompanies.txt beside the add-in; the assemblies load after it.</summary>
        internal AddIn(string companies, params string[] assemblies)
        {
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "stubs", "Saci", "data"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            Data = Path.Combine(root, "stubs", "Saci", "data");
            server = new SaciHttpServer(Data, FreePort());
            var key = Path.Combine(settings, "registry", "LocalMachine", "software", "computación en acción, sa cv", "lorlerel i almacen digital");
            Directory.CreateDirectory(key);
            // SaciServerEP tests the file by its name with backslashes and reads it by the path they give as a URI.
            var config = Path.Combine(settings, "ADD", "ConfiguradorADD", "ConfigurationClient.config");
            Directory.CreateDirectory(Path.GetDirectoryName(config));
            File.WriteAllText(Path.Combine(key, "values.xml"), $"<values><value name=\"DIRECTORIOBASE\" type=\"string\">{settings}/ADD</value></values>");
            File.WriteAllText(config, $"<configuration><SaciClient><SaciClientSection><add key=\"SaciEndPoint\" value=\"http://127.0.0.1:{server.Port}/\"/></SaciClientSection></SaciClient></configuration>");
            File.Copy(config, settings + "/ADD\\ConfiguradorADD\\ConfigurationClient.config");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(settings, "registry"));
            CultureInfo.DefaultThreadCurrentCulture = Mexico;
            var bin = AppDomain.CurrentDomain.BaseDirectory;
            if (companies != null) File.WriteAllText(Path.Combine(bin, "AddOpenCompanies.txt"), companies);
            foreach (var assembly in assemblies.Prepend("MiraRio.Addin.dll")) Host.Load(Path.Combine(bin, assembly));
        }

        /// <summary>Enters the formula in A1 as a user types it and gives the value the cell shows.</summary>
        public object Calc(string formula)
        {
            CultureInfo.CurrentCulture = Mexico;
            Host.Execute("A1 = " + formula);
            return ((Worksheet)Host.Application.ActiveSheet).Range["A1"].Value;
        }

        public void Dispose()
        {
            Host.Close();
            server.Dispose();
            Directory.Delete(settings, true);
        }
    }
}
