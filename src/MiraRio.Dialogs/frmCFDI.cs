/*
 * Collects the criteria for an invoice query in a dialog and runs that query through HEManager.
 * The query's printer is an ExcelUtility built from the caller's worksheet, cell and workbook.
 * When the form is shown, it loads the active company and fills the combo boxes, the default dates
 * and the field selector. Aceptar starts backgroundWorker1. Its DoWork validates the controls on
 * the form's thread into a FilterDocumentModel, then SubmitForm turns that model into
 * Schema.Filter entries and blocks until the query returns, after which the form closes. The date
 * text boxes and date pickers keep each other in step through their Leave and ValueChanged
 * handlers, and each filter check box enables its own group box.
 */
using MiraRio.Core;
using MiraRio.Dialogs.Controls.Selectors;
using MiraRio.Dialogs.Helpers;
using MiraRio.Dialogs.Utilities;
using MiraRio.Schema;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MiraRio.Dialogs
{
    public partial class frmCFDI : Form
    {
        /// <summary>
        /// Constructor de la forma.
        /// </summary>
        public frmCFDI()
        {
            // InitializeComponent must come first because it creates every control and wires the
            // handlers that fillControls and the background worker depend on.
            this.InitializeComponent();
            Control.CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Column index handed to DocumentFieldSelectorCompare when MoveAllItems re-sorts a grouped
        /// list.
        /// </summary>
        private const int _alphabeticOrderColumnId = 1;
        /// <summary>
        /// Day/month/year pattern shared by the date text boxes and by the date bounds sent in
        /// SubmitForm. The '/' is a custom-format date separator, so it follows the culture used by
        /// each ToString or ParseExact call.
        /// </summary>
        private const string localDateFormat = "dd/MM/yyyy";
        /// <summary>
        /// Built in fillControls from the three Excel properties and passed to the query as its
        /// Printer in SubmitForm.
        /// </summary>
        private ExcelUtility excelUtility;


        /// <summary>
        /// Filtros del DataBase.
        /// </summary>
        public FilterDocumentModel Filter { get; set; }
        /// <summary>
        /// The caller sets these three Interop objects before the form is shown. fillControls, run
        /// from the Shown event, reads them once into excelUtility, so assigning them afterwards
        /// does not change what the query receives.
        /// </summary>
        public Microsoft.Office.Interop.Excel.Worksheet F3Worksheet { get; set; }
        public Microsoft.Office.Interop.Excel.Range F3Cell { get; set; }
        public Microsoft.Office.Interop.Excel.Workbook WorkBook { get; set; }

        public SDKCONTPAQNGLib.TSdkSesion AddInSession = null;

        /// <summary>
        /// Metodo para llenar los controles de la forma.
        /// </summary>
        private void fillControls()
        {
            // Runs after AddOpenCompaniesManager.GetGuid in frmCFDI_Shown. Any exception raised
            // while filling the form reaches that handler's catch blocks, which show a message and
            // close the form.
            MiraRio.Schema.Framework.Schemas.AddConnection.CompanyInitiator companyInfo = AddOpenCompaniesManager.CompanyActive;
            this.txtGUIDEmpresa.Text = companyInfo.Guid;
            this.txtRFCEmpresa.Text = companyInfo.RFC;
            this.txtGUIDEmpresa.Focus();

            // Loads the field selector sections before the combos and dates are set. See
            // fillCamposDispComponent for how configured fields get their own section.
            this.fillCamposDispComponent();

            // ValidateForm maps index 0, Emitidos, to RfcType.Emission and any other index to
            // RfcType.Reception. That role decides in SubmitForm whether the company RFC is
            // matched on the issuer or on the receiver side.
            this.cmbEmitRecib.Items.AddRange(
                new object[] { "Emitidos", "Recibidos" });
            this.cmbEmitRecib.SelectedIndex = 0;

            // ValidateForm turns index 0 into an empty voucher type and every other item into its
            // first letter, so Ingresos gives "I", Egresos "E" and Traslados "T". The item texts
            // must keep those first letters.
            this.cmbTipoComprobante.Items.AddRange(
                new object[] { "Todos", "Ingresos", "Egresos", "Traslados" });
            this.cmbTipoComprobante.SelectedIndex = 0;

            // Item order carries meaning. Index 0 filters by a product code range, 1 by an
            // eight-character SAT key range and 2 by a single SAT key value.
            this.cmbConceptoTipo.Items.AddRange(
                new object[] { "Código de producto", "Producto/Servicio SAT", "Producto/Servicio SAT que contenga"});
            // Setting SelectedIndex raises CmbConceptoTipo_SelectedIndexChanged, which sets the
            // labels and the 100-character limit for product codes.
            this.cmbConceptoTipo.SelectedIndex = 0;

            // When the value differs, setting Value raises ValueChanged, which writes the date
            // into the matching text box. The start date is two months back and AddMonths clamps
            // the day: 31 May gives 31 March, and 30 April gives the last day of February.
            this.dtpFechaFin.Value = DateTime.Now.Date;
            this.dtpFechaIni.Value = DateTime.Now.Date.AddMonths(-2);

            // The designer leaves these check boxes unchecked, so assigning false raises no
            // CheckedChanged. The group boxes are therefore disabled explicitly.
            this.chkFiltroRFC.Checked = false;
            this.grpFiltroRFC.Enabled = false;
            this.chkFiltroDoc.Checked = false;
            this.grpFiltroDoc.Enabled = false;
            this.chkFiltroConcepto.Checked = false;
            this.grpFiltroConcepto.Enabled = false;
            this.excelUtility = new ExcelUtility(this.F3Worksheet, this.F3Cell, this.WorkBook);
        }

        /// <summary>
        /// Control CheckedChanged.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void chkRFCEmiRes_CheckedChanged(object sender, EventArgs e)
        {
            // A filter group is editable only while its check box is ticked. ValidateForm reads
            // the check box, not the group, to decide whether the filter is on.
            this.grpFiltroRFC.Enabled = this.chkFiltroRFC.Checked;
        }

        /// <summary>
        /// Control CheckedChanged.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void chkFiltroDoc_CheckedChanged(object sender, EventArgs e)
        {
            this.grpFiltroDoc.Enabled = this.chkFiltroDoc.Checked;
        }

        /// <summary>
        /// Control CheckedChanged.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void chkFiltroConcepto_CheckedChanged(object sender, EventArgs e)
        {
            this.grpFiltroConcepto.Enabled = this.chkFiltroConcepto.Checked;
        }

        /// <summary>
        /// Acomodar la información.
        /// </summary>
        /// <param name="source">Seleccionado.</param>
        /// <param name="target">Objetivo.</param>
        private static void MoveAllItems(ListView source, ListView target)
        {
            // An empty source leaves both lists untouched. Otherwise items are cloned into a list,
            // the source is cleared, and the clones are added in a single AddRange.
            if (source.Items.Count > 0)
            {
                List<ListViewItem> items = new List<ListViewItem>();
                // The sorter is removed so that AddRange does not sort item by item. It is set
                // again only for a grouped target.
                target.ListViewItemSorter = null;

                for (int cntr = 0; cntr < source.Items.Count; cntr++)
                {
                    ListViewItem item = (ListViewItem)source.Items[cntr].Clone();
                    items.Add(item);

                    if (target.Groups.Count != 0)
                    {
                        // The third column's text is the group key. A key that names no group in
                        // target leaves the item without a group.
                        item.Group = target.Groups[item.SubItems[2].Text];
                    }
                }

                source.Items.Clear();
                target.Items.AddRange(items.ToArray());

                if (target.Groups.Count != 0)
                {
                    // Grouped targets are sorted once, after the bulk add, by column
                    // _alphabeticOrderColumnId.
                    target.ListViewItemSorter = new DocumentFieldSelectorCompare(_alphabeticOrderColumnId);
                    target.Sort();
                }
            }
        }

        /// <summary>
        /// Mueve los elementos seleccionados a la caja de destino.
        /// </summary>
        /// <param name="source">ListView origen de los elementos.</param>
        /// <param name="target">ListView destino de los elementos.</param>
        private static void MoveSelectedItems(ListView source, ListView target)
        {
            // Always takes the first selected item. Removing it from source also drops it from
            // SelectedItems, so the loop ends when the selection is empty.
            while (source.SelectedItems.Count > 0)
            {
                ListViewItem item = source.SelectedItems[0];
                source.Items.Remove(item);

                if (target.Groups.Count > 0)
                {
                    // In a grouped target the item joins the group named by its third column and
                    // goes to the position GetInsertPosition finds. An ungrouped target simply
                    // appends it.
                    item.Group = target.Groups[item.SubItems[2].Text];
                    target.Items.Insert(GetInsertPosition(item, target), item);
                }
                else
                {
                    target.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Obtiene la posición indicada para un elemento.
        /// </summary>
        /// <param name="item">Elemento a insertar.</param>
        /// <param name="target">ListView en que se insertara el elemento.</param>
        /// <returns>Posición indicada.</returns>
        private static int GetInsertPosition(ListViewItem item, ListView target)
        {
            // Linear scan for the first item whose second column compares greater than the new
            // item's, using culture-aware CompareTo. For example, with Alfa, Delta, Omega, an item
            // Beta gets index 1; an equal text goes after the existing one.
            for (int cntr = 0; cntr < target.Items.Count; cntr++)
            {
                if (target.Items[cntr].SubItems[1].Text.CompareTo(item.SubItems[1].Text) > 0)
                {
                    return target.Items[cntr].Index;
                }
            }

            // If no item is greater, including when the list is empty, the new item is appended at
            // the end.
            return target.Items.Count;
        }

        /// <summary>
        /// Control Click.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // The click only starts the worker. Validation and the query both happen from
            // BackgroundWorker1_DoWork.
            this.backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Validacion de los campos de la forma.
        /// </summary>
        /// <param name="filter">FilterArguments</param>
        /// <returns>Boolean</returns>
        private bool ValidateForm(ref FilterDocumentModel filter)
        {
            // Checks run in a fixed order and stop at the first failure, which shows a message,
            // focuses the field and returns false. filter is replaced only on success. The
            // TryParse result is ignored; unparseable text leaves companyId at Guid.Empty, which
            // the next check rejects.
            Guid companyId;
            Guid.TryParse(this.txtGUIDEmpresa.Text, out companyId);

            if (companyId == Guid.Empty)
            {
                string fieldMessage = "Debe escribir un GUID válido.";
                string fieldTitle = "GUID Empresa";

                this.txtGUIDEmpresa.Focus();
                MessageBox.Show(fieldMessage, fieldTitle);

                return false;
            }

            if (string.IsNullOrEmpty(this.txtRFCEmpresa.Text))
            {
                string fieldMessage = "Debe escribir un RFC válido.";
                string fieldTitle = "RFC Empresa";

                MessageBox.Show(fieldMessage, fieldTitle);
                this.txtRFCEmpresa.Focus();

                return false;
            }

            // The field selector does its own check. A false result ends validation here without a
            // message from this method.
            if (!this.documentFieldSelector.IsValidInput())
            {
                return false;
            }

            // Each optional filter object is always created. With its check box off, it is sent
            // with empty values and Enable false, so SubmitForm can read it without null checks.
            RFCRangeFilter rFCRangeFilter = new RFCRangeFilter();
            if (this.chkFiltroRFC.Checked)
            {
                // Both bounds are required while the RFC filter is on, and they are stored exactly
                // as typed, without trimming.
                if (string.IsNullOrEmpty(this.txtRFCIni.Text))
                {
                    string fieldMessage = "Debe escribir un RFC Inicial.";
                    string fieldTitle = "RFC Inicial.";
                    MessageBox.Show(fieldMessage, fieldTitle);
                    this.txtRFCIni.Focus();
                    txtRFCIni.SelectAll();

                    return false;
                }

                rFCRangeFilter.InitialRFC = this.txtRFCIni.Text;
                if (string.IsNullOrEmpty(this.txtRFCFin.Text))
                {
                    string fieldMessage = "Debe escribir un RFC Final.";
                    string fieldTitle = "RFC Final.";
                    MessageBox.Show(fieldMessage, fieldTitle);
                    this.txtRFCFin.Focus();
                    txtRFCFin.SelectAll();

                    return false;
                }

                rFCRangeFilter.FinalRFC = this.txtRFCFin.Text;
                rFCRangeFilter.Enable = true;
            }
            else
            {
                rFCRangeFilter.InitialRFC = "";
                rFCRangeFilter.FinalRFC = "";
                rFCRangeFilter.Enable = false;
            }

            MiraRio.Schema.DocumentFilter documentFilter = new MiraRio.Schema.DocumentFilter();
            if (this.chkFiltroDoc.Checked)
            {
                // Only Folio is mandatory. An empty Serie is kept here and later skipped by
                // SubmitForm's whitespace test.
                if (string.IsNullOrEmpty(this.txtFolio.Text))
                {
                    string warningMessage = string.Empty;
                    string warningTitle = "Documentos";
                    warningMessage = "Debe escribir un valor para Folio.";
                    MessageBox.Show(warningMessage, warningTitle);
                    txtFolio.Focus();

                    return false;
                }
                documentFilter.Series = this.txtSerie.Text;
                documentFilter.Number = this.txtFolio.Text;

                documentFilter.Enable = true;
            }
            else
            {
                documentFilter.Series = "";
                documentFilter.Number = "";
                documentFilter.Enable = false;
            }

            ConceptsFilter conceptsFilter = new ConceptsFilter();
            if (this.chkFiltroConcepto.Checked)
            {
                // Index 0 maps to CodIdentification. Both SAT options, indexes 1 and 2, map to
                // KeySAT and are told apart below by KeySATDigitNumberFilter.
                conceptsFilter.ConceptsFilterType = this.cmbConceptoTipo.SelectedIndex == 0
                    ? ConceptsFilterType.CodIdentification
                    : ConceptsFilterType.KeySAT;

                if (string.IsNullOrEmpty(this.txtConceptoIni.Text))
                {
                    string fieldMessage = "Debe escribir un valoor inicial.";
                    string fieldTitle = "Código inicial.";
                    MessageBox.Show(fieldMessage, fieldTitle);
                    this.txtConceptoIni.Focus();
                    txtConceptoIni.SelectAll();

                    return false;
                }

                if (this.cmbConceptoTipo.SelectedIndex > 0)
                {
                    int digitsRemaining = 0;
                    switch (this.cmbConceptoTipo.SelectedIndex)
                    {
                        case 1:
                            // Length counts the characters of the untrimmed text. MaxLength only
                            // limits typing, so text entered before switching to this option can
                            // still be longer and is rejected here.
                            if (this.txtConceptoIni.Text.Length != 8)
                            {
                                string fieldMessage = "Debe escribir " + (8 - digitsRemaining).ToString() + " dígitos";
                                string fieldTitle = "Código inicial.";
                                MessageBox.Show(fieldMessage, fieldTitle);
                                this.txtConceptoIni.Focus();
                                txtConceptoIni.SelectAll();
                                return false;
                            }
                            if (this.txtConceptoFin.Text.Length != 8)
                            {
                                string fieldMessage = "Debe escribir " + (8 - digitsRemaining).ToString() + " dígitos";
                                string fieldTitle = "Código final.";
                                MessageBox.Show(fieldMessage, fieldTitle);
                                this.txtConceptoFin.Focus();
                                txtConceptoFin.SelectAll();
                                return false;
                            }

                            if (string.IsNullOrEmpty(this.txtConceptoFin.Text))
                            {
                                string fieldMessage = "Debe escribir un valor final.";
                                string fieldTitle = "Código final.";
                                MessageBox.Show(fieldMessage, fieldTitle);
                                this.txtConceptoFin.Focus();
                                txtConceptoFin.SelectAll();
                                return false;
                            }

                            conceptsFilter.Initial = this.txtConceptoIni.Text.Trim();
                            conceptsFilter.Final = this.txtConceptoFin.Text.Trim();
                            conceptsFilter.KeySATDigitNumberFilter = KeySATDigitNumberFilter.Eight;
                            break;
                        case 2:
                            // The contains-style SAT option uses only the initial value.
                            // txtConceptoFin is hidden for this index and is not read.
                            conceptsFilter.Initial = this.txtConceptoIni.Text.Trim();
                            conceptsFilter.KeySATDigitNumberFilter = KeySATDigitNumberFilter.All;
                            break;
                    }
                }
                else
                {
                    // Product codes need both bounds, both trimmed. They are assigned before the
                    // final-value check; a false return discards conceptsFilter anyway.
                    conceptsFilter.Initial = this.txtConceptoIni.Text.Trim();
                    conceptsFilter.Final = this.txtConceptoFin.Text.Trim();

                    if (string.IsNullOrEmpty(this.txtConceptoFin.Text))
                    {
                        string fieldMessage = "Debe escribir un valor final.";
                        string fieldTitle = "Código final.";
                        MessageBox.Show(fieldMessage, fieldTitle);
                        this.txtConceptoFin.Focus();
                        txtConceptoFin.SelectAll();
                        return false;
                    }
                }

                conceptsFilter.Enable = true;
            }
            else
            {
                conceptsFilter.Initial = "";
                conceptsFilter.Final = "";
                conceptsFilter.Enable = false;
            }

            // Equal values pass, and an initial value later than the final one stops validation.
            int compare = this.dtpFechaIni.Value.CompareTo(this.dtpFechaFin.Value);
            if (compare > 0)
            {
                string warningMessage = string.Empty;
                string warningTitle = "Rango de Fechas";
                warningMessage = "El valor de la fecha inicial debe ser menor o igual al de la fecha final.";
                MessageBox.Show(warningMessage, warningTitle);
                this.dtpFechaIni.Focus();
                return false;
            }
            else
            {
                var dateRangeFilter = new DateRangeFilter
                {
                    InitialDate = this.dtpFechaIni.Value,
                    FinalDate = this.dtpFechaFin.Value
                };

                string voucherType = "";
                if (this.cmbTipoComprobante.SelectedIndex == 0)
                {
                    voucherType = "";
                }
                else
                {
                    voucherType = this.cmbTipoComprobante.SelectedItem.ToString().Substring(0, 1);
                }

                // The ref argument is replaced only here. CompanyRFC comes from the disabled text
                // box that fillControls filled from the active company.
                filter = new FilterDocumentModel
                {
                    CompanyID = companyId,
                    CompanyRFC = this.txtRFCEmpresa.Text,
                    CompanyRole = this.cmbEmitRecib.SelectedIndex == 0 ? RfcType.Emission : RfcType.Reception,
                    VoucherType = voucherType,
                    DateRangeFilter = dateRangeFilter,
                    RFCRangeFilter = rFCRangeFilter,
                    DocumentFilter = documentFilter,
                    ConceptsFilter = conceptsFilter
                };
                return true;
            }
        }

        /// <summary>
        /// Builds the query filters from the validated model and runs the query. It contains no
        /// await, so the whole body, including the blocking query, runs before the task is
        /// returned. Exceptions are stored in that task and rethrown by DoWork's Wait.
        /// </summary>
        private async Task SubmitForm(FilterDocumentModel filter)
        {
            // The server address is read from SaciServerEP.getServer each time the form is
            // submitted.
            HEManager provider = new HEManager();
            provider.ServerURL = SaciServerEP.getServer;

            List<string> selectedFields = this.documentFieldSelector.SelectedItems;
            List<MiraRio.Schema.TagDomain> selectedTags = new List<MiraRio.Schema.TagDomain>();

            // Each selected column description maps to the first TagDomain in AllFields with that
            // Description. A description with no match makes First throw, which ends the query and
            // is shown by RunWorkerCompleted.
            foreach (var item in selectedFields)
            {
                selectedTags.Add(MiraRio.Schema.TagDomain.AllFields.Where((x) => x.Description == item).First());
            }

            List<MiraRio.Schema.Filter> filters = new List<MiraRio.Schema.Filter>();

            // The date filter is always added, with both bounds formatted by localDateFormat in
            // the current culture. For example, 5 March 2024 becomes 05/03/2024 where '/' is the
            // separator.
            var dateTag = MiraRio.Schema.TagDomain.ConvertFromEntry("Fecha Comprobante", MiraRio.Schema.TagDomain.DocumentFields);
            filters.Add(new MiraRio.Schema.Filter { Tag = dateTag, MultipleValue = new List<string> { filter.DateRangeFilter.InitialDate.ToString(localDateFormat), filter.DateRangeFilter.FinalDate.ToString(localDateFormat) }, O = 2 });

            // The voucher entry, empty or I, E or T, goes through VoucherTypeTranslator. A result
            // that prints as N adds one filter carrying both P and N; any other result adds a
            // single-value filter.
            VoucherType voucher = VoucherTypeTranslator.ConvertFromEntryToVoucherType(filter.VoucherType);

            if (voucher.ToString() != "N")
            {
                var tag = MiraRio.Schema.TagDomain.ConvertFromEntry("Tipo Comprobante", MiraRio.Schema.TagDomain.DocumentFields);
                filters.Add(new MiraRio.Schema.Filter { Tag = tag, Value = voucher.ToString() });
            }
            else
            {
                var tag = MiraRio.Schema.TagDomain.ConvertFromEntry("Tipo Comprobante", MiraRio.Schema.TagDomain.DocumentFields);
                filters.Add(new MiraRio.Schema.Filter { Tag = tag, MultipleValue = new List<string> { "P", "N" }, O = 3, I = 1 });
            }

            // The company RFC always restricts the results, on the issuer side for Emitidos and on
            // the receiver side for Recibidos. The tag comes from PayrollDocumentFields, and the
            // value is read from the text box.
            var tagRfc = MiraRio.Schema.TagDomain.ConvertFromEntry(filter.CompanyRole == RfcType.Emission ? "RFC Emisor" : "RFC Receptor", MiraRio.Schema.TagDomain.PayrollDocumentFields);
            filters.Add(new MiraRio.Schema.Filter { Tag = tagRfc, Value = this.txtRFCEmpresa.Text, O = 0 });

            // The counterpart range uses the opposite role's RFC field. ValidateForm requires both
            // bounds, so this form always reaches the two-value branch; the single-value branches
            // cover a model with one bound blank.
            if (filter.RFCRangeFilter.Enable)
            {
                var tag = MiraRio.Schema.TagDomain.ConvertFromEntry(filter.CompanyRole == RfcType.Emission ? "RFC Receptor" : "RFC Emisor", MiraRio.Schema.TagDomain.PayrollDocumentFields);
                if (!string.IsNullOrWhiteSpace(filter.RFCRangeFilter.InitialRFC) && !string.IsNullOrWhiteSpace(filter.RFCRangeFilter.FinalRFC))
                {
                    filters.Add(new MiraRio.Schema.Filter { Tag = tag, MultipleValue = new List<string> { filter.RFCRangeFilter.InitialRFC, filter.RFCRangeFilter.FinalRFC }, O = 2 });
                }
                else if (!string.IsNullOrWhiteSpace(filter.RFCRangeFilter.InitialRFC))
                {
                    filters.Add(new MiraRio.Schema.Filter { Tag = tag, Value = filter.RFCRangeFilter.InitialRFC });
                }
                else
                {
                    filters.Add(new MiraRio.Schema.Filter { Tag = tag, Value = filter.RFCRangeFilter.FinalRFC });
                }
            }

            // Serie and Folio become separate filters, each added only when its text is not
            // whitespace.
            if (filter.DocumentFilter.Enable)
            {
                if (!string.IsNullOrWhiteSpace(filter.DocumentFilter.Series))
                {
                    var tag = MiraRio.Schema.TagDomain.ConvertFromEntry("Serie", MiraRio.Schema.TagDomain.DocumentFields);
                    filters.Add(new MiraRio.Schema.Filter { Tag = tag, Value = filter.DocumentFilter.Series });
                }

                if (!string.IsNullOrWhiteSpace(filter.DocumentFilter.Number))
                {
                    var tag = MiraRio.Schema.TagDomain.ConvertFromEntry("Folio", MiraRio.Schema.TagDomain.DocumentFields);
                    filters.Add(new MiraRio.Schema.Filter { Tag = tag, Value = filter.DocumentFilter.Number });
                }
            }

            if (filter.ConceptsFilter.Enable)
            {
                // KeySAT searches Clave Prod/Serv and the other type searches Núm. Identificación,
                // both looked up in AllFields.
                string ConceptField = filter.ConceptsFilter.ConceptsFilterType == ConceptsFilterType.KeySAT ? "Clave Prod/Serv" : "Núm. Identificación";
                var tag = MiraRio.Schema.TagDomain.ConvertFromEntry(ConceptField, MiraRio.Schema.TagDomain.AllFields);
                // Code ranges and eight-character SAT ranges send Initial and Final together. The
                // contains-style SAT option (KeySATDigitNumberFilter.All) sends only Initial, with
                // a different O value.
                if (filter.ConceptsFilter.ConceptsFilterType == ConceptsFilterType.CodIdentification || (filter.ConceptsFilter.ConceptsFilterType == ConceptsFilterType.KeySAT && filter.ConceptsFilter.KeySATDigitNumberFilter == KeySATDigitNumberFilter.Eight))
                {
                    filters.Add(new MiraRio.Schema.Filter { Tag = tag, MultipleValue = new List<string> { filter.ConceptsFilter.Initial, filter.ConceptsFilter.Final }, O = 2 });
                }
                else
                {
                    filters.Add(new MiraRio.Schema.Filter { Tag = tag, Value = filter.ConceptsFilter.Initial, O = 1 });
                }
            }

            // Wait blocks the worker thread until GetAllDataInGeneralWithPrinter returns. An
            // exception inside arrives wrapped in AggregateException, which RunWorkerCompleted
            // unwraps. Columns lists the selected descriptions in selector order, matching
            // DocumentFields.
            Task.Run(() =>
            {
                provider.GetAllDataInGeneralWithPrinter(
                new AddQueryInfoRequest
                {
                    AddCompanyId = filter.CompanyID,
                    SpecificFilters = filters,
                    DocumentFields = selectedTags,
                    Columns = selectedFields,
                    Printer = excelUtility
                });
            }).Wait();
        }

        /// <summary>
        /// Control Click.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            // btnCancelar is also the form's CancelButton, so Escape leads to the same Close.
            // DoWork disables it while a query runs.
            this.Close();
        }

        /// <summary>
        /// Dirección de movimiento.
        /// </summary>
        private enum MoveDirection : int
        {
            /// <summary>
            /// Each value is the index offset that MoveListViewItems adds to a moved item.
            /// </summary>
            Up = -1,
            Down = 1
        }

        /// <summary>
        /// Mueve los elementos seleccionados.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="direction">Enum.</param>
        private static void MoveListViewItems(ListView sender, MoveDirection direction)
        {
            int offset = (int)direction;

            // Moves only when there is a selection whose outermost item is not already at the
            // edge: the last selected item above the bottom for Down, or the first selected item
            // below index 0 for Up.
            bool moveIndicator = sender.SelectedItems.Count > 0 &&
                ((direction == MoveDirection.Down && sender.SelectedItems[sender.SelectedItems.Count - 1].Index < sender.Items.Count - 1) ||
                (direction == MoveDirection.Up && sender.SelectedItems[0].Index > 0));

            if (moveIndicator)
            {
                ListViewItem[] selectedItems = sender.SelectedItems.Cast<ListViewItem>().ToArray();
                // Moving down walks the selection from the bottom, so each item steps into a slot
                // that has already been vacated. For example, with indexes 2 and 3 selected in
                // five items, 3 moves to 4 first, then 2 moves to 3.
                IEnumerable<ListViewItem> source = direction == MoveDirection.Down ? selectedItems.Reverse() : selectedItems;

                foreach (ListViewItem selectedItem in source)
                {
                    // newPosition is computed before RemoveAt, because an item's Index is -1 once
                    // it leaves the list.
                    int newPosition = selectedItem.Index + offset;
                    sender.Items.RemoveAt(selectedItem.Index);
                    sender.Items.Insert(newPosition, selectedItem);
                }
            }
        }

        /// <summary>
        /// Control Enter.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void lstCamposDisp_Enter(object sender, EventArgs e)
        {
            // Clearing AcceptButton lets Enter act inside the list instead of pressing Aceptar.
            // The matching Leave handler restores it.
            this.AcceptButton = null;
        }

        /// <summary>
        /// Control Leave.
        /// </summary>
        /// <param name="sender">Objecte.</param>
        /// <param name="e">EventArgs.</param>
        private void lstCamposDisp_Leave(object sender, EventArgs e)
        {
            this.AcceptButton = this.btnAceptar;
        }

        /// <summary>
        /// Control Enter.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void lstCamposSel_Enter(object sender, EventArgs e)
        {
            this.AcceptButton = null;
        }

        /// <summary>
        /// Control Leave.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">EventArgs.</param>
        private void lstCamposSel_Leave(object sender, EventArgs e)
        {
            this.AcceptButton = this.btnAceptar;
        }

        /// <summary>
        /// Fields named in the Facturas configuration get a Campos Principales section, created
        /// only when that list is non-empty. Every other section leaves out fields whose Name is
        /// already configured, so each field is listed once.
        /// </summary>
        private void fillCamposDispComponent()
        {
            List<MiraRio.Schema.TagDomain> documentFields = MiraRio.Schema.TagDomain.DocumentFields;
            List<MiraRio.Schema.TagDomain> conceptFields = MiraRio.Schema.TagDomain.ConceptFields;
            List<MiraRio.Schema.TagDomain> conceptTaxFields = MiraRio.Schema.TagDomain.ConceptTaxFields;
            List<MiraRio.Schema.TagDomain> localTaxFields = MiraRio.Schema.TagDomain.LocalTaxFields;
            List<string> configuredFields = MiraRio.Core.Framework.Utilities.F3ConfigurationFields.GetConfiguredFields("Facturas");

            List<MiraRio.Schema.TagDomain> configuredFieldTagDomain = GetTagDomain(configuredFields);

            if (configuredFields != null && configuredFields.Count > 0)
            {
                this.documentFieldSelector.FillListViewSection("Campos Principales", "Campos Principales", configuredFieldTagDomain, 1);
            }

            var docs = documentFields.Where(p => !configuredFieldTagDomain.Any(p2 => p2.Name == p.Name));
            // Only DocumentFields go through TagDomainHelper.SetOrder. The other sections keep the
            // order of their source lists.
            this.documentFieldSelector.FillListViewSection("Documentos", "Documentos", TagDomainHelper.SetOrder(docs, 2), 1);

            var concepts = conceptFields.Where(p => !configuredFieldTagDomain.Any(p2 => p2.Name == p.Name));
            this.documentFieldSelector.FillListViewSection("Conceptos", "Conceptos", concepts, 1);

            var taxesCon = conceptTaxFields.Where(p => !configuredFieldTagDomain.Any(p2 => p2.Name == p.Name));
            this.documentFieldSelector.FillListViewSection("ImpConcepto", "Impuestos Concepto", taxesCon, 1);

            var taxes = localTaxFields.Where(p => !configuredFieldTagDomain.Any(p2 => p2.Name == p.Name));
            this.documentFieldSelector.FillListViewSection("ImpLocal", "Impuestos Locales", taxes, 1);
        }

        private List<MiraRio.Schema.TagDomain> GetTagDomain(List<string> configuredFields)
        {
            // Resolves each configured entry, in configuration order, against the union of five
            // field lists. Entries that ConvertFromEntry returns as null are dropped, so the
            // result can be shorter than the input.
            List<MiraRio.Schema.TagDomain> configuredFieldTagDomain = new List<MiraRio.Schema.TagDomain>();

            List<MiraRio.Schema.TagDomain> generalTagDomains = new List<MiraRio.Schema.TagDomain>();
            generalTagDomains.AddRange(MiraRio.Schema.TagDomain.DocumentFields);
            generalTagDomains.AddRange(MiraRio.Schema.TagDomain.ConceptFields);
            generalTagDomains.AddRange(MiraRio.Schema.TagDomain.ConceptTaxFields);
            generalTagDomains.AddRange(MiraRio.Schema.TagDomain.LocalTaxFields);
            // RelatedCfdiFields can be resolved here but have no section of their own in
            // fillCamposDispComponent, so they appear only when configured.
            generalTagDomains.AddRange(MiraRio.Schema.TagDomain.RelatedCfdiFields);

            configuredFields.ForEach((x) =>
            {
                MiraRio.Schema.TagDomain tag = MiraRio.Schema.TagDomain.ConvertFromEntry(x, generalTagDomains);
                if (tag != null)
                {
                    configuredFieldTagDomain.Add(tag);
                }
            });

            return configuredFieldTagDomain;
        }

        private void tbFechaInicial_Leave(object sender, EventArgs e)
        {
            // The typed text is normalized first, so any separators, or none, are accepted.
            TextBox sendBox = (TextBox)sender;
            sendBox.Text = this.formatDateValue(sendBox.Text);
            // formatDateValue always returns a string in localDateFormat, falling back to today,
            // so this ParseExact does not fail. Setting Value raises ValueChanged, which rewrites
            // the box in localDateFormat.
            this.dtpFechaIni.Value = DateTime.ParseExact(sendBox.Text, localDateFormat, null);
        }

        private void tbFechaInicial_Click(object sender, EventArgs e)
        {
            TextBox sendBox = (TextBox)sender;
            // Selecting everything on click lets a new date be typed over the old one.
            sendBox.SelectAll();
            sendBox.Focus();
        }

        /// <summary>
        /// Same normalize-then-sync steps as tbFechaInicial_Leave, applied to the final date and
        /// dtpFechaFin.
        /// </summary>
        private void tbFechaFinal_Leave(object sender, EventArgs e)
        {
            TextBox sendBox = (TextBox)sender;
            sendBox.Text = this.formatDateValue(sendBox.Text);
            this.dtpFechaFin.Value = DateTime.ParseExact(sendBox.Text, localDateFormat, null);
        }

        private void tbFechaFinal_Click(object sender, EventArgs e)
        {
            TextBox sendBox = (TextBox)sender;
            sendBox.SelectAll();
            sendBox.Focus();
        }

        private void dtpFechaIni_ValueChanged(object sender, EventArgs e)
        {
            DateTimePicker dateTimePicker = (DateTimePicker)sender;
            // The invariant culture keeps '/' whatever the user's settings. formatDateValue strips
            // separators anyway, so the box still parses on Leave.
            this.tbFechaInicial.Text = dateTimePicker.Value.ToString(localDateFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        private void dtpFechaFin_ValueChanged(object sender, EventArgs e)
        {
            DateTimePicker dateTimePicker = (DateTimePicker)sender;
            this.tbFechaFinal.Text = dateTimePicker.Value.ToString(localDateFormat, System.Globalization.CultureInfo.InvariantCulture);
        }

        private string formatDateValue(string inputStringDate)
        {
            // Removes every non-digit, then requires exactly day, month and a four-digit year. For
            // example, 05/03/2024 becomes 05032024, which parses as 5 March 2024, while 5/3/2024
            // becomes 532024, which fails.
            string regExp = "[^0-9]";
            MatchEvaluator rule = new MatchEvaluator((x) =>
            {
                return x.Value.Replace(x.Value, "");
            });
            string validDate = Regex.Replace(inputStringDate, regExp, rule);

            DateTime date;
            // A null provider means the current culture. Exact parsing also rejects impossible
            // dates such as 31022024, which falls back to today.
            bool valid = DateTime.TryParseExact(validDate, "ddMMyyyy", null, System.Globalization.DateTimeStyles.None, out date);

            return valid ? date.ToString(localDateFormat) : DateTime.Now.ToString(localDateFormat);
        }

        private void frmCFDI_Shown(object sender, EventArgs e)
        {
            // The wait cursor covers loading the active company. The finally block restores it
            // even when the form is closed on an error.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // GetGuid runs before fillControls reads CompanyActive. An ArgumentException from
                // either gets the SQL-database message below; any other exception shows its own
                // text. Both paths close the form.
                AddOpenCompaniesManager.GetGuid();
                this.fillControls();
            }
            catch (ArgumentException)
            {
                MessageBox.Show("Las funciones de BriteVex® Hoja Electrónica del ADD"
                + " solo estarán disponibles" +
                " para ADD en base de datos SQL.", "Empresa activa.");

                this.Close();
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message, "Empresa activa.");
                this.Close();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void LstCamposDisp_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void BackgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // The buttons stay disabled until RunWorkerCompleted, so a second query cannot be
            // started while one runs. The controls are touched on the form's thread (Invoke).
            this.Invoke((Action)(() =>
            {
                btnAceptar.Enabled = false;
                btnCancelar.Enabled = false;
            }));

            // The lambda captures filter, so ValidateForm's ref assignment reaches this local
            // before it is checked.
            var filter = new FilterDocumentModel();
            // On failed validation the form stays open, and RunWorkerCompleted re-enables the
            // buttons. An error of the query reaches RunWorkerCompleted, which shows it.
            if ((bool)this.Invoke((Func<bool>)(() => this.ValidateForm(ref filter))))
            {
                // The query has finished when Wait returns, and Close is marshalled to the form's
                // thread.
                this.SubmitForm(filter).Wait();
                this.Invoke((Action)this.Close);
            }
        }

        /// <summary>
        /// Raised on the form's thread after DoWork ends, whether the query succeeded, validation
        /// failed or an error occurred. It re-enables both buttons.
        /// </summary>
        private void BackgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            btnAceptar.Enabled = true;
            btnCancelar.Enabled = true;
            // GetBaseException unwraps the AggregateException layers from the Wait calls, so the
            // message shown is the underlying one, titled with the form's caption.
            if (e.Error != null)
                MessageBox.Show(e.Error.GetBaseException().Message, Text);
        }

        /// <summary>
        /// Index 2 uses a single value box, and both SAT options limit typing to eight characters.
        /// </summary>
        private void CmbConceptoTipo_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Cuando el Tipo de filtro de conceptos sea Producto/Servicio SAT que contenga solo se usa un campo
            int selectedIndex = this.cmbConceptoTipo.SelectedIndex;
            switch (selectedIndex)
            {
                case 2:
                    this.txtConceptoFin.Visible = false;
                    this.lblCodFinal.Visible = false;
                    this.lblCodInicial.Text = "Valor:";
                    break;
                default:
                    this.txtConceptoFin.Visible = true;
                    this.lblCodFinal.Visible = true;
                    this.lblCodInicial.Text = "Inicial:";
                    break;
            }

            //Si el filtro es de Conceptos y es diferente de Codigo de producto se limita la longitud
            if (this.cmbConceptoTipo.SelectedIndex > 0)
            {
                // MaxLength only limits typing and does not shorten existing text, which is why
                // ValidateForm checks the length again.
                this.txtConceptoIni.MaxLength = 8;
                this.txtConceptoFin.MaxLength = 8;
            }
            else
            {
                // Product codes may be up to 100 characters.
                this.txtConceptoIni.MaxLength = 100;
                this.txtConceptoFin.MaxLength = 100;
            }
        }
    }
}
