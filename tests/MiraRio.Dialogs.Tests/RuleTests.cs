/*
 * Exercises dialog pieces directly rather than through the ribbon. ExcelUtility writes to a sheet
 * of its own Application, and the filter controls are checked for validation and FilterData. The
 * field selector's groups are added and removed, and frmCFDI is opened through the Excel fixture
 * for each filter combination. Messages gathers the captions of the message boxes raised inside
 * its action, so each rejected input pairs with exactly one caption in order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MiraRio.Dialogs.Controls.Filters;
using MiraRio.Dialogs.Controls.Selectors;
using MiraRio.Dialogs.Utilities;
using Xunit;
using static MiraRio.Dialogs.Tests.Excel;

namespace MiraRio.Dialogs.Tests
{
    [Collection("Excel")]
    public class RuleTests
    {
        readonly Excel excel;
        public RuleTests(Excel excel) { this.excel = excel; }

        [Fact]
        public void ExcelUtility_clears_the_last_result_as_wide_as_the_new_columns_and_writes_headers_and_rows_under_the_cell()
        {
            var app = new Microsoft.Office.Interop.Excel.Application();
            var book = app.Workbooks.Add();
            var sheet = book.Worksheets[0];
            // The old values mark which cells the next print clears and which it leaves alone.
            foreach (var cell in new[] { "C3", "D3", "E3", "C4", "D4", "E4", "C5", "C6" }) sheet.Range[cell].Value = "old";
            var printer = new ExcelUtility(sheet, sheet.Range["C3"], book);

            printer.PrintColumns(new[] { "Serie", "Folio" });
            // From PrintColumns until Finish, screen updating, events, the status bar and
            // automatic calculation are all off.
            Assert.False(app.ScreenUpdating || app.EnableEvents || app.DisplayStatusBar || app.Calculation == XlCalculation.xlCalculationAutomatic);
            // With skipFirst, the first value (7) is dropped, so this row becomes F, 101.
            printer.Print(new List<object[]> { new object[] { 7, "F", 101 } }, skipFirst: true);
            // The second Print continues below the first, at row 5.
            printer.Print(new List<object[]> { new object[] { "NC", 15 } });
            printer.Finish();

            // Finish switches all four host settings back on.
            Assert.True(app.ScreenUpdating && app.EnableEvents && app.DisplayStatusBar && app.Calculation == XlCalculation.xlCalculationAutomatic);
            var block = (object[,])sheet.Range["C3:E6"].Value;
            // Clearing covers only the new columns C:D down the old result. C6 becomes null while
            // E3 and E4 keep "old", and E5 was never set. Numbers come back as doubles.
            Assert.Equal(new object[] { "Serie", "Folio", "old", "F", 101.0, "old", "NC", 15.0, null, null, null, null }, block.Cast<object>());
            // Headers are bold and data rows are not.
            Assert.True(sheet.Range["D3"].Font.Bold && !sheet.Range["D4"].Font.Bold);
        }

        [Fact]
        public void Filter_controls_check_their_input_keep_picked_dates_and_the_field_selector_finds_and_removes_a_section()
        {
            var dates = new DateRange();
            var rfc = new RFCRange();
            var document = new Document();
            var type = new DocumentType();
            type.TipoComprobanteItems.Add("Documento Bancario");
            var valid = new List<bool>();
            var captions = Messages(() =>
            {
                // A range of a single day is valid.
                DialogTests.Dates(dates, 1, 1);
                valid.Add(dates.IsValidInput());
                // An unchecked RFC filter is valid with empty boxes.
                valid.Add(rfc.IsValidInput());
                Find<CheckBox>(rfc, "chbRFC").Checked = true;
                Find<TextBox>(rfc, "tbRFCFinal").Text = "ZZZ";
                // Only the final RFC given: invalid, and captioned "RFC Emisor/Receptor".
                valid.Add(rfc.IsValidInput());
                Find<TextBox>(rfc, "tbRFCInicial").Text = "AAA";
                valid.Add(rfc.IsValidInput());
                Find<CheckBox>(document, "chbDocument").Checked = true;
                Find<TextBox>(document, "tbSerie").Text = "F";
                // A series without a folio is invalid and captioned "Documentos". Adding the folio
                // makes it valid.
                valid.Add(document.IsValidInput());
                Find<TextBox>(document, "tbFolio").Text = "101";
                valid.Add(document.IsValidInput());
                // The type control with one added item is rejected under "Tipo Documento".
                valid.Add(type.IsValidInput());
            });
            Assert.Equal(new[] { true, true, false, true, false, true, false }, valid);
            Assert.Equal(new[] { "RFC Emisor/Receptor", "Documentos", "Tipo Documento" }, captions);
            Assert.Equal(("AAA", "ZZZ", true, "F", "101"), (rfc.FilterData.InitialRFC, rfc.FilterData.FinalRFC, rfc.FilterData.Enable, document.FilterData.Series, document.FilterData.Number));

            // Dates picked under a culture whose short date is month-first and unpadded stay when their boxes lose focus.
            var culture = CultureInfo.CurrentCulture;
            // Under en-US the short date is month-first, so day and month can swap if a box
            // reparses its own text.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            DialogTests.Dates(dates, 5, 20);
            // Invoking the protected OnLeave by reflection stands for each box losing focus.
            foreach (var box in new[] { "tbFechaInicial", "tbFechaFinal" })
                typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find<TextBox>(dates, box), new object[] { EventArgs.Empty });
            CultureInfo.CurrentCulture = culture;
            // Days 5 and 20 stay days of March 2024 after the boxes lose focus.
            Assert.Equal((new DateTime(2024, 3, 5), new DateTime(2024, 3, 20)), (dates.FilterData.InitialDate, dates.FilterData.FinalDate));

            // A section of the field selector is found by its key and shows its header; removing it removes its fields.
            var selector = new DocumentFieldSelector();
            var fields = Find<ListView>(selector, "lvCamposDisponibles");
            // The key "Mov" names the group, and "Movimientos" is the header shown.
            selector.FillListViewSectionByName("Mov", "Movimientos", new[] { new Schema.TagDomain { Name = "Cuenta" }, new Schema.TagDomain { Name = "Folio" } });
            Assert.Equal("Movimientos", fields.Groups["Mov"]?.Header);
            selector.RemoveGroupList("Mov");
            // Removing the group also removes both of its items.
            Assert.Equal(0, fields.Items.Count);
        }

        /// <summary>frmCFDI's filters: the company's role, "Todos" (which leaves out payments and payroll)
        /// and each concept mode (product code range, 8-digit SAT key range, SAT key that contains the value).</summary>
        [Theory]
        [InlineData(0, 0, -1, "", "", "F|101 F|102 NC|15")]
        [InlineData(1, 1, -1, "", "", "A|778")]
        [InlineData(0, 0, 0, "LAP-01", "NC-01", "F|101 NC|15")]
        [InlineData(0, 0, 1, "80101500", "80101599", "F|102")]
        [InlineData(0, 0, 2, "8111", "", "F|101")]
        public void Facturas_filters_by_role_voucher_type_and_concept_mode(int role, int voucher, int concept, string from, string to, string expected)
        {
            excel.Host.Execute("select A30");
            Assert.Empty(excel.Open(new frmCFDI(), f =>
            {
                Find<DateTimePicker>(f, "dtpFechaIni").Value = new DateTime(2024, 3, 1);
                Find<DateTimePicker>(f, "dtpFechaFin").Value = new DateTime(2024, 3, 31);
                Find<ComboBox>(f, "cmbEmitRecib").SelectedIndex = role;
                Find<ComboBox>(f, "cmbTipoComprobante").SelectedIndex = voucher;
                // A concept value of -1 leaves the concept filter off.
                if (concept >= 0)
                {
                    Find<CheckBox>(f, "chkFiltroConcepto").Checked = true;
                    Find<ComboBox>(f, "cmbConceptoTipo").SelectedIndex = concept;
                    Find<TextBox>(f, "txtConceptoIni").Text = from;
                    Find<TextBox>(f, "txtConceptoFin").Text = to;
                }
                DialogTests.Choose(f, "Serie", "Folio");
            }));
            // The header row is skipped, and each remaining row is joined as Serie|Folio.
            Assert.Equal(expected, string.Join(" ", excel.Rows("A30", 2).Skip(1)));
            // Writing the result restores screen updating.
            Assert.True(excel.Host.Application.ScreenUpdating);
        }
    }
}
