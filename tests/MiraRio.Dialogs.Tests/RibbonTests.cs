/*
 * Drives the ribbon of the loaded add-in through the shared Excel fixture: select a cell, press a
 * button by its label, and fill the form that opens through a callback. Each test then compares
 * the captions the press returns and the rows written from the selected cell. PressAs registers a
 * company and a system in the static AddOpenCompaniesManager and enables a button for one press,
 * then undoes all of it in a finally block. Tests that change the active index or a company's
 * ProviderError also restore them, because every test in the collection shares that static state.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using MiraRio.Addin;
using MiraRio.Core;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using Xunit;
using static MiraRio.Dialogs.Tests.DialogTests;
using static MiraRio.Dialogs.Tests.Excel;

namespace MiraRio.Dialogs.Tests
{
    /// <summary>
    /// The ribbon of the add-in that the host started: its buttons pressed on the host as a user presses them.
    /// </summary>
    [Collection("Excel")]
    public class RibbonTests
    {
        /// <summary>
        /// Caption the press returns when a handler refuses to open its dialog: with no workbook
        /// open, with active index 0, and for Comercial when the model lacks the commercial system.
        /// </summary>
        const string Caption = "Hoja Electrónica del ADD";
        readonly Excel excel;
        public RibbonTests(Excel excel) { this.excel = excel; }

        static rbnBriteVex_ZALVARIA Ribbon => Globals.Ribbons.Ribbon1;

        /// <summary>
        /// Presses a button that the designer leaves disabled as if it were enabled, with the company active and the
        /// system among those of its model.
        /// </summary>
        List<string> PressAs(RibbonButton button, CompanyInitiator company, SystemName system, Action<Form> fill)
        {
            // Saved so the finally block can put back the index that the other tests expect.
            int active = AddOpenCompaniesManager.CompanyActiveIndex;
            AddOpenCompaniesManager.Companies.Add(company);
            // After the Add, Count is the one-based position of the new company. For example, with
            // four companies the fifth gets position 5, which makes it the active one.
            AddOpenCompaniesManager.CompanyActiveIndex = AddOpenCompaniesManager.Companies.Count;
            AddOpenCompaniesManager.Systems.Add(system);
            button.Enabled = true;
            // The finally block undoes every change even when Press or the fill callback throws,
            // in reverse order of the setup.
            try { return excel.Press(button.Label, fill); }
            finally
            {
                button.Enabled = false;
                AddOpenCompaniesManager.Systems.Remove(system);
                AddOpenCompaniesManager.Companies.Remove(company);
                AddOpenCompaniesManager.CompanyActiveIndex = active;
            }
        }

        [Fact]
        public void Facturas_opens_its_dialog_once_the_add_in_has_its_companies_and_writes_the_rows_at_the_active_cell()
        {
            // Once the add-in has loaded its companies, these groups are visible.
            Assert.True(Ribbon.grpCFDI.Visible && Ribbon.grpDocumentos.Visible && Ribbon.grpAyuda.Visible);
            // Rows are written from the active cell, so P5 becomes the top-left of the result.
            excel.Host.Execute("select P5");
            Assert.Equal(new[] { "Factura" }, excel.Press("Facturas", f =>
            {
                Find<DateTimePicker>(f, "dtpFechaIni").Value = new DateTime(2024, 3, 1);
                Find<DateTimePicker>(f, "dtpFechaFin").Value = new DateTime(2024, 3, 31);
                Choose(f, "Folio", "Total");
            }));
            // Rows reads two columns downward from P5: the header, then one row per matching
            // document.
            Assert.Equal(new[] { "Folio|Total", "101|29580", "102|7466.66", "15|580" }, excel.Rows("P5", 2));
        }

        [Fact]
        public void Handlers_check_the_sheet_the_storage_the_active_company_and_the_system_of_the_model()
        {
            // Kept so the finally block can clear the flag on this same object.
            var company = AddOpenCompaniesManager.CompanyActive;
            // Nóminas stays disabled as the designer leaves it, so pressing it shows nothing.
            Assert.Empty(excel.Press("Nóminas"));
            try
            {
                // With the workbook closed there is no sheet to write on, so Facturas is refused.
                excel.Host.Execute("close");
                Assert.Equal(new[] { Caption }, excel.Press("Facturas"));
                // A workbook is needed again for the checks that follow.
                excel.Host.Application.Workbooks.Add();
                // A provider error on the active company makes Pagos report the active company
                // instead of opening.
                company.ProviderError = true;
                Assert.Equal(new[] { "Empresa activa." }, excel.Press("Pagos"));
                company.ProviderError = false;
                // Index 0 matches no one-based position.
                AddOpenCompaniesManager.CompanyActiveIndex = 0;
                Assert.Equal(new[] { Caption }, excel.Press("Facturas"));
                AddOpenCompaniesManager.CompanyActiveIndex = 1;
                // The button is enabled, but SistemaComercial is not among the systems, so the
                // press is still refused.
                Ribbon.btnComercial.Enabled = true;
                Assert.Equal(new[] { Caption }, excel.Press("Comercial"));
            }
            finally
            {
                // Reopens a workbook only if the test stopped between the close and the Add.
                if (excel.Host.Application.ActiveSheet == null) excel.Host.Application.Workbooks.Add();
                company.ProviderError = false;
                AddOpenCompaniesManager.CompanyActiveIndex = 1;
                Ribbon.btnComercial.Enabled = false;
            }
        }

        [Fact]
        public void Comercial_writes_the_chosen_fields_of_a_models_documents_in_a_client_range_and_checks_the_range()
        {
            // The company starts with only a Path. The press fills in Alias and RFC, which the
            // last assertion checks.
            var company = new CompanyInitiator { Path = @"C:\Compac\Empresas\adMiraRio" };
            excel.Host.Execute("select M1");
            // The two presses differ only in the final client, which isolates the range check.
            Action<Form, string> fill = (f, to) =>
            {
                var models = Find<ComboBox>(f, "cmbDocumentoModelo");
                models.SelectedIndex = models.FindStringExact("Factura");
                Find<ComboBox>(f, "cmbConcepto").SelectedIndex = 1;
                Dates(Find<Control>(f, "dateRangeFilter"), 1, 31);
                Find<CheckBox>(f, "chkClientes").Checked = true;
                Find<TextBox>(f, "txtClienteFinal").Text = to;
                Choose(f, "Folio", "IVA");
            };
            // An empty final client makes the handler show a second message captioned "Clientes"
            // and write nothing. The second press, with C001, succeeds.
            Assert.Equal(new[] { "Comercial - documentos", "Clientes" }, PressAs(Ribbon.btnComercial, company, SystemName.SistemaComercial, f => fill(f, "")));
            Assert.Equal(new[] { "Comercial - documentos" }, PressAs(Ribbon.btnComercial, company, SystemName.SistemaComercial, f => fill(f, "C001")));
            Assert.Equal(new[] { "Folio|IVA", "101|4080", "102|1280" }, excel.Rows("M1", 2));
            Assert.Equal(("MIRARIO", "CMR180512KT3"), (company.Alias, company.RFC));
        }

        [Fact]
        public void Nominas_writes_the_chosen_fields_of_a_period_types_receipts_in_an_employee_range_and_checks_the_dates()
        {
            // A payroll company given by Alias and three Other strings; its RFC is filled in by
            // the press.
            var company = new CompanyInitiator { Alias = "nmMiraRio", Other = new[] { "127.0.0.1", "sa", "" } };
            excel.Host.Execute("select S1");
            Action<Form, int, int> fill = (f, from, to) =>
            {
                Dates(Find<Control>(f, "dateRangeFilter"), from, to);
                var types = Find<ComboBox>(f, "cmbTipoPeriodo");
                types.SelectedIndex = types.FindStringExact("Quincenal");
                Find<CheckBox>(f, "chkEmpleados").Checked = true;
                Find<ComboBox>(f, "cmbEmpleadoFinal").SelectedIndex = 1;
                Choose(f, "Código Empleado", "Total Deducciones");
            };
            // A range from day 31 to day 1 is reversed, so a "Rango de Fechas" message follows the
            // dialog and nothing is written.
            Assert.Equal(new[] { "Nóminas - recibos", "Rango de Fechas" }, PressAs(Ribbon.btnNominas, company, SystemName.SistemaNominas, f => fill(f, 31, 1)));
            Assert.Equal(new[] { "Nóminas - recibos" }, PressAs(Ribbon.btnNominas, company, SystemName.SistemaNominas, f => fill(f, 1, 31)));
            // Two employees match the Quincenal receipts of the valid range.
            Assert.Equal(new[] { "Código Empleado|Total Deducciones", "E001|1030.8", "E002|450.3" }, excel.Rows("S1", 2));
            Assert.Equal("CMR180512KT3", company.RFC);
        }
    }
}
