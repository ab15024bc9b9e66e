/*
 * Collects filters and a list of fields, fetches the matching bank documents through HEManager,
 * and writes them into an Excel sheet. The output is a bold header row of the chosen field names
 * at F3Cell, then one row per document. The Shown handler fills the filter and field lists first.
 * Aceptar starts the background worker, whose DoWork validates on the form's thread, disables the
 * buttons, runs SubmitForm and closes the form. The completed handler then re-enables the buttons
 * and reports any error. The caller must set F3Worksheet and F3Cell before the user submits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MiraRio.Core;
using MiraRio.Schema;
using System.Runtime.InteropServices;


namespace MiraRio.Dialogs
{
    public partial class frmBankDocuments : Form
    {

        #region Constructors


        /// <summary>
        /// CheckForIllegalCrossThreadCalls is a static setting, so turning it off here disables the
        /// cross-thread checks for every control in the process, not just this form.
        /// </summary>
        public frmBankDocuments()
        {
            InitializeComponent();
            // https://msdn.microsoft.com/es-es/library/ms171728(v=vs.80).aspx
            Control.CheckForIllegalCrossThreadCalls = false;
        }


        #endregion


        #region Public Properties

        /// <summary>
        /// Target sheet for the output; its Application is also the Excel instance whose screen,
        /// status bar, calculation and event settings SubmitForm toggles.
        /// </summary>
        public Worksheet F3Worksheet { get; set; }

        /// <summary>
        /// Top-left anchor of the output: headers go in its row, data starts one row below, and
        /// each selected field takes one column to the right.
        /// </summary>
        public Range F3Cell { get; set; }

        #endregion


        #region Form Events

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException if the worker is still busy from an
            // earlier click.
            bgwSdkRequest.RunWorkerAsync();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void documentFieldSelector_Enter(object sender, EventArgs e)
        {
            // Do not allow this button to be "clicked" when the Enter key is pressed
            // inside the documentFieldSelector.
            // Pressing Enter key refresh the "Campos del documento" listview.
            AcceptButton = null;
        }

        private void documentFieldSelector_Leave(object sender, EventArgs e)
        {
            // Restores Enter as the accept key once focus leaves the field selector.
            AcceptButton = btnAceptar;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs on the worker thread; the SDK request finishes before any cell is touched, so a
        /// failed request leaves the sheet unchanged.
        /// </summary>
        private void SubmitForm()
        {
            HEManager heManager = new HEManager() { ServerURL = SaciServerEP.getServer };
            // Get data from SDK.
            BankDocumentFilterWindowModel bankDocumentFilter = CreateBankDocumentFilter();
            List<BankDocument> bankDocumentData = heManager.GetBankDocumentDataByFilter(bankDocumentFilter);
            // Update worksheet.
            List<string> selectedItems = documentFieldSelector.SelectedItems;
            Cursor.Current = Cursors.WaitCursor;
            // Works on the Excel instance of the dialog's sheet. Screen updating, the status bar, recalculation
            // and events are switched off for the write loop. They are turned back on when it
            // ends, also when it throws.
            Microsoft.Office.Interop.Excel.Application objExcel = F3Worksheet.Application;
            objExcel.ScreenUpdating = false;
            objExcel.DisplayStatusBar = false;
            objExcel.Calculation = XlCalculation.xlCalculationManual;
            objExcel.EnableEvents = false;

            try
            {
                Microsoft.Office.Interop.Excel.Worksheet worksheetObj = F3Worksheet;
                if (worksheetObj != null)
                {
                    Microsoft.Office.Interop.Excel.Range f3 = F3Cell;

                    // Finds the bottom of the old output block by jumping down from the anchor.
                    int lastRow = worksheetObj.Range[f3, f3.Offset[1, 0]].End[Microsoft.Office.Interop.Excel.XlDirection.xlDown].Row;
                    // A downward end beyond row 65000 is taken to mean there is no data block
                    // below the anchor, so only the header row is cleared.
                    if (lastRow > 65000)
                    {
                        lastRow = f3.Row;
                    }

                    // Example: anchor at column 3 (C) with 3 selected fields gives lastCol = 3 + 3
                    // - 1 = 5 (E), so the block C..E is cleared.
                    int lastCol = f3.Column + selectedItems.Count - 1;
                    var lastCell = (Microsoft.Office.Interop.Excel.Range)worksheetObj.Cells[lastRow, lastCol];
                    worksheetObj.Range[f3, lastCell].ClearContents();

                    int row = f3.Row;
                    int col = f3.Column;
                    int i = 0;
                    int j = 0;
                    // Header cells hold the display names exactly as selected, in selector order.
                    foreach (string item in selectedItems)
                    {
                        worksheetObj.Cells[row + i, col + j] = item;
                        worksheetObj.Cells[row + i, col + j].Font.Bold = true;
                        j++;
                    }
                    i++; // Increment row counter.

                    List<TagDomain> headers = new List<TagDomain>();
                    // The BankDocumentFields list lets ConvertFromEntry map each display name back
                    // to its tag.
                    headers.AddRange(TagDomain.BankDocumentFields);

                    foreach (Schema.BankDocument bankDocument in bankDocumentData)
                    {
                        j = 0;
                        foreach (string selectedItem in selectedItems)
                        {
                            // Values follow the same selectedItems order as the headers, so each
                            // value lands under its own header column.
                            dynamic value = DataSolver.GetDataFromQueryData(bankDocument, TagDomain.ConvertFromEntry(selectedItem, headers));
                            worksheetObj.Cells[row + i, col + j].Value = value;
                            j++;
                        }
                        i++;
                    }
                }
            }
            finally
            {
                objExcel.ScreenUpdating = true;
                objExcel.DisplayStatusBar = true;
                objExcel.Calculation = XlCalculation.xlCalculationAutomatic;
                objExcel.EnableEvents = true;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Each filter gets a single fixed item list, and index 0 selects its first entry.
        /// </summary>
        private void InitializeCustomComponents()
        {
            InitializeDocumentFieldSelectorComponent();

            documentTypeFilter.TipoComprobanteItems.AddRange(new object[] { "Documento Bancario" });
            documentTypeFilter.TipoComprobanteIndice = 0;
            bankDocumentFilter.DocumentoDeItems.AddRange(new object[] { "Cheques", "Egresos", "Ingresos", "Depósitos" });
            bankDocumentFilter.DocumentoDeIndice = 0;
        }

        private void InitializeDocumentFieldSelectorComponent()
        {
            // Get items.
            List<ListViewItem> items = new List<ListViewItem>()
            {                
                new ListViewItem(new string[] { "Fecha", "001"}),
                new ListViewItem(new string[] { "Cuenta bancaria", "002"}),
                new ListViewItem(new string[] { "Documento de", "003"}),
                new ListViewItem(new string[] { "Tipo documento", "004"}),
                new ListViewItem(new string[] { "Folio", "005"}),
                new ListViewItem(new string[] { "UUID relacionado", "006"})
            };
            // Construct object.
            documentFieldSelector.FillListViewSection(items);
        }

        /// <summary>
        /// The &amp;&amp; operator short-circuits, so once one check fails the later controls are
        /// not validated; the document type filter is not checked here.
        /// </summary>
        private bool ValidateFormInput()
        {
            // Validate inputs.
            return dateRangeFilter.IsValidInput() && bankDocumentFilter.IsValidInput() && documentFieldSelector.IsValidInput();
        }

        /// <summary>
        /// Fields is the same selection that SubmitForm uses for the sheet columns.
        /// </summary>
        private BankDocumentFilterWindowModel CreateBankDocumentFilter()
        {
            return new BankDocumentFilterWindowModel()
            {
                DateRangeFilter = dateRangeFilter.FilterData,
                Fields = documentFieldSelector.SelectedItems,
                BankDocumentFilter = bankDocumentFilter.FilterData,
            };
        }
#endregion


        private void BgwSdkRequest_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Runs on the worker thread: validation, the buttons and Close run on the form's thread
            // (Invoke). SubmitForm only reads the controls, which the cross-thread checks switched
            // off in the constructor allow.
            bool isValidInput = (bool)Invoke((Func<bool>)ValidateFormInput);
            // The buttons are still enabled at this point, and the completed handler re-enables
            // them again anyway.
            if (!isValidInput)
            {
                return;
            }

            // Freezes UI - Until the processing is finished.
            Invoke((Action)(() =>
            {
                btnAceptar.Enabled = false;
                btnCancelar.Enabled = false;
            }));
            Cursor.Current = Cursors.WaitCursor;
            SubmitForm();
            // Closes right after writing. On invalid input or an error the form stays open and the
            // buttons are re-enabled by the completed handler, which shows the error.
            Invoke((Action)Close);
        }

        /// <summary>
        /// Runs on the form's thread after DoWork ends, whether it returned early, closed the form
        /// or threw; an exception from the SDK call or from SubmitForm arrives in e.Error.
        /// </summary>
        private void BgwSdkRequest_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            // Release UI.
            btnAceptar.Enabled = true;
            btnCancelar.Enabled = true;
            if (e.Error != null)
                MessageBox.Show(e.Error.Message, Text);
        }

        /// <summary>
        /// Fills the controls only after the form is shown, so an initialization failure can be
        /// reported and the dialog closed.
        /// </summary>
        private void FrmBankDocuments_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                InitializeCustomComponents();
            }
            catch (ArgumentException)
            {
                // An ArgumentException gets a fixed message about needing a SQL database, while
                // any other exception shows its own message; both cases close the dialog.
                MessageBox.Show("Las funciones de BriteVex® Hoja Electrónica del ADD solo estarán disponibles para ADD en base de datos SQL.", "Empresa activa.");
                Close();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Empresa activa.");
                Close();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
