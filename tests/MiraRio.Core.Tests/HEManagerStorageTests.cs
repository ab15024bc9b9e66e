/*
 * Tests HEManager's storage queries against a local HTTP server that serves a tag catalogue for
 * each document kind and scripted data pages. The constructor points the server's Answer at that
 * catalogue and loads the tags for Company through InitializeTags. It then clears the recorded
 * requests, so each test sees only its own traffic. Each test swaps in an Answer built from the
 * recorded request (path, queryset, page, Authorization) and checks both what HEManager returns
 * and what it sent. The tag lists are static members of TagDomain, so every test reads the state
 * that InitializeTags left there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MiraRio.Schema;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MiraRio.Core.Tests
{
    /// <summary>
    /// HEManager over the REST client against a document storage server with a small tag catalogue.
    /// </summary>
    public class HEManagerStorageTests : IDisposable
    {
        /// <summary>
        /// Company is the id whose catalogue is loaded and that most requests carry; Other exists
        /// only to show that cached results are kept apart per company.
        /// </summary>
        private static readonly Guid Company = new Guid("3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c");
        private static readonly Guid Other = new Guid("0f5e8a71-3b2c-4d9e-a6f1-7c8b9d0e1f2a");
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own server on its own
        /// port, closed again in Dispose.
        /// </summary>
        private readonly StorageServer server = new StorageServer();
        private readonly HEManager manager;

        /// <summary>
        /// Builds one catalogue entry as single-quoted JSON, which Newtonsoft parses. 'orden'
        /// repeats the id as a string, and the booleans are lower-cased into JSON literals, e.g.
        /// sum true gives 'suma':true.
        /// </summary>
        private static string T(int id, string name, string type, string description, string group, bool visible = true, bool sum = false) =>
            $"{{'idetiqueta':{id},'nombre':'{name}','tipo':'{type}','orden':'{id}','descripcion':'{description}','agrupador':'{group}','visible':{visible.ToString().ToLower()},'suma':{sum.ToString().ToLower()}}}";

        /// <summary>
        /// The key is the last path segment of the etiquetas request. Only Total, Importe,
        /// ImporteTrasladoConcepto and MontoPago are summable, and NumOperacionPago is the only
        /// hidden tag.
        /// </summary>
        private static readonly Dictionary<string, string> Catalogue = new Dictionary<string, string>
        {
            ["Factura"] = "[" + string.Join(",", T(1, "UUID", "varchar", "UUID", "Comprobante"), T(2, "Serie", "varchar", "Serie", "Comprobante"),
                T(3, "Folio", "varchar", "Folio", "Comprobante"), T(4, "TipoComprobante", "varchar", "Tipo Comprobante", "Comprobante"),
                T(5, "Fecha", "date", "Fecha Comprobante", "Comprobante"), T(6, "Total", "decimal", "Total", "Comprobante", sum: true),
                T(7, "RFCEmisor", "varchar", "RFC Emisor", "Comprobante"), T(8, "RFCReceptor", "varchar", "RFC Receptor", "Comprobante"),
                T(9, "NoIdentificacion", "varchar", "Núm. Identificación", "Concepto Factura"),
                T(10, "ProductoServicio", "varchar", "Clave Prod/Serv", "Concepto Factura"),
                T(11, "Importe", "decimal", "Importe", "Concepto Factura", sum: true),
                T(12, "ImporteTrasladoConcepto", "decimal", "Importe Traslado", "Concepto Impuesto Trasladado", sum: true)) + "]",
            ["Pago"] = "[" + string.Join(",", T(20, "FechaPago", "date", "Fecha Pago", "Complemento Pago"),
                T(21, "MontoPago", "decimal", "Monto Pago", "Complemento Pago", sum: true),
                T(22, "NumOperacionPago", "varchar", "Num Operacion Pago", "Complemento Pago", visible: false)) + "]",
            ["Nomina"] = "[" + T(30, "NumEmpleado", "varchar", "Núm. Empleado", "Complemento Nómina") + "]",
        };

        public HEManagerStorageTests()
        {
            // Any path containing /etiquetas/ gets the catalogue of its last segment; every other
            // request gets null, which the server turns into a 404.
            server.Answer = r => r.Path.Contains("/etiquetas/") ? Catalogue[r.Path.Split('/').Last()] : null;
            manager = new HEManager { ServerURL = server.Url };
            // InitializeTags has to run before any test reads the TagDomain lists. Clearing its
            // requests next keeps the later counts of DataRequests starting at zero.
            manager.InitializeTags(Company);
            server.Requests.Clear();
        }

        public void Dispose() => server.Dispose();

        /// <summary>
        /// Looks a tag up by its name among all fields, so filters can name tags of any group.
        /// </summary>
        private static TagDomain Tag(string name) => TagDomain.GetByName(name, TagDomain.AllFields);

        /// <summary>
        /// Sorting the names lets the asserts ignore the order in which TagDomain builds its lists.
        /// </summary>
        private static string[] Names(List<TagDomain> tags) => tags.Select(t => t.Name).OrderBy(n => n).ToArray();

        [Fact]
        public void InitializeTags_builds_the_tag_lists_from_the_servers_catalogue()
        {
            Assert.True(TagDomain.Initialized);
            // DocumentFields holds exactly the eight tags of the Comprobante group.
            Assert.Equal(new[] { "Fecha", "Folio", "RFCEmisor", "RFCReceptor", "Serie", "TipoComprobante", "Total", "UUID" }, Names(TagDomain.DocumentFields));
            // Only the summable tags of that group remain, which here is Total alone.
            Assert.Equal(new[] { "Total" }, Names(TagDomain.DocumentSumFields));
            // The hidden NumOperacionPago is left out of PaymentFields.
            Assert.Equal(new[] { "FechaPago", "MontoPago" }, Names(TagDomain.PaymentFields));
            // The payroll list combines the Nomina tag with TipoComprobante taken from the invoice
            // catalogue.
            Assert.Equal(new[] { "NumEmpleado", "TipoComprobante" }, Names(TagDomain.PayrollDocumentFields));

            // "tipo comprobante" matches the description "Tipo Comprobante" in a different case.
            // The result shows SchemaProperty capitalising only the first letter and LoweredName
            // lowering all of it. The next assert matches an accented description to its name.
            var type = TagDomain.ConvertFromEntry("tipo comprobante", TagDomain.DocumentFields);
            Assert.Equal(("Tipocomprobante", "tipocomprobante", "varchar", "Comprobante"), (type.SchemaProperty, type.LoweredName, type.DataType, type.Grouper));
            Assert.Equal("NoIdentificacion", TagDomain.ConvertFromEntry("Núm. Identificación", TagDomain.ConceptFields).Name);
        }

        [Fact]
        public void Metadata_asks_V2_with_the_token_and_falls_back_to_V1_on_404()
        {
            // A single page whose one row is the whole result, since TotalItems is 1.
            string row = "{'TotalItems':1,'Data':[{'uuid':'U1','total':'10'}]}";
            // Every V2 path gets a 404, so the value checked next can only come through the V1
            // fallback.
            server.Answer = r => r.Path.StartsWith("/storageRestServicesV2/") ? null : row;
            var filters = new List<Filter> { new Filter { Tag = Tag("UUID"), Value = "U1" } };

            Assert.Equal("10", manager.GetDataInGeneral(filters, Company, TagDomain.DocumentFields).Single()["total"].ToString());
            var asked = server.DataRequests;
            // V2 is asked first and V1 second, both under the same company path.
            Assert.Equal(new[] { "/storageRestServicesV2/addapi/documentos/datas/" + Company, "/storageRestServices/addapi/documentos/datas/" + Company }, asked.Select(r => r.Path));
            // Only the V2 request carries the Bearer header; the V1 request has none.
            Assert.Equal(new[] { "Bearer YOUR_API_TOKEN", null }, asked.Select(r => r.Authorization));

            server.Requests.Clear();
            // Once V2 answers, no V1 request may follow, so exactly one data request is recorded.
            server.Answer = r => row;
            manager.GetDataInGeneral(filters, Company, TagDomain.DocumentFields);
            Assert.Single(server.DataRequests);
        }

        [Fact]
        public void General_filters_become_the_queryset_of_equals_contains_range_in_and_negation()
        {
            // An empty body makes GetDataInGeneral return null, while the queryset it sent is
            // still recorded.
            server.Answer = r => "";
            // O 0 to 3 select equals, contains, range and in; I 1 negates. Range and in take
            // MultipleValue, and the others take Value.
            var filters = new List<Filter>
            {
                new Filter { Tag = Tag("Serie"), Value = "A B" },
                new Filter { Tag = Tag("ProductoServicio"), Value = "5010", O = 1 },
                new Filter { Tag = Tag("Fecha"), MultipleValue = new List<string> { "01/01/2024", "31/01/2024" }, O = 2 },
                new Filter { Tag = Tag("TipoComprobante"), MultipleValue = new List<string> { "I", "E" }, O = 3 },
                new Filter { Tag = Tag("RFCReceptor"), Value = "XAXX010101000", I = 1 },
            };

            Assert.Null(manager.GetDataInGeneral(filters, Company, TagDomain.DocumentFields));
            // Each filter becomes {C: tag name, V: values, O, I}, with a single Value wrapped in
            // an array. The space in "A B" arrives as '+', which Uri.UnescapeDataString leaves
            // unchanged.
            Assert.True(JToken.DeepEquals(JToken.Parse(@"[{'C':'Serie','V':['A+B'],'O':0,'I':0},{'C':'ProductoServicio','V':['5010'],'O':1,'I':0},
                {'C':'Fecha','V':['01/01/2024','31/01/2024'],'O':2,'I':0},{'C':'TipoComprobante','V':['I','E'],'O':3,'I':0},
                {'C':'RFCReceptor','V':['XAXX010101000'],'O':0,'I':1}]"), JToken.Parse(server.DataRequests.Last().QuerySet)));
        }

        [Fact]
        public void Filter_window_query_reads_every_page()
        {
            // TotalItems is 2 with one row per page, and each row's uuid carries its page number.
            // Getting U1 and U2 back therefore proves pages 1 and 2 were both requested.
            server.Answer = r => $"{{'TotalItems':2,'Data':[{{'uuid':'U{r.Page}'}}]}}";
            var model = new FilterDocumentModel
            {
                CompanyID = Company, CompanyRFC = "CMR180512KT3", CompanyRole = RfcType.Emission, VoucherType = "Todos",
                DateRangeFilter = new DateRangeFilter { InitialDate = new DateTime(2024, 1, 1), FinalDate = new DateTime(2024, 1, 31) },
                RFCRangeFilter = new RFCRangeFilter { InitialRFC = "A", FinalRFC = "M", Enable = true },
                DocumentFilter = new DocumentFilter(),
                ConceptsFilter = new ConceptsFilter { ConceptsFilterType = ConceptsFilterType.CodIdentification, Initial = "P-001", Final = "P-009", Enable = true },
                Fields = new List<string> { "UUID", "Total" },
            };

            Assert.Equal(new[] { "U1", "U2" }, manager.GetDocumentDataByFilterDocumentModel(model).Select(g => g.Uuid));
            Assert.True(JToken.DeepEquals(JToken.Parse(@"[{'C':'Fecha','V':['01/01/2024','31/01/2024'],'O':2,'I':0},{'C':'RFCEmisor','V':['CMR180512KT3'],'O':0,'I':0},
                {'C':'TipoComprobante','V':['P','N'],'O':3,'I':1},{'C':'RFCReceptor','V':['A','M'],'O':2,'I':0},
                {'C':'NoIdentificacion','V':['P-001','P-009'],'O':2,'I':0}]"), JToken.Parse(server.DataRequests[0].QuerySet)));
        }

        [Fact]
        public void Sums_read_every_page_and_skip_values_that_are_not_numbers()
        {
            // Page 1 holds two of the three items and page 2 the last one. 'n/a' is skipped, so
            // the sum is 100.5 + 20 = 120.5.
            server.Answer = r => r.Page == "1" ? "{'TotalItems':3,'Data':[{'total':'100.5'},{'total':'n/a'}]}" : "{'TotalItems':3,'Data':[{'total':'20'}]}";
            Assert.Equal("120.5", manager.GetSumGeneral(Tag("Total"), new List<Filter>(), null, Company, TagDomain.DocumentFields));

            // The row key is the tag's lowered name; both rows come on one page, so 16 + 4.5 =
            // 20.5.
            server.Answer = r => "{'TotalItems':2,'Data':[{'importetrasladoconcepto':'16'},{'importetrasladoconcepto':'4.5'}]}";
            Assert.Equal("20.5", manager.GetSumTotalPdoFechaPago(Tag("ImporteTrasladoConcepto"), new DateTime(2024, 3, 1), new DateTime(2024, 3, 31), Company, new List<Filter>(), "", ""));
        }

        [Fact]
        public void All_rows_are_none_when_a_later_page_comes_back_empty()
        {
            // Page 1 brings one of two items and page 2 an empty body. The whole result is then
            // null rather than the one row already read.
            server.Answer = r => r.Page == "1" ? "{'TotalItems':2,'Data':[{'importe':'5'}]}" : "";
            // Running the read on a task with a 10 s wait turns a loop that keeps asking for pages
            // into a failure instead of a hang.
            var read = Task.Run(() => manager.GetAllDataInGeneral(new List<Filter>(), Company, TagDomain.ConceptFields));
            Assert.True(read.Wait(10000));
            Assert.Null(read.Result);
        }

        [Fact]
        public void Document_content_is_read_from_the_files_endpoint()
        {
            // A fresh document id, so only a path carrying both ids gets the XML; every other path
            // gets "[]".
            Guid document = Guid.NewGuid();
            server.Answer = r => r.Path == $"/storageRestServices/addapi/documentos/files/{Company}/{document}" ? "<cfdi:Comprobante/>" : "[]";
            Assert.Equal("<cfdi:Comprobante/>", manager.GetDocumentContent(Company, document));
        }

        [Fact]
        public void Cached_lookups_hit_and_are_kept_apart_per_company()
        {
            // The total depends on whether the path ends with Company's id: 100 for Company, 200
            // for any other.
            server.Answer = r => $"{{'TotalItems':1,'Data':[{{'importe':'5','total':'{(r.Path.EndsWith(Company.ToString()) ? 100 : 200)}'}}]}}";
            Guid uuid = Guid.NewGuid();
            manager.GetDataConceptDocumentByUUID(Company, uuid, 1, Tag("Importe"));
            // The repeated lookup is answered from the cache, so a single data request stays
            // recorded.
            Assert.Equal("5", manager.GetDataConceptDocumentByUUID(Company, uuid, 1, Tag("Importe")));
            Assert.Single(server.DataRequests);

            // The same series, number and type give different totals for the two companies, so the
            // cache key includes the company.
            Assert.Equal("100", manager.GetDataDocumentBySeriesNumberType(Company, "A", "7", "Ingreso", Tag("Total")));
            Assert.Equal("200", manager.GetDataDocumentBySeriesNumberType(Other, "A", "7", "Ingreso", Tag("Total")));
        }
    }
}
