/*
 * Runs a query dialog for payment documents of the active company and writes the results to an
 * Excel worksheet. When the form is shown it loads the company GUID and RFC, fills the field
 * selector from configured and grouped payment tags, and builds an ExcelUtility from the
 * worksheet, cell and workbook properties. Aceptar starts a background worker that validates input
 * on the form's thread. The worker then turns the filter controls into Schema.Filter entries plus
 * the chosen tags and sends them to HEManager, which prints through excelUtility. The form closes
 * after a successful run, and errors are shown when the worker completes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraRio.Core;
using MiraRio.Core.Framework.Utilities;
using MiraRio.Dialogs.Helpers;
using MiraRio.Dialogs.Utilities;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using SDKCONTPAQNGLib;
using Microsoft.Office.Interop.Excel;
using MiraRio.Schema.Framework.Interfaces;
using System.Linq;

namespace MiraRio.Dialogs
{
    public partial class frmPayments : Form
    {
        public FilterDocumentModel Filter { get; set; }
        /// <summary>
        /// The worksheet, cell and workbook are read by InitializeCustomComponents when the form is
        /// shown, so callers must set them before showing the form.
        /// </summary>
        public Worksheet F3Worksheet { get; set; }
        public Range F3Cell { get; set; }
        public Workbook WorkBook { get; set; }

        public TSdkSesion AddInSession = null;

        /// <summary>
        /// Created in the Shown handler and passed as the Printer of the query request, so the
        /// query results are written through it.
        /// </summary>
        private ExcelUtility excelUtility;

        public frmPayments()
        {
            InitializeComponent();
            // Cross-thread checks are disabled because SubmitForm reads the filter controls from
            // the background worker thread.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Called from the Shown handler after AddOpenCompaniesManager.GetGuid returns; any
        /// exception thrown here is caught there and closes the form.
        /// </summary>
        private void InitializeCustomComponents()
        {
            var activeCompany = AddOpenCompaniesManager.CompanyActive;
            txtGUIDEmpresa.Text = activeCompany.Guid;
            txtRFCEmpresa.Text = activeCompany.RFC;
            txtGUIDEmpresa.Focus();

            InitializeDocumentFieldSelectorComponent();

            // Index 0 selects Emitidos, which SubmitForm maps to RfcType.Invoiced; Pagos is the
            // only voucher type offered, so its first letter P becomes the voucher code.
            documentTypeFilter.EstadoDocumentoItems.AddRange(new object[] { "Emitidos", "Recibidos" });
            documentTypeFilter.EstadoDocumentoIndice = 0;
            documentTypeFilter.TipoComprobanteItems.AddRange(new object[] { "Pagos" });
            documentTypeFilter.TipoComprobanteIndice = 0;

            excelUtility = new ExcelUtility(F3Worksheet, F3Cell, WorkBook);
        }

        /// <summary>
        /// Builds the selector sections in order: configured fields first with order 1, only when
        /// any are configured, then the remaining payment tags split by Grouper into sections
        /// ordered 2 to 7.
        /// </summary>
        private void InitializeDocumentFieldSelectorComponent()
        {
            var tags = TagDomain.PaymentFields;

            var configuredFields = F3ConfigurationFields.GetConfiguredFields("Pagos");
            var configuredFieldTagDomain = GetTagDomain(configuredFields);

            if (configuredFields != null && configuredFields.Count > 0)
            {
                documentFieldSelector.FillListViewSection("Campos Principales", "Campos Principales", configuredFieldTagDomain, 1);
            }

            // Tags already listed as configured fields are removed by Name, so no field appears in
            // two sections.
            var others = tags.Where(p => !configuredFieldTagDomain.Any(p2 => p2.Name == p.Name));

            var complementoPago = others.Where(x => x.Grouper.Equals("Complemento Pago"));
            documentFieldSelector.FillListViewSection("Complemento Pago", "Complemento Pago", TagDomainHelper.SetOrder(complementoPago, 2), 1);

            var relatedDocuments = others.Where(x => x.Grouper.Equals("Documento Relacionado"));
            documentFieldSelector.FillListViewSection("Documento Relacionado", "Documento Relacionado", TagDomainHelper.SetOrder(relatedDocuments, 3), 1);

            // Catch-all section that excludes the five groupers given their own sections, so each
            // remaining tag lands in one section only.
            var restOfDocs = others.Where(x => !x.Grouper.Equals("Documento Relacionado") && !x.Grouper.Equals("Complemento Pago") && !x.Grouper.Equals("DR Impuesto Retenido") && !x.Grouper.Equals("DR Impuesto Trasladado") && !x.Grouper.Equals("Totales Pago"));
            documentFieldSelector.FillListViewSection("Documentos", "Documentos", TagDomainHelper.SetOrder(restOfDocs, 4), 1);

            var impRetenido = others.Where(x => x.Grouper.Equals("DR Impuesto Retenido"));
            documentFieldSelector.FillListViewSection("DR Impuesto Retenido", "DR Impuesto Retenido", TagDomainHelper.SetOrder(impRetenido, 5), 1);

            var imptrasladado = others.Where(x => x.Grouper.Equals("DR Impuesto Trasladado"));
            documentFieldSelector.FillListViewSection("DR Impuesto Trasladado", "DR Impuesto Trasladado", TagDomainHelper.SetOrder(imptrasladado, 6), 1);

            var totalesPago = others.Where(x => x.Grouper.Equals("Totales Pago"));
            documentFieldSelector.FillListViewSection("Totales Pago", "Totales Pago", TagDomainHelper.SetOrder(totalesPago, 7), 1);
        }

        /// <summary>
        /// Resolves each configured entry against the payment, associated-document and related-CFDI
        /// tag lists; entries that ConvertFromEntry cannot match are dropped, and the rest keep the
        /// configured order.
        /// </summary>
        private List<TagDomain> GetTagDomain(List<string> configuredFields)
        {
            var configuredFieldTagDomain = new List<TagDomain>();
            var generalTagDomains = new List<TagDomain>();

            generalTagDomains.AddRange(TagDomain.PaymentFields);
            generalTagDomains.AddRange(TagDomain.PaymentAsocDocFields);
            generalTagDomains.AddRange(TagDomain.RelatedCfdiFields);

            configuredFields.ForEach(x =>
            {
                TagDomain tag = TagDomain.ConvertFromEntry(x, generalTagDomains);
                if (tag != null)
                {
                    configuredFieldTagDomain.Add(tag);
                }
            });

            return configuredFieldTagDomain;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // The worker validates input and disables the buttons itself; calling this while the
            // worker is still busy makes RunWorkerAsync throw InvalidOperationException.
            bgwSdkRequest.RunWorkerAsync();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Events

        /// <summary>
        /// Clearing AcceptButton while the selector has focus lets Enter act inside the selector
        /// instead of starting the query; Leave restores it.
        /// </summary>
        private void documentFieldSelector_Enter(object sender, EventArgs e)
        {
            AcceptButton = null;
        }

        private void documentFieldSelector_Leave(object sender, EventArgs e)
        {
            AcceptButton = btnAceptar;
        }

        private void frmPayments_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // An ArgumentException here produces a message that these functions need an SQL
                // database, and any other exception shows its own message; both paths close the
                // form, and finally resets the cursor either way.
                AddOpenCompaniesManager.GetGuid();

                InitializeCustomComponents();
            }
            catch (ArgumentException)
            {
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

        /// <summary>
        /// Filter controls are checked first with short-circuit &amp;&amp;, so checking stops at
        /// the first control reporting invalid input; only after that are the GUID and RFC boxes
        /// checked, with the parsed GUID written back to guidAddGuid.
        /// </summary>
        private bool ValidateFormInput(ref Guid guidAddGuid)
        {
            bool valid = dateRangeFilter.IsValidInput() && rfcRangeFilter.IsValidInput() && documentFilter.IsValidInput() && documentFieldSelector.IsValidInput() && dateRangePayment.IsValidInput();

            if (!valid)
                return false;

            // TryParse sets the out value to Guid.Empty when the text does not parse, so the check
            // below rejects an unparsable string.
            Guid.TryParse(txtGUIDEmpresa.Text, out guidAddGuid);
            if (guidAddGuid == Guid.Empty)
            {
				var warningMessage = "Debe escribir un GUID válido.";
				var warningCaption = "GUID Empresa";
                txtGUIDEmpresa.Focus();
                MessageBox.Show(warningMessage, warningCaption);
                return false;
            }

            if (string.IsNullOrEmpty(txtRFCEmpresa.Text))
            {
				var warningMessage = "Debe escribir un RFC válido.";
				var warningCaption = "RFC Empresa";
                MessageBox.Show(warningMessage, warningCaption);

                txtRFCEmpresa.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the worker thread and reads the filter controls directly, producing one date
        /// filter, one voucher filter, and optional RFC, series and folio filters.
        /// </summary>
        private async System.Threading.Tasks.Task SubmitForm(Guid guidAddGuid)
        {
            var RFCFilter = rfcRangeFilter.FilterData;
            var DocFilter = documentFilter.FilterData;

            var selectedFields = documentFieldSelector.SelectedItems;
            // Only the first character of the selected voucher type is kept, e.g. Pagos gives P,
            // which VoucherTypeTranslator maps to a VoucherType.
            var voucherType = documentTypeFilter.TipoComprobante.ToString().Substring(0, 1);
            var relatedVoucherType = "N";
			// Emitidos marks the company as issuer, so the RFC filter below targets the other
			// party; any other state marks it as receiver.
			RfcType companyRole = documentTypeFilter.EstadoDocumento.ToString().Equals("Emitidos") ? RfcType.Invoiced : RfcType.Receiver;
			VoucherType voucher = VoucherTypeTranslator.ConvertFromEntryToVoucherType(voucherType);

            HEManager provider = new HEManager
            {
                ServerURL = SaciServerEP.getServer
            };

            // ---- Selected Tags
            List<TagDomain> selectedTags = new List<TagDomain>();
            foreach (var item in selectedFields)
            {
                // Each selected column description must match a Description in
                // TagDomain.AllFields; First throws InvalidOperationException when none matches,
                // and that exception ends the worker run.
                selectedTags.Add(TagDomain.AllFields.Where(x => x.Description == item).First());
            }

            // ---- Filters

            var filters = new List<Schema.Filter>();

            // Only the range next to the checked radio button is sent, formatted with two-digit
            // day and month first and a four-digit year.
            if (rbDocumentDate.Checked)
            {
                var tag = TagDomain.ConvertFromEntry("Fecha Comprobante", TagDomain.DocumentFields);
                filters.Add(new Schema.Filter { Tag = tag, MultipleValue = new List<string> { dateRangeFilter.InitialDate.ToString("dd/MM/yyyy"), dateRangeFilter.FinalDate.ToString("dd/MM/yyyy") }, O = 2 });
            }

            //Fecha de pago
            else
            {
                var tag = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PaymentComplementFields);
                filters.Add(new Schema.Filter { Tag = tag, MultipleValue = new List<string> { dateRangePayment.InitialDate.ToString("dd/MM/yyyy"), dateRangePayment.FinalDate.ToString("dd/MM/yyyy") }, O = 2 });
            }

            // A voucher other than N is sent as a single value; N is sent as a two-value filter
            // pairing P with relatedVoucherType.
            if (voucher.ToString() != "N")
            {
                var tag = TagDomain.ConvertFromEntry("Tipo Comprobante", TagDomain.DocumentFields);
                filters.Add(new Schema.Filter { Tag = tag, Value = voucher.ToString() });
            }
            else
            {
                var tag = TagDomain.ConvertFromEntry("Tipo Comprobante", TagDomain.DocumentFields);
                filters.Add(new Schema.Filter { Tag = tag, MultipleValue = new List<string> { "P", relatedVoucherType }, O = 3, I = 1 });
            }

            if (RFCFilter.Enable)
            {
                // Filters on the counterparty: RFC Receptor for issued documents, RFC Emisor for
                // received ones.
                var tag = TagDomain.ConvertFromEntry(companyRole == RfcType.Invoiced ? "RFC Receptor" : "RFC Emisor", TagDomain.PayrollDocumentFields);

                // Both bounds filled give a range filter; otherwise one bound is sent as a single
                // value, e.g. InitialRFC filled with FinalRFC blank sends InitialRFC alone.
                if (!string.IsNullOrWhiteSpace(RFCFilter.InitialRFC) && !string.IsNullOrWhiteSpace(RFCFilter.FinalRFC))
                {
                    filters.Add(new Schema.Filter { Tag = tag, MultipleValue = new List<string> { RFCFilter.InitialRFC, RFCFilter.FinalRFC }, O = 2 });
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(RFCFilter.InitialRFC))
                    {
                        filters.Add(new Schema.Filter { Tag = tag, Value = RFCFilter.InitialRFC });
                    }
                    else
                    {
                        filters.Add(new Schema.Filter { Tag = tag, Value = RFCFilter.FinalRFC });
                    }
                }
            }

            // Series and folio are checked separately, so filling both adds two filters that are
            // sent together.
            if (DocFilter.Enable)
            {
                if (!string.IsNullOrWhiteSpace(DocFilter.Series))
                {
                    var tag = TagDomain.ConvertFromEntry("Serie", TagDomain.DocumentFields);
                    filters.Add(new Schema.Filter { Tag = tag, Value = DocFilter.Series });
                }
                if (!string.IsNullOrWhiteSpace(DocFilter.Number))
                {
                    var tag = TagDomain.ConvertFromEntry("Folio", TagDomain.DocumentFields);
                    filters.Add(new Schema.Filter { Tag = tag, Value = DocFilter.Number });
                }
            }

            // The server query runs on a thread-pool task and Wait() blocks the calling background
            // worker until the sheet has been written through excelUtility; the Wait in DoWork
            // therefore finds an already completed task.
            System.Threading.Tasks.Task.Run(() =>
            provider.GetAllDataInGeneralWithPrinter(new AddQueryInfoRequest
            {
                AddCompanyId = guidAddGuid,
                SpecificFilters = filters,
                DocumentFields = selectedTags,
                Columns = selectedFields,
                Printer = excelUtility
            })
            ).Wait();
        }

        /// <summary>
        /// The controls are touched on the form's thread (Invoke); an error of the query reaches
        /// RunWorkerCompleted, which shows it.
        /// </summary>
        private void BgwSdkRequest_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // ValidateFormInput shows message boxes and moves focus, so it runs through Invoke;
            // the lambda captures guidAddGuid, so the parsed value is visible here afterwards, and
            // a failed check returns without an error.
            var guidAddGuid = new Guid();
            if (!(bool)Invoke((Func<bool>)(() => ValidateFormInput(ref guidAddGuid))))
                return;

            Invoke((Action)(() =>
            {
                btnAceptar.Enabled = false;
                btnCancelar.Enabled = false;
            }));

            // The wait cursor is reset in RunWorkerCompleted, whether the run succeeds or fails.
            Cursor.Current = Cursors.WaitCursor;
            SubmitForm(guidAddGuid).Wait();
            // Close is reached only when the query finishes without throwing; an exception skips
            // it and leaves the form open to show the error.
            Invoke((Action)Close);
        }

        /// <summary>
        /// Runs on the form's thread, so it touches the controls directly; GetBaseException reports
        /// the innermost cause, e.g. the exception wrapped in the AggregateException thrown by
        /// Wait.
        /// </summary>
        private void BgwSdkRequest_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            btnAceptar.Enabled = true;
            btnCancelar.Enabled = true;
            if (e.Error != null)
                MessageBox.Show(e.Error.GetBaseException().Message, Text);
        }

        #endregion
    }
}
