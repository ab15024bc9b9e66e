// The jobs of the document viewers (VisorADD, CustomViewFrameSelect, CustomViewFrame and their windows) through the
// site, then the rules of the page code they rest on: prefilters by view type and tab mask, the RFC prefilters,
// the association checks.
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;
using static HttpDefault.Viewers.Tests.Site;

namespace HttpDefault.Viewers.Tests
{
    /// <summary>
    /// IClassFixture hands every test here the same Site, so details and associations one test
    /// writes stay visible to the others unless that test removes them again, as the association
    /// tests do.
    /// </summary>
    public class ViewerTests : IClassFixture<Site>
    {
        /// <summary>
        /// From opens each date range at the start of 2024. Details is the posted name of the
        /// details window's save button, which Event presses after ShowDetails has opened that
        /// window.
        /// </summary>
        const string From = "dtFrom=2024-01-01", Details = "Window_ReferenceApp$SaveButton";
        readonly Site site;

        public ViewerTests(Site site) { this.site = site; }

        /// <summary>VisorADD on a tab, its dates and column filters given.</summary>
        Viewer Visor(string tab)
        {
            var v = new Viewer(site);
            v.Open("VisorADD.aspx");
            // Set returns the same viewer, so the From date and the tab change go in one chain.
            v.Set(From).Direct("OnTabChange", tab);
            return v;
        }

        /// <summary>
        /// Direct and Event answers carry client script under "script". Warnings such as the
        /// no-selection message are asserted on this text.
        /// </summary>
        static string Script(JObject answer) => (string)answer["script"];

        [Fact]
        public void Viewer_filters_pages_sorts_and_totals_a_tab()
        {
            var v = Visor("pnlEmitidos");
            // With limit 1 and folio descending, the first page holds only E2. The pager reads
            // "Página 1 de 2", so the tab has two rows from the From date on.
            var page = v.Refresh("storeEmitidos", limit: 1, sort: "folio", dir: "DESC");
            Assert.Equal(new[] { E2 }, Viewer.Guids(page, "gridEmitidos"));
            Assert.Contains("Página 1 de 2", (string)page["html"]["gridEmitidos"]);
            // A column filter is a JSON array of Filter/Value pairs, passed to this one refresh.
            // rfc CLI narrows the grid to E1, and the footer totals only that row: $200.00.
            var rfc = v.Refresh("storeEmitidos", "[{\"Filter\":\"rfc\",\"Value\":\"CLI\"}]");
            Assert.Equal(new[] { E1 }, Viewer.Guids(rfc, "gridEmitidos"));
            Assert.Contains("Total: $200.00", (string)rfc["html"]["gridEmitidos"]);
            // The folio range "21 a 29", with the range closed on 2024-03-02, leaves no rows. The
            // next line posts dtTo again with a later date, replacing this value.
            Assert.Empty(Viewer.Guids(v.Set("dtTo=2024-03-02").Refresh("storeEmitidos", "[{\"Filter\":\"folio\",\"Value\":\"21 a 29\"}]"), "gridEmitidos"));
            // The free-text search OTR01, with no column filter, finds E2 alone.
            Assert.Equal(new[] { E2 }, Viewer.Guids(v.Set("dtTo=2024-12-31", "txtSearchTerm=OTR01").Refresh("storeEmitidos"), "gridEmitidos"));

            var select = new Viewer(site);
            // The select frame with refApplicationType 5, viewType 10 and preFilter 9 fills its
            // own grid, gridAlmacenados. Its rfc filter PRO totals $100.00.
            select.Open("CustomViewFrameSelect.aspx?refApplicationType=5&viewType=10&preFilter=9");
            Assert.Contains("Total: $100.00", (string)select.Set(From).Refresh("storeAlmacenados", "[{\"Filter\":\"rfc\",\"Value\":\"PRO\"}]")["html"]["gridAlmacenados"]);
        }

        [Fact]
        public void Details_are_edited_on_one_and_on_several_documents()
        {
            var v = Visor("pnlEmitidos");
            // With no grid row set, ShowDetails answers only the warning script.
            Assert.Contains("No se seleccionó ningún registro", Script(v.Direct("ShowDetails", 2)));
            // The second argument picks what the window edits. The asserts below show that 2 saves
            // ReferenceApp into referenceapp, 6 saves it into notesapp, and 4 saves
            // NoPaymentStatus into proceso.
            var window = v.Set("gridEmitidos=" + E2).Direct("ShowDetails", 2);
            // Split('>')[0] keeps only the window's own opening tag, so the style of nested
            // elements is not checked.
            Assert.DoesNotContain("display:none", ((string)window["html"]["Window_ReferenceApp_window_ReferenceApp"]).Split('>')[0]);
            v.Event(Details, new { ReferenceApp = "REF-9" });
            // Setting the grid field twice selects both rows. The save for several documents
            // answers remoteLoad(); in its script.
            v.Set("gridEmitidos=" + E1, "gridEmitidos=" + E2).Direct("ShowDetails", 6);
            Assert.Contains("remoteLoad();", Script(v.Event(Details, new { ReferenceApp = "Revisar" })));
            v.Set("gridEmitidos=" + E1).Direct("ShowDetails", 4);
            v.Event(Details, new { NoPaymentStatus = "Gastos" });
            var rows = Viewer.Rows(v.Refresh("storeEmitidos"), "gridEmitidos").ToDictionary(r => (string)r["guid"]);
            // E1 keeps an empty referenceapp because only E2 was saved in mode 2, while the mode-6
            // save reached both rows.
            Assert.Equal(("", "Revisar", "Gastos"), ((string)rows[E1]["referenceapp"], (string)rows[E1]["notesapp"], (string)rows[E1]["proceso"]));
            Assert.Equal(("REF-9", "Revisar"), ((string)rows[E2]["referenceapp"], (string)rows[E2]["notesapp"]));
        }

        [Fact]
        public void Documents_are_associated_to_the_reference_confirmed_over_a_link_and_removed()
        {
            var v = new Viewer(site);
            // The reference is a fixed guid string. The grid's references column counts the
            // associations of each row.
            const string reference = "11111111-2222-3333-4444-555555555555";
            v.Open("CustomViewFrameSelect.aspx?refApplicationType=6&viewType=10&preFilter=9&guidReference=" + reference);
            Assert.Contains("No se seleccionó ningún registro", Script(v.Set(From).Direct("Associated")));
            v.Set("gridAlmacenados=" + R1).Direct("Associated");
            // Single requires exactly one listed row, R1, and it reports one reference.
            Assert.Equal("1", (string)Viewer.Rows(v.Refresh("storeAlmacenados"), "gridAlmacenados").Single()["references"]);
            // Associating R1 a second time writes nothing at once. The answer is a confirmation
            // script calling DoYes(), and AssociatedNoQuestion is the confirmed path.
            Assert.Contains("DoYes()", Script(v.Direct("Associated")));
            v.Direct("AssociatedNoQuestion");
            // preFilter 14 lists the documents tied to the reference, and R1 appears once even
            // after the confirmed second association. enableRemoveAsoc 2 enables removal for
            // refApplicationType 6 (see the last test).
            v.Open("CustomViewFrameSelect.aspx?refApplicationType=6&viewType=10&preFilter=14&enableRemoveAsoc=2&guidReference=" + reference);
            Assert.Equal(new[] { R1 }, Viewer.Guids(v.Refresh("storeAlmacenados"), "gridAlmacenados"));
            v.Set("gridAlmacenados=" + R1).Direct("RemoveAssociated");
            Assert.Empty(Viewer.Guids(v.Refresh("storeAlmacenados"), "gridAlmacenados"));
        }

        [Fact]
        public void Documents_are_associated_to_a_document_seen_in_its_file_and_removed()
        {
            var v = new Viewer(site);
            v.Open("CustomViewFrameSelect.aspx?refApplicationType=5&viewType=10&preFilter=9");
            // Associate accepts exactly one selected row; two rows give this warning.
            Assert.Contains("Solo se puede seleccionar un registro", Script(v.Set("gridAlmacenados=" + R1, "gridAlmacenados=" + E1).Direct("Associate")));
            v.Set("gridAlmacenados=" + R1).Direct("Associate");
            // Window fields are posted under their $-joined unique names, while the answer's html
            // keys use the _-joined client ids, as ASP.NET names nested controls. The range runs
            // to 2099, so every candidate date falls inside it.
            var candidates = v.Set("WindowAssociate_Recived$windowAssociate_Received_dtFrom=2024-01-01", "WindowAssociate_Recived$windowAssociate_Received_dtTo=2099-12-31").Refresh("WindowAssociate_Recived$windowAssociate_Received_Store1");
            // OrderBy makes the check independent of grid order. R1 itself is not among its own
            // candidates.
            Assert.Equal(new[] { E1, E2, N1, P1 }, Viewer.Guids(candidates, "WindowAssociate_Recived_windowAssociate_Received_gridAlmacenados").OrderBy(g => g));
            // Event posts the window's button with the form values given as an anonymous object.
            // ApplicationType is stored on the link and read back below.
            var saved = v.Set("WindowAssociate_Recived$windowAssociate_Received_gridAlmacenados=" + E1)
                .Event("WindowAssociate_Recived$btnAsociarDoc", new { Description = "Pago", ApplicationType = "CFDI_R" });
            Assert.Contains("Guardado Correctamente", Script(saved));
            v.Direct("AssociatedDetail");
            var file = Viewer.Rows(v.Refresh("Window_AssociatedDetail$Store1"), "Window_AssociatedDetail_gridAssociatedDetail");
            Assert.Equal((E1, R1, "CFDI_R"), ((string)file.Single()["GuidDocument"], (string)file.Single()["GuidReference"], (string)file.Single()["ApplicationType"]));
            // Delete takes the rows to remove as a JSON array string under Values, here the very
            // row just read.
            v.Event("Window_AssociatedDetail$btn_delete_AssociatedDetail", new { Values = new JArray(file).ToString() });
            Assert.Empty(Viewer.Rows(v.Refresh("Window_AssociatedDetail$Store1"), "Window_AssociatedDetail_gridAssociatedDetail"));
        }

        [Fact]
        public void Files_and_exports_of_the_grid_and_of_the_selection()
        {
            var v = Visor("pnlEmitidos").Set("gridEmitidos=" + E1);
            // Each Direct answer here names a file that Download fetches. A PDF begins with the
            // %PDF header.
            Assert.StartsWith("%PDF", v.Download(v.Direct("GetPDF", E1)));
            Assert.Contains(E1, v.Download(v.Direct("GetDocumentOther", E1)));
            // GetDocuments takes column filter, sort column, direction and format. With no filter
            // and folio ascending, the CSV splits into exactly three pieces: the header, then
            // folios 20 and 21, with no newline after the last row.
            var grid = v.Download(v.Direct("GetDocuments", "[]", "folio", "ASC", "csv")).Split('\n');
            Assert.Equal(3, grid.Length);
            Assert.Contains("\"20\"", grid[1]);
            Assert.Contains("\"21\"", grid[2]);
            // The selection export holds the header and the one selected row.
            Assert.Equal(2, v.Download(v.Direct("GetDocumentsSelected")).Split('\n').Length);
            // With argument 3, the answer is a script mentioning acuse rather than a file.
            Assert.Contains("acuse", (string)v.Direct("GetDocumentsSelectedDoctosDigitales", 3)["script"]);
        }

        [Fact]
        public void Delete_ends_at_the_licence_refusal_and_validation_results_are_found()
        {
            // Delete is followed only as far as the licence refusal, both in the validation step
            // and in the delete itself. HasValidationDocument answers true for R1 and false for
            // E1.
            var v = Visor("pnlAlmacenados").Set("gridAlmacenados=" + R1);
            Assert.Contains("licencia", (string)v.Direct("ValidateDeleteDocuments")["error"]);
            Assert.Contains("licencia", (string)v.Direct("DeleteDocuments", false, new string[0])["error"]);
            Assert.True((bool)v.Direct("HasValidationDocument", R1)["result"]);
            Assert.False((bool)v.Direct("HasValidationDocument", E1)["result"]);
        }

        [Fact]
        public void CustomViewFrame_associates_to_an_accounting_reference_and_lists_its_documents()
        {
            var v = new Viewer(site);
            const string reference = "99999999-2222-3333-4444-555555555555";
            // This frame's refresh is posted with paging parameters: an empty column filter, first
            // row 0 and 25 rows.
            var load = new { columnFilter = "[]", startRemote = "0", limitRemote = "25" };
            v.Open("CustomViewFrame.aspx?refApplicationType=1&viewType=10&preFilter=2&description=Poliza&guidReference=" + reference);
            v.Set(From, "gridAlmacenados=" + R1).Direct("Associated");
            // After association, the accounting frame marks the row's chconta as Sí.
            Assert.Equal("Sí", (string)Viewer.Rows(v.Refresh("storeAlmacenados", parameters: load), "gridAlmacenados").Single()["chconta"]);
            // preFilter 7 lists the reference's documents. Here the remove button is enabled with
            // no enableRemoveAsoc given.
            Assert.DoesNotContain("disabled", Tag(v.Open("CustomViewFrame.aspx?refApplicationType=1&viewType=10&preFilter=7&guidReference=" + reference), "btnDesasociarDoc"));
            Assert.Equal(new[] { R1 }, Viewer.Guids(v.Refresh("storeAlmacenados", parameters: load), "gridAlmacenados"));
            v.Set("gridAlmacenados=" + R1).Direct("RemoveAssociated");
            Assert.Empty(Viewer.Guids(v.Refresh("storeAlmacenados", parameters: load), "gridAlmacenados"));
        }

        /// <summary>
        /// Returns the first opening tag carrying that id, or an empty string when none matches.
        /// The id is put into the pattern unescaped, so it must hold no regex metacharacters.
        /// </summary>
        static string Tag(string html, string id) => Regex.Match(html, "<[^>]* id=\"" + id + "\"[^>]*>").Value;

        [Fact]
        public void Each_tab_shows_its_kind_of_document()
        {
            var v = new Viewer(site);
            v.Open("VisorADD.aspx");
            // One viewer visits the tabs in turn, setting From again before each OnTabChange. Each
            // array is the store's default order, E2 before E1 on pnlEmitidos.
            foreach (var (tab, store, grid, docs) in new[] { ("pnlAlmacenados", "storeAlmacenados", "gridAlmacenados", new[] { R1 }), ("pnlEmitidos", "storeEmitidos", "gridEmitidos", new[] { E2, E1 }),
                ("pnlReciboNomina", "storeReciboNomina", "gridReciboNomina", new[] { N1 }), ("pnlPagosEmitidos", "storePagosEmitidos", "gridPagosEmitidos", new[] { P1 }) })
            {
                v.Set(From).Direct("OnTabChange", tab);
                Assert.Equal(docs, Viewer.Guids(v.Refresh(store), grid));
            }
        }

        [Fact]
        public void Withholdings_accounting_files_and_other_documents_fill_their_tabs_and_an_other_document_is_associated_and_seen()
        {
            var v = Visor("pnlRetencionesRecibidas");
            // Single requires exactly one withholding row. Its total comes back as the text
            // 125.50.
            var withholding = Viewer.Rows(v.Refresh("storeRetencionesRecibidas"), "gridRetencionesRecibidas").Single();
            Assert.Equal((W1, "BAN010101BA1", "16 - Intereses", "125.50"), ((string)withholding["guid"], (string)withholding["rfc"], (string)withholding["tipocomplemento"], (string)withholding["total"]));
            // The same fecha filter finds nothing here but one row on pnlOtrosDocumentos below.
            Assert.Empty(Viewer.Rows(v.Refresh("storeRetencionesRecibidas", "[{\"Filter\":\"fecha\",\"Value\":\"2024-03-07\"}]"), "gridRetencionesRecibidas"));
            v.Set(From).Direct("OnTabChange", "pnlDoctosContaBan");
            // The filter value Balanza matches the row whose kind text reads Balanza de
            // comprobación. Year and month come back as separate text fields.
            var balance = Viewer.Rows(v.Refresh("storeDoctosContaBan", "[{\"Filter\":\"tipoDoctoContaBan\",\"Value\":\"Balanza\"}]"), "gridDoctosContaBan").Single();
            Assert.Equal(("Balanza de comprobación", "2024", "02"), ((string)balance["tipodoctocontaban"], (string)balance["anio"], (string)balance["mes"]));
            v.Set(From).Direct("OnTabChange", "pnlOtrosDocumentos");
            var other = Viewer.Rows(v.Refresh("storeOtrosDocumentos", "[{\"Filter\":\"fecha\",\"Value\":\"2024-03-07\"}]"), "gridOtrosDocumentos").Single();
            Assert.Equal(("contrato.txt", "Contrato"), ((string)other["otrosdoctosnombre"], (string)other["otrosdoctostipo"]));

            // A fresh viewer on pnlEmitidos with E1 selected opens the association window. Its
            // storeOtrosDocumentos grid offers the other document found above.
            v = Visor("pnlEmitidos").Set("gridEmitidos=" + E1);
            v.Direct("Associate");
            var picker = "WindowAssociate_Recived$windowAssociate_Received_";
            Assert.Equal(new[] { (string)other["guid"] }, Viewer.Guids(v.Set(picker + "dtFrom=2024-01-01", picker + "dtTo=2099-12-31").Refresh(picker + "storeOtrosDocumentos"), "WindowAssociate_Recived_windowAssociate_Received_gridOtrosDocumentos"));
            v.Set(picker + "gridOtrosDocumentos=" + other["guid"]).Event("WindowAssociate_Recived$btnAsociarDoc", new { Description = "Contrato", ApplicationType = "Expediente" });
            v.Direct("AssociatedDetail");
            var file = Viewer.Rows(v.Refresh("Window_AssociatedDetail$Store1"), "Window_AssociatedDetail_gridAssociatedDetail").Single();
            Assert.Equal(((string)other["guid"], E1), ((string)file["GuidDocument"], (string)file["GuidReference"]));
            // The view button answers a script calling openFile with the file's link. The regex
            // takes its first quoted argument, and Download, given an answer shaped like a Direct
            // one with the link under result, returns the file text.
            var open = Script(v.Event("Window_AssociatedDetail$windowAssociatedDetail_btnViewDocument", new { Values = new JArray(file).ToString() }));
            Assert.Equal("Contrato de arrendamiento", v.Download(new JObject { ["result"] = Regex.Match(open, "openFile\\(\"([^\"]*)\"").Groups[1].Value }));
        }

        [Fact]
        public void The_tab_mask_shows_its_tabs_and_the_RFC_prefilters_fill_their_filters()
        {
            var v = new Viewer(site);
            // enableTabs holds one digit per tab, so 011000001 shows the tabs at positions 2, 3
            // and 9, counted from 1. fN prefilters the Nth tab: f2 fills rfc_Emitidos and f3 fills
            // rfc_ReciboNomina, lowercased, whether the text is quoted and whatever the case of
            // RFC.
            var html = v.Open("CustomViewFrameSelect.aspx?enableTabs=011000001&f2=%22RFC:CLI010101CL1%22&f3=rfc:EMP010101EM1");
            Assert.Equal(new[] { "pnlEmitidos", "pnlReciboNomina", "pnlPagosEmitidos" },
                Regex.Matches(html, "data-tab=\"(pnl\\w+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Contains("name=\"rfc_Emitidos\" value=\"cli010101cl1\"", html);
            Assert.Contains("name=\"rfc_ReciboNomina\" value=\"emp010101em1\"", html);
            // A mask with no tab enabled still shows pnlOtrosDocumentos.
            Assert.Contains("data-tab=\"pnlOtrosDocumentos\"", v.Open("CustomViewFrameSelect.aspx?enableTabs=0000"));
            // AddCustomView wraps the frame in an iframe whose src is HTML-encoded. Decoding and
            // opening it shows that f2 reaches the frame, with a description whose &, # and spaces
            // are percent-encoded.
            var frame = v.Open("App/AddCustomView.aspx?enableTabs=010000000&description=Pago%20A%26B%20%231&f2=rfc:CLI010101CL1");
            Assert.Contains("name=\"rfc_Emitidos\" value=\"cli010101cl1\"", v.Open(WebUtility.HtmlDecode(Regex.Match(frame, "src=\"\\.\\./(CustomViewFrameSelect[^\"]*)\"").Groups[1].Value)));
        }

        [Fact]
        public void The_RFC_of_a_prefilter_is_its_text_after_rfc()
        {
            var page = new CustomViewFrameSelect();
            // extraeRFC takes the text after rfc:, matched case-insensitively, up to the closing
            // quote or the end, and lowercases it. For example, "RFC:ABC010101XY1" gives
            // abc010101xy1, and 13-character codes pass whole.
            Assert.Equal("abc010101xy1", page.extraeRFC("\"RFC:ABC010101XY1\" \"nombre:x\""));
            Assert.Equal("abcd010101xy1", page.extraeRFC("emisor rfc:ABCD010101XY1"));
            // Without an rfc: label the answer is empty, even when the text holds an RFC-shaped
            // code.
            Assert.Equal("", page.extraeRFC("nombre:ABC010101XY1"));
        }

        [Fact]
        public void Removing_an_association_needs_the_kind_s_bit_of_enableRemoveAsoc()
        {
            var v = new Viewer(site);
            // enableRemoveAsoc is read as a bit mask per refApplicationType, and for type 6 the
            // bit of value 2 counts. A value of 1 leaves the button disabled, while 3 here and 2
            // in the association test enable it.
            Assert.Contains("disabled", Tag(v.Open("CustomViewFrameSelect.aspx?refApplicationType=6&preFilter=14&enableRemoveAsoc=1&guidReference=x"), "btnDesasociarDoc"));
            Assert.DoesNotContain("disabled", Tag(v.Open("CustomViewFrameSelect.aspx?refApplicationType=6&preFilter=14&enableRemoveAsoc=3&guidReference=x"), "btnDesasociarDoc"));
        }
    }
}
