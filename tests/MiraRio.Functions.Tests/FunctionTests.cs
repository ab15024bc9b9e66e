/*
 * Tests the worksheet functions through the shared AddIn fixture. Calc types a formula into A1 of
 * the host and reads back the cell, so results appear as Excel shows them under es-MX. The company
 * and system state the add-in loads at start is asserted first, then changed for single checks and
 * restored in finally blocks. Other tests call static helpers directly: BaseFunctions.GetFilters,
 * FunctionValidator.ConvertResultType, and HEManager against a second server with generated data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MiraRio.Core;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using Saci.Server;
using Xunit;

namespace MiraRio.Functions.Tests
{
    /// <summary>
    /// The worksheet functions as the host calls them, over the sample CFDI of stubs/Saci/data/empresa1, and the
    /// rules they rest on.
    /// </summary>
    [Collection("AddIn")]
    public class FunctionTests
    {
        /// <summary>
        /// UUIDs already wrapped in quotes, so they splice into formulas as string arguments.
        /// </summary>
        const string F101 = "\"5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61\"", P20 = "\"5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C64\"", N1 = "\"5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C65\"";
        /// <summary>
        /// The two date arguments covering March 2024, written as one fragment.
        /// </summary>
        const string March = "\"2024-03-01\", \"2024-03-31\"";
        readonly AddIn addIn;

        public FunctionTests(AddIn addIn) { this.addIn = addIn; }

        object Calc(string formula) => addIn.Calc(formula);

        [Fact]
        public void Start_opens_the_companies_of_the_settings_checks_their_index_and_activates_the_first_usable_one()
        {
            var companies = AddOpenCompaniesManager.Companies;
            // Duplicate aliases are kept as separate entries.
            Assert.Equal(new[] { "ctMiraRio", "ctMiraRio", "ctArco", "ctValle" }, companies.Select(c => c.Alias));
            Assert.Equal(new[] { false, false, true, false }, companies.Select(c => c.ProviderError));
            Assert.Equal(new[] { null, null, null, "404" }, companies.Select(c => c.AddCodeError));
            // Active position 1 is one-based, so the first ctMiraRio is active.
            Assert.Equal(1, AddOpenCompaniesManager.CompanyActiveIndex);
            Assert.True(AddOpenCompaniesManager.IsSystemOf(SystemName.Payroll) && !AddOpenCompaniesManager.IsSystemOf(SystemName.SistemaContableComercial));
            Assert.True(TagDomain.Initialized);

            // The automation object is found by Description and called through dynamic dispatch.
            var automation = addIn.Host.Application.COMAddIns.Cast<Microsoft.Office.Core.COMAddIn>().Single(a => a.Description == "BriteVex-ZALVARIA.AddIn").Object;
            Assert.Equal(("3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c", "CMR180512KT3"), ((string)automation.GetGUIDEmpresaActiva(), (string)automation.GetRfc()));
            // Position 31 lies outside the allowed 1 to 30, and there GetGUIDEmpresa returns an
            // empty string.
            Assert.Equal(("", "TAR190101AB7", "", false), ((string)automation.GetGUIDEmpresa(3), (string)automation.GetRfcEmpresa(3), (string)automation.GetGUIDEmpresa(31), (bool)automation.GetNuevoADDPos(4)));
        }

        [Fact]
        public void CFDI_functions_read_fields_of_documents_concepts_taxes_and_sums_by_date_and_filters()
        {
            // Numeric fields come back as doubles.
            Assert.Equal(29580.0, Calc($"=DatoComprobanteUUID({F101}, \"Total\")"));
            // The third argument picks company position 2, and dates show as dd/MM/yyyy under
            // es-MX.
            Assert.Equal("05/03/2024", Calc($"=DatoComprobanteUUID({F101}, \"Fecha Comprobante\", 2)"));
            Assert.Equal(7466.66, Calc("=DatoComprobante(\"F\", \"102\", \"Ingreso\", \"Total\")"));
            // Series and folio are matched separately, so "F1" with "02" does not find F 102 and
            // the cell shows "".
            Assert.Equal("", Calc("=DatoComprobante(\"F1\", \"02\", \"Ingreso\", \"Total\")"));
            Assert.Equal("", Calc("=DatoComprobanteUUID(\"0B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C99\", \"Total\")"));
            Assert.Equal("16:40:00", Calc("=DatoComprobanteUUID(\"5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C62\", \"Hora\")"));
            Assert.Equal(1500.0, Calc("=DatoConcepto(\"F\", \"101\", \"I\", 2, \"Importe\", 1)"));
            Assert.Equal(853.34, Calc("=ImpuestoConcepto(\"F\", \"102\", \"I\", 1, 2, \"Importe Retención\")"));
            Assert.Equal("Cedular", Calc("=ImpuestosLocales(\"F\", \"102\", \"I\", 1, \"Impuesto Local Retenido\")"));
            // The empty argument leaves the company at its default, and "I|E" matches either
            // voucher type.
            Assert.Equal(38992.56, Calc($"=AcumuladoComprobante(\"Total\", {March}, , \"Tipo Comprobante\", \"I|E\")"));
            // Filters follow as name and value pairs after the date, company and tax arguments.
            Assert.Equal(5440.0, Calc($"=AcumuladoImpuesto(\"Importe Traslado\", {March}, 0, \"002\", 1, \"Tipo Comprobante\", \"I|E\", \"RFC Receptor\", \"PLA150301QX2\")"));
            Assert.Equal(160.0, Calc($"=AcumuladoImpuestosLocales(\"Importe Local Retenido\", {March}, , \"Clave Prod/Serv\", \"8010\")"));
        }

        [Fact]
        public void Payment_functions_read_payments_related_documents_and_sum_each_payment_once()
        {
            Assert.Equal(7466.66, Calc($"=DatoDoctoRelacionadoUUID({P20}, 1, 2, \"DR Importe Pagado\")"));
            Assert.Equal(2758.62, Calc($"=DatoImpuestoDoctoRelacionadoUUID({P20}, 1, 1, 16, 2, \"DR Importe Traslado\")"));
            // Each payment counts once in the sum, even when it relates to several documents.
            Assert.Equal(27466.66, Calc($"=AcumuladoPago(\"Monto Pago\", {March}, 1, \"Núm. Operación Pago\", \"TRF-88231\")"));
        }

        [Fact]
        public void Payroll_functions_read_lines_and_sum_by_period_and_payment_date()
        {
            // This function returns the amount as text rather than as a number.
            Assert.Equal("820.5", Calc($"=DatoMovtoNominaPDO({N1}, \"D\", \"045\", \"Importe\")"));
            Assert.Equal(600.0, Calc($"=DatoMovtoNominaId({N1}, 2, \"Importe\", 1)"));
            // Sums Quincenal periods 5 through 6 of 2024 for line D 045.
            Assert.Equal(1130.7, Calc("=AcumuladoPDOPeriodo(\"Importe\", \"Quincenal\", 2024, 5, 6, \"D\", \"045\")"));
            Assert.Equal(1030.8, Calc($"=AcumuladoNOMFechaPago(\"Total Deducciones\", {March}, , \"Departamento\", \"Ventas|Compras\")"));
        }

        [Fact]
        public void Validator_checks_the_company_position_the_active_company_and_the_systems_of_the_model()
        {
            // Positions outside 1 to 30 are rejected, and the same happens for 0 in the aggregate
            // function.
            Assert.Equal("La empresa debe ser un valor entre 1 y 30.", Calc($"=DatoComprobanteUUID({F101}, \"Total\", 31)"));
            Assert.Equal("La empresa debe ser un valor entre 1 y 30.", Calc($"=AcumuladoComprobante(\"Total\", {March}, 0)"));
            Assert.Equal("El dato Nada no es válido", Calc($"=DatoNominaUUID({N1}, \"Nada\")"));
            // An empty UUID makes the cell show Excel's #VALUE! error.
            Assert.Equal("#VALUE!", Calc("=DatoComprobanteUUID(\"\", \"Total\")"));
            // A copy of the systems, restored in the finally block.
            var systems = AddOpenCompaniesManager.Systems.ToList();
            try
            {
                // Position 3 is ctArco, which has a provider error, so functions report that they
                // are unavailable.
                AddOpenCompaniesManager.CompanyActiveIndex = 3;
                Assert.StartsWith("Las funciones de BriteVex® Hoja Electrónica del ADD solo estarán disponibles", (string)Calc($"=DatoConceptoUUID({F101}, 1, \"Importe\")"));
                AddOpenCompaniesManager.CompanyActiveIndex = 1;
                // Without Payroll, payroll functions are refused while CFDI functions still
                // answer.
                AddOpenCompaniesManager.Systems.Remove(SystemName.Payroll);
                Assert.Equal("La función AcumuladoNOMFechaPago solo está disponible para Britevex Nóminas", Calc($"=AcumuladoNOMFechaPago(\"Total Deducciones\", {March})"));
                Assert.Equal(29580.0, Calc($"=DatoComprobanteUUID({F101}, \"Total\")"));
            }
            finally
            {
                AddOpenCompaniesManager.CompanyActiveIndex = 1;
                AddOpenCompaniesManager.Systems.Clear();
                AddOpenCompaniesManager.Systems.AddRange(systems);
            }
        }

        static List<Filter> Filters(params string[] pairs)
        {
            // Pads to the 16 parameters of GetFilters. For example, Filters("Serie", "X") passes
            // "Serie", "X" and then 14 empty strings.
            var a = pairs.Concat(Enumerable.Repeat("", 16)).ToArray();
            return BaseFunctions.GetFilters(a[0], a[1], a[2], a[3], a[4], a[5], a[6], a[7], a[8], a[9], a[10], a[11], a[12], a[13], a[14], a[15]);
        }

        [Fact]
        public void Filter_pairs_become_equal_or_IN_filters_and_a_field_needs_a_known_name_and_a_value()
        {
            var filters = Filters("RFC Receptor", "PLA150301QX2", "", "", "tipo comprobante", "I|E");
            // Names are normalised, an empty pair in the middle is skipped, and "I|E" becomes a
            // multi-value filter. Single values give O 0 and multiple values give O 3.
            Assert.Equal(new[] { "RFCReceptor PLA150301QX2 0", "TipoComprobante I,E 3" }, filters.Select(f => $"{f.Tag.Name} {f.Value ?? string.Join(",", f.MultipleValue)} {f.O}"));
            // A known field without a value throws.
            Assert.Equal("Debe especificar un valor para el filtro Serie", Assert.Throws<ArgumentException>(() => Filters("Serie", "")).Message);
            // An unknown field name throws.
            Assert.Equal("El dato Sucursal no es válido", Assert.Throws<ArgumentException>(() => Filters("Sucursal", "1")).Message);
        }

        [Fact]
        public void Results_take_the_type_of_their_tag()
        {
            TagDomain Tag(string type) => new TagDomain { DataType = type };
            // A smallint tag gives an int, decimal gives a decimal, and date gives a dd/MM/yyyy
            // string.
            Assert.Equal(7, FunctionValidator.ConvertResultType("7", Tag("smallint")));
            Assert.Equal(7466.66m, FunctionValidator.ConvertResultType("7466.66", Tag("decimal")));
            Assert.Equal("05/03/2024", FunctionValidator.ConvertResultType("2024-03-05T10:15:00", Tag("date")));
            Assert.Equal("F", FunctionValidator.ConvertResultType("F", Tag("varchar")));
            // An empty result stays empty, whatever its tag type.
            Assert.Equal("", FunctionValidator.ConvertResultType("", Tag("decimal")));
        }

        [Fact]
        public void All_rows_of_a_query_are_read_over_more_than_one_page()
        {
            var data = Path.Combine(Path.GetTempPath(), "mirario-pages-" + Guid.NewGuid().ToString("N"));
            var company = Guid.NewGuid();
            Directory.CreateDirectory(Path.Combine(data, "e"));
            // One company line whose second field, "e", names the folder holding its documents.
            File.WriteAllText(Path.Combine(data, "companies.txt"), $"{company}|e|CMR180512KT3|MIRA RIO|sql|SQL|12");
            // A single invoice with 301 concepts, so reading all of them spans more than one page.
            File.WriteAllText(Path.Combine(data, "e", "X-1.xml"), "<cfdi:Comprobante xmlns:cfdi=\"http://www.sat.gob.mx/cfd/4\" Version=\"4.0\" Serie=\"X\" Folio=\"1\" Fecha=\"2024-03-01T10:00:00\" TipoDeComprobante=\"I\">"
                + "<cfdi:Emisor Rfc=\"CMR180512KT3\"/><cfdi:Receptor Rfc=\"PLA150301QX2\"/><cfdi:Conceptos>"
                + string.Concat(Enumerable.Range(1, 301).Select(i => $"<cfdi:Concepto NoIdentificacion=\"P{i}\" Importe=\"{i}\"/>"))
                + "</cfdi:Conceptos><cfdi:Complemento><tfd:TimbreFiscalDigital xmlns:tfd=\"http://www.sat.gob.mx/TimbreFiscalDigital\" UUID=\"" + Guid.NewGuid() + "\"/></cfdi:Complemento></cfdi:Comprobante>");
            try
            {
                using (var server = new SaciHttpServer(data, AddIn.FreePort(), addIn.Data))
                {
                    var manager = new HEManager { ServerURL = $"http://127.0.0.1:{server.Port}/" };
                    var rows = manager.GetAllDataInGeneral(Filters("Serie", "X"), company, new List<TagDomain> { TagDomain.GetByName("Importe", TagDomain.ConceptFields) });
                    // All 301 amounts arrive, in document order.
                    Assert.Equal(Enumerable.Range(1, 301).Select(i => i.ToString()), rows.Select(r => (string)r["importe"]));
                }
            }
            finally
            {
                Directory.Delete(data, true);
            }
        }
    }

    /// <summary>
    /// Gives every test in the "AddIn" collection one shared AddIn instance.
    /// </summary>
    [CollectionDefinition("AddIn")]
    public class AddInCollection : ICollectionFixture<AddIn> { }
}
