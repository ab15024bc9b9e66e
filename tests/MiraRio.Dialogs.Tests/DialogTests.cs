/*
 * Drives the add-in's dialogs inside Excel through the shared Excel fixture. Each test selects a
 * start cell, then opens a dialog with a fill action that sets its filter controls and chooses
 * fields. Pressing Aceptar follows, and the test checks the captions of any message boxes raised
 * and the rows written from that cell. A rejected input shows a box captioned with the area at
 * fault, and the dialog stays open until the fixture closes it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MiraRio.Dialogs.Tests.Excel;

namespace MiraRio.Dialogs.Tests
{
    /// <summary>
    /// Joins the "Excel" collection, so every test here shares the one Excel instance that
    /// ExcelCollection provides.
    /// </summary>
    [Collection("Excel")]
    public class DialogTests
    {
        readonly Excel excel;
        public DialogTests(Excel excel) { this.excel = excel; }

        /// <summary>
        /// Moves each field from the available list to the chosen list by selecting it and clicking
        /// the right-arrow button, so the order of fields becomes the column order. First throws
        /// when the dialog does not offer a field.
        /// </summary>
        internal static void Choose(Form dialog, params string[] fields)
        {
            var available = Find<ListView>(dialog, "lvCamposDisponibles");
            foreach (var field in fields)
            {
                var item = available.Items.Cast<ListViewItem>().First(i => i.Text == field);
                item.Selected = item.Focused = true;
                Find<Button>(dialog, "btnMoverDerecha").PerformClick();
            }
        }

        [Fact]
        public void Facturas_writes_the_chosen_fields_of_the_invoices_that_pass_the_filters()
        {
            // The selected cell is where the dialog writes, and where Rows later reads from.
            excel.Host.Execute("select C3");
            var messages = excel.Open(new frmCFDI(), f =>
            {
                Find<DateTimePicker>(f, "dtpFechaIni").Value = new DateTime(2024, 3, 1);
                Find<DateTimePicker>(f, "dtpFechaFin").Value = new DateTime(2024, 3, 31);
                Find<ComboBox>(f, "cmbTipoComprobante").SelectedIndex = 1;
                Find<CheckBox>(f, "chkFiltroRFC").Checked = true;
                Find<TextBox>(f, "txtRFCIni").Text = Find<TextBox>(f, "txtRFCFin").Text = "PLA150301QX2";
                Choose(f, "Folio", "Total");
            });
            Assert.Empty(messages);
            // A header row comes first, then one row per invoice that passes the date,
            // voucher-type and RFC filters.
            Assert.Equal(new[] { "Folio|Total", "101|29580", "102|7466.66" }, excel.Rows("C3", 2));
            // With no fields chosen, the dialog shows "Campos a Imprimir" and writes nothing.
            Assert.Equal(new[] { "Campos a Imprimir" }, excel.Open(new frmCFDI(), f => { }));
            // Without the storage server the query fails: the dialog says so and stays open.
            Assert.Equal(new[] { "Factura" }, excel.WithoutServer(() => excel.Open(new frmCFDI(), f => Choose(f, "Folio"))));
        }
    
        /// <summary>
        /// Sets both pickers of a date range control; the month defaults to March 2024.
        /// </summary>
        internal static void Dates(Control range, int fromDay, int toDay, int month = 3)
        {
            Find<DateTimePicker>(range, "dtpFechaInicial").Value = new DateTime(2024, month, fromDay);
            Find<DateTimePicker>(range, "dtpFechaFinal").Value = new DateTime(2024, month, toDay);
        }

        [Fact]
        public void Pagos_writes_a_row_per_related_document_of_the_payments_in_the_range_and_checks_the_dates()
        {
            excel.Host.Execute("select E10");
            Action<Form, int> fill = (f, toDay) =>
            {
                Dates(Find<Control>(f, "dateRangeFilter"), 1, toDay);
                Find<CheckBox>(f, "chbRFC").Checked = true;
                Find<TextBox>(f, "tbRFCInicial").Text = Find<TextBox>(f, "tbRFCFinal").Text = "PLA150301QX2";
                Choose(f, "Folio", "DR Folio");
            };
            // A start day after the end day (31 to 1) is rejected with "Rango de Fechas".
            Assert.Equal(new[] { "Rango de Fechas" }, excel.Open(new frmPayments(), f => { fill(f, 31); Dates(Find<Control>(f, "dateRangeFilter"), 31, 1); }));
            Assert.Empty(excel.Open(new frmPayments(), f => fill(f, 31)));
            // One row per related document: payment 20 relates to documents 101 and 102.
            Assert.Equal(new[] { "Folio|DR Folio", "20|101", "20|102" }, excel.Rows("E10", 2));
            // With the server stopped, the box is captioned "Pago".
            Assert.Equal(new[] { "Pago" }, excel.WithoutServer(() => excel.Open(new frmPayments(), f => fill(f, 31))));
        }

        [Fact]
        public void Nomina_writes_the_payroll_of_the_employees_in_the_range_and_checks_both_ends_of_the_range()
        {
            excel.Host.Execute("select B20");
            Action<Form, string> fill = (f, to) =>
            {
                Dates(Find<Control>(f, "dateRangeFilter"), 1, 31);
                Find<CheckBox>(f, "chbRFC").Checked = true;
                Find<TextBox>(f, "tbRFCInicial").Text = "ROLM850312QW4";
                Find<TextBox>(f, "tbRFCFinal").Text = to;
                Choose(f, "Folio", "Código Empleado");
            };
            // An empty end RFC is rejected with "RFC Emisor/Receptor".
            Assert.Equal(new[] { "RFC Emisor/Receptor" }, excel.Open(new frmPayrolls(), f => fill(f, "")));
            Assert.Empty(excel.Open(new frmPayrolls(), f => fill(f, "ROLM850312QW4")));
            // Using the same RFC at both ends leaves one employee.
            Assert.Equal(new[] { "Folio|Código Empleado", "1|E001" }, excel.Rows("B20", 2));
        }

        [Fact]
        public void Bancos_writes_the_bank_documents_of_one_kind_and_account_through_the_SDK_session_and_checks_the_fields()
        {
            excel.Host.Execute("select H1");
            Action<Form> filters = f =>
            {
                Dates(Find<Control>(f, "dateRangeFilter"), 1, 31, 1);
                Find<CheckBox>(f, "chbDoctoBancario").Checked = true;
                Find<ComboBox>(f, "cbDocumentoDe").SelectedItem = "Egresos";
                Find<ComboBox>(f, "cbCuentaBancaria").SelectedItem = "BAN01 - Banco del Norte 0123";
            };
            // Filters set but no fields chosen: "Campos a Imprimir".
            Assert.Equal(new[] { "Campos a Imprimir" }, excel.Open(new frmBankDocuments(), filters));
            Assert.Empty(excel.Open(new frmBankDocuments(), f => { filters(f); Choose(f, "Folio", "Documento de"); }));
            // Only document 201 is an Egresos on BAN01 in January.
            Assert.Equal(new[] { "Folio|Documento de", "201|Egresos" }, excel.Rows("H1", 2));
        }

        [Fact]
        public void Contabilidad_writes_the_movements_of_a_journal_type_in_an_account_range_and_checks_the_number_range()
        {
            excel.Host.Execute("select K1");
            Action<Form> fill = f =>
            {
                Find<ComboBox>(f, "cmbTipoDocumento").SelectedIndex = 1;
                Dates(Find<Control>(f, "dateRangeFilter"), 1, 29, 2);
                Find<ComboBox>(f, "cmbTipoPoliza").SelectedItem = "Ingresos";
                Find<CheckBox>(f, "chkCuentas").Checked = true;
                Find<ComboBox>(f, "cmbTipoCuenta").SelectedItem = "Algunas";
                Find<MaskedTextBox>(f, "mtbCuentaInicial").Text = "4101-00-000";
                Find<MaskedTextBox>(f, "mtbCuentaFinal").Text = "5101-00-000";
                Find<CheckBox>(f, "chkAsociaciones").Checked = true;
                Choose(f, "Folio", "Cuenta", "UUID relacionado movimiento");
            };
            // Checking chkFolio with no number entered is rejected with "Folio de póliza".
            Assert.Equal(new[] { "Folio de póliza" }, excel.Open(new frmJournalAndMovements(), f => { fill(f); Find<CheckBox>(f, "chkFolio").Checked = true; }));
            Assert.Empty(excel.Open(new frmJournalAndMovements(), fill));
            // Three columns are read. The 4101-00-000 movement of entry 2 gives one row for each
            // of its two linked UUIDs.
            Assert.Equal(new[] { "Folio|Cuenta|UUID relacionado movimiento", "2|4101-00-000|5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C62", "2|4101-00-000|5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C63" }, excel.Rows("K1", 3));
        }
    }
}
