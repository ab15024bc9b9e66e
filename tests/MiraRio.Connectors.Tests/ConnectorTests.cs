/*
 * Drives the system connectors as the dialogs do. FactorySystemConnector hands out a connector per
 * SystemName, and Initialize takes a CompanyInitiator by ref and writes the company's identity
 * back into it. A started connector's SearchBuilder is then given table, columns, filters and a
 * pagination column before ExecuteQuery streams the rows into a printer. The static constructor
 * first moves the working directory to the solution root, so relative paths resolve from there,
 * and each test closes its connector before the next opens.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiraRio.Core.Framework.AccountingIntegration;
using MiraRio.Core.Framework.Commercial;
using MiraRio.Core.Framework.Factory;
using MiraRio.Core.Framework.Interfaces;
using MiraRio.Core.Framework.Payroll;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using Xunit;

namespace MiraRio.Connectors.Tests
{
    /// <summary>
    /// The connectors as the dialogs open them, over the SDK stand-ins and their sample databases
    /// (commercial company adMiraRio, payroll company nmMiraRio); the storage settings are the shipped ones.
    /// </summary>
    public class ConnectorTests
    {
        /// <summary>
        /// The company guid that both sample companies report back.
        /// </summary>
        private const string Guid = "3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c";

        static ConnectorTests()
        {
            // Walks up from the test binaries to the directory holding MiraRio.sln. TrimEnd is
            // needed because BaseDirectory ends in '/', and GetDirectoryName of "a/b/" only drops
            // the empty last segment. The walk needs the solution file in some ancestor directory.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "MiraRio.sln"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
            Environment.CurrentDirectory = root;
            // Mono reads its emulated registry from the folder named by MONO_REGISTRY_PATH, so the
            // connectors find their registry keys under the repository.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(root, "stubs/Saci/settings/registry"));
        }

        private static ComConnector Commercial(string path, out CompanyInitiator company, out bool started)
        {
            // Initialize gets the company by ref, so callers read the out copy, which holds
            // whatever Initialize left in it.
            var connector = (ComConnector)new FactorySystemConnector().GetSystemConnector(SystemName.SistemaComercial);
            company = new CompanyInitiator { Path = path };
            started = connector.Initialize(ref company);
            return connector;
        }

        [Fact]
        public void Factory_hands_out_each_systems_connector_and_refuses_a_system_without_one()
        {
            var factory = new FactorySystemConnector();
            Assert.IsType<ComConnector>(factory.GetSystemConnector(SystemName.COMERCIAL));
            Assert.IsType<PayrollConnector>(factory.GetSystemConnector(SystemName.SistemaNominas));
            Assert.IsType<AccountingConnector>(factory.GetSystemConnector(SystemName.SDKCOMPACD));
            // Assert.Same evaluates its arguments in order. GetCurrentConnector is therefore read
            // after the accounting-integration connector is handed out, and must be that same
            // instance.
            Assert.Same(factory.GetSystemConnector(SystemName.AccountingIntegration), factory.GetCurrentConnector());
            // Throws<Exception> matches the exact type, so the refusal is a plain Exception, not a
            // subclass.
            Assert.Throws<Exception>(() => factory.GetSystemConnector(SystemName.BANCOS));
        }

        [Fact]
        public void Commercial_start_writes_guid_alias_and_rfc_back_each_list_replaces_the_last_and_a_missing_company_fails()
        {
            var connector = Commercial(@"C:\Compac\Empresas\adMiraRio", out var company, out bool started);
            Assert.True(started);
            Assert.Equal(new[] { Guid, "MIRARIO", "CMR180512KT3" }, new[] { company.Guid, company.Alias, company.RFC });
            Assert.True(connector.GetColumns());
            // GetColumns returns true and leaves its rows in ListResult, each row joined here with
            // a space.
            Assert.Equal(new[] { "7 Devolución", "4 Factura", "9 Pago del Cliente" }, connector.ListResult.Select(r => string.Join(" ", r)));
            // GetConcepts for "2" succeeds with no rows, and none of the earlier rows remain, so
            // each call replaces the list.
            Assert.True(connector.GetConcepts("2"));
            Assert.Empty(connector.ListResult);
            connector.CloseConnection();

            // For a company path with no company, Initialize returns false and Guid stays null;
            // the connector is closed all the same.
            connector = Commercial(@"C:\Compac\Empresas\adOtra", out company, out started);
            Assert.False(started);
            Assert.Null(company.Guid);
            connector.CloseConnection();
        }

        [Fact]
        public void Payroll_company_start_writes_guid_and_rfc_back_and_lists_its_catalogues()
        {
            var connector = (PayrollConnector)new FactorySystemConnector().GetSystemConnector(SystemName.Payroll);
            // Alias names the payroll company, and Other carries a host, a login and an empty
            // third entry.
            var company = new CompanyInitiator { Alias = "nmMiraRio", Other = new[] { "127.0.0.1", "sa", "" } };
            Assert.True(connector.Initialize(ref company));
            Assert.Equal(new[] { Guid, "CMR180512KT3" }, new[] { company.Guid, company.RFC });
            Assert.Equal(new[] { "E001 MARIO ROSAS LUNA", "E002 ELENA SALAS PEREZ", "E003 JORGE VEGA MORA" }, connector.GetEmployeeCodes().Select(r => string.Join(" ", r)));
            Assert.Equal(new object[] { "B5510768108" }, connector.GetRegistries());
            connector.CloseConnection();
        }

        [Fact]
        public void Commercial_documents_from_a_date_page_by_page_into_the_printer()
        {
            var connector = Commercial(@"C:\Compac\Empresas\adMiraRio", out var company, out bool started);
            var printer = new RecordingPrinter();
            connector.SearchBuilder.PrepareQuery();
            connector.SearchBuilder.SetTable("admDocumentos documentos inner join admClientes clientes on clientes.CIDCLIENTEPROVEEDOR = documentos.CIDCLIENTEPROVEEDOR");
            connector.SearchBuilder.SetColumns(new[] { "documentos.CSERIEDOCUMENTO", "documentos.CFOLIO", "documentos.CFECHA", "clientes.CCODIGOCLIENTE" });
            // GreaterThat and LessThat keep their bounds, so the documents of 2024-03-08 and
            // 2024-04-02 are listed. Pages are cut on CIDDOCUMENTO.
            connector.SearchBuilder.SetFilter("CFECHA", "2024-03-08", TypeFilter.GreaterThat, "documentos", TypeData.Date);
            connector.SearchBuilder.SetFilter("CFECHA", "2024-04-02", TypeFilter.LessThat, "documentos", TypeData.Date);
            connector.SearchBuilder.SetPaginationFilter("CIDDOCUMENTO", TypeFilter.Equal, "documentos");
            // The header line carries the total row count, 4. The rows follow in CIDDOCUMENTO
            // order, then a final end.
            Assert.True(connector.ExecuteQuery(new[] { "Serie", "Folio", "Fecha", "Cliente" }, null, printer));
            Assert.Equal(new[] { "Serie|Folio|Fecha|Cliente #4", "F|102|2024-03-08 00:00:00|C001", "NC|15|2024-03-10 00:00:00|C001",
                "P|20|2024-03-20 00:00:00|C001", "F|103|2024-04-02 00:00:00|C002", "end" }, printer.Lines);
            connector.CloseConnection();
        }

        [Fact]
        public void Payroll_employees_page_by_page_with_typed_columns_into_the_printer()
        {
            var connector = (PayrollConnector)new FactorySystemConnector().GetSystemConnector(SystemName.Payroll);
            var company = new CompanyInitiator { Alias = "nmMiraRio", Other = new[] { "localhost", "sa", "" } };
            connector.Initialize(ref company);
            var printer = new RecordingPrinter();
            // The tag types idempleado as int, so Result holds 2 and 3 as numbers, while the
            // printed rows leave that first column out.
            var id = new CustomTag { DbColumnName = "idempleado", Tag = new TagDomain { Name = "Id", DataType = "int" } };
            connector.SearchBuilder.PrepareQuery();
            connector.SearchBuilder.SetTable("nom10001 emp");
            connector.SearchBuilder.SetColumns(new[] { "emp.idempleado", "emp.codigoempleado", "emp.nombrelargo" });
            // E002 is included because GreaterThat compares with >=.
            connector.SearchBuilder.SetFilter("codigoempleado", "E002", TypeFilter.GreaterThat, "emp");
            connector.SearchBuilder.SetPaginationFilter("idempleado", TypeFilter.Equal, "emp");
            Assert.True(connector.ExecuteQuery(new[] { "Código", "Nombre" }, new List<CustomTag> { id }, printer));
            Assert.Equal(new[] { "Código|Nombre #2", "E002|ELENA SALAS PEREZ", "E003|JORGE VEGA MORA", "end" }, printer.Lines);
            Assert.Equal(new object[] { 2, 3 }, connector.Result.Select(r => r[0]));
            connector.CloseConnection();
        }
    }
}
