/*
 * Gathers the date, RFC and serie/folio filters plus the chosen fields, turns them into a list of
 * Schema.Filter with the fixed company and voucher-type filters, and sends one request to
 * HEManager with an ExcelUtility as its printer. When the form is shown, the active company is
 * looked up and InitializeCustomComponents fills the company boxes and the field selector. Aceptar
 * starts bgwSdkRequest, whose DoWork validates and disables the buttons through Invoke, runs
 * SubmitForm and then closes the form. RunWorkerCompleted restores the cursor and the buttons and
 * shows any error. F3Worksheet and F3Cell must be set before the form is shown, because they are
 * read only once, when excelUtility is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MiraRio.Core;
using MiraRio.Dialogs.Helpers;
using MiraRio.Dialogs.Utilities;
using MiraRio.Schema;

namespace MiraRio.Dialogs
{
    /// <summary>
    /// Nómina: the payroll CFDI that the active company issued, by payment date, employee RFC (the receiver) and
    /// serie/folio, with the chosen fields of the payroll catalogue, written into the sheet from the active cell.
    /// </summary>
    public partial class frmPayrolls : Form
    {
        /// <summary>
        /// Read only in InitializeCustomComponents; assigning them after the form is shown changes
        /// nothing.
        /// </summary>
        public Worksheet F3Worksheet { get; set; }
        public Range F3Cell { get; set; }

        /// <summary>
        /// Stays null until InitializeCustomComponents runs, and is passed to HEManager as the
        /// Printer.
        /// </summary>
        private ExcelUtility excelUtility;

        /// <summary>
        /// CheckForIllegalCrossThreadCalls is a static property of Control, so setting it here
        /// turns off the cross-thread check for every control in the process, not only for this
        /// form.
        /// </summary>
        public frmPayrolls()
        {
            InitializeComponent();
            // As in the other dialogs, SubmitForm reads the filters from the worker thread.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Any exception from here, for example when there is no active company, reaches the
        /// catches in frmPayrolls_Shown, which show it and close the form.
        /// </summary>
        private void InitializeCustomComponents()
        {
            var activeCompany = AddOpenCompaniesManager.CompanyActive;
            txtGUIDEmpresa.Text = activeCompany.Guid;
            txtRFCEmpresa.Text = activeCompany.RFC;
            dateRangeFilter.ModifyTitle("Rango de Fechas de Pago");

            // The document list also holds a few tags of the invoice catalogue: each description is listed once.
            var documents = TagDomain.PayrollDocumentFields.GroupBy(x => x.Description).Select(x => x.First());
            documentFieldSelector.FillListViewSection("Documentos", "Documentos", TagDomainHelper.SetOrder(documents, 1), 1);
            documentFieldSelector.FillListViewSection("Movimientos", "Movimientos Nómina", TagDomainHelper.SetOrder(TagDomain.PayrollConceptFields, 2), 1);

            excelUtility = new ExcelUtility(F3Worksheet, F3Cell, null);
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // The query runs on bgwSdkRequest so the form's thread stays free; DoWork disables
            // both buttons only after validation passes.
            bgwSdkRequest.RunWorkerAsync();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            // Esc also ends up here, because btnCancelar is the form's CancelButton and Esc clicks
            // it.
            Close();
        }

        #region Events

        private void documentFieldSelector_Enter(object sender, EventArgs e)
        {
            // Enter inside the selector moves a field; it must not also press Aceptar.
            AcceptButton = null;
        }

        private void documentFieldSelector_Leave(object sender, EventArgs e)
        {
            // Restores the default button, so Enter submits the form again once focus is outside
            // the selector.
            AcceptButton = btnAceptar;
        }

        private void frmPayrolls_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                AddOpenCompaniesManager.GetGuid();
                InitializeCustomComponents();
            }
            catch (ArgumentException)
            {
                // An ArgumentException from either call gets the message that only SQL databases
                // are supported, and any other exception shows its own text; in both cases the
                // form closes before any query can run.
                MessageBox.Show("Las funciones de BriteVex® Hoja Electrónica del ADD solo estarán disponibles para ADD en base de datos SQL.", "Empresa activa.");
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Empresa activa.");
                Close();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private bool ValidateFormInput()
        {
            // && stops at the first filter that fails, checking in order dates, RFC range,
            // document, then fields.
            return dateRangeFilter.IsValidInput() && rfcRangeFilter.IsValidInput() && documentFilter.IsValidInput() && documentFieldSelector.IsValidInput();
        }

        /// <summary>
        /// Payroll vouchers (N) issued by the company (RFC Emisor) with a payment date in the range; the RFC range is
        /// the employees' (RFC Receptor).
        /// </summary>
        private void SubmitForm()
        {
            var selectedFields = documentFieldSelector.SelectedItems;
            // Each selected description is mapped back through TagDomain.PayrollAll; a description
            // with no entry there makes First throw, and the exception reaches RunWorkerCompleted
            // as e.Error. The tags keep the order of the selection, so DocumentFields and Columns
            // line up index by index.
            var selectedTags = selectedFields.Select(item => TagDomain.PayrollAll.First(x => x.Description == item)).ToList();
            var dates = dateRangeFilter.FilterData;
            var rfcFilter = rfcRangeFilter.FilterData;
            var docFilter = documentFilter.FilterData;

            // The payment-date filter uses O = 2, the two-value range code, so 1 to 31 January
            // 2024 becomes the pair "01/01/2024", "31/01/2024". The voucher-type and issuer RFC
            // filters are always sent, which limits the results to payroll vouchers of the company
            // shown in txtRFCEmpresa.
            var filters = new List<Schema.Filter>
            {
                new Schema.Filter { Tag = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PayrollDocumentFields), MultipleValue = new List<string> { dates.InitialDate.ToString("dd/MM/yyyy"), dates.FinalDate.ToString("dd/MM/yyyy") }, O = 2 },
                new Schema.Filter { Tag = TagDomain.ConvertFromEntry("Tipo Comprobante", TagDomain.PayrollDocumentFields), Value = VoucherType.N.ToString() },
                new Schema.Filter { Tag = TagDomain.ConvertFromEntry("RFC Emisor", TagDomain.PayrollDocumentFields), Value = txtRFCEmpresa.Text, O = 0 }
            };
            if (rfcFilter.Enable)
            {
                // The employee RFC range is added only when its filter is enabled, with the same
                // range code as the dates.
                filters.Add(new Schema.Filter { Tag = TagDomain.ConvertFromEntry("RFC Receptor", TagDomain.PayrollDocumentFields), MultipleValue = new List<string> { rfcFilter.InitialRFC, rfcFilter.FinalRFC }, O = 2 });
            }
            if (docFilter.Enable)
            {
                // A blank serie is left out. Folio is added whenever the document filter is
                // enabled, with whatever Number holds.
                if (!string.IsNullOrWhiteSpace(docFilter.Series))
                {
                    filters.Add(new Schema.Filter { Tag = TagDomain.ConvertFromEntry("Serie", TagDomain.PayrollDocumentFields), Value = docFilter.Series });
                }
                filters.Add(new Schema.Filter { Tag = TagDomain.ConvertFromEntry("Folio", TagDomain.PayrollDocumentFields), Value = docFilter.Number });
            }

            // This runs on the worker thread and writes the rows through excelUtility. An
            // exception thrown here ends DoWork and reaches RunWorkerCompleted.
            new HEManager { ServerURL = SaciServerEP.getServer }.GetAllDataInGeneralWithPrinter(new AddQueryInfoRequest
            {
                AddCompanyId = Guid.Parse(txtGUIDEmpresa.Text),
                SpecificFilters = filters,
                DocumentFields = selectedTags,
                Columns = selectedFields,
                Printer = excelUtility
            });
        }

        /// <summary>
        /// When validation fails, DoWork returns early and RunWorkerCompleted still runs with no
        /// error.
        /// </summary>
        private void BgwSdkRequest_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Validation, the buttons and Close run on the form's thread (Invoke).
            if (!(bool)Invoke((Func<bool>)ValidateFormInput))
                return;

            Invoke((Action)(() =>
            {
                btnAceptar.Enabled = false;
                btnCancelar.Enabled = false;
            }));
            Cursor.Current = Cursors.WaitCursor;
            SubmitForm();
            // Reached only when SubmitForm returns normally; after an exception the form stays
            // open, so the error can be shown and the buttons enabled again.
            Invoke((Action)Close);
        }

        private void BgwSdkRequest_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            btnAceptar.Enabled = true;
            btnCancelar.Enabled = true;
            // e.Error carries any exception from DoWork, including those thrown by SubmitForm or
            // the service call.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message, Text);
        }

        #endregion
    }
}
