using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MiraRio.Core;
using MiraRio.Dialogs.Utilities;
using MiraRio.Schema;

namespace MiraRio.Dialogs
{
    /// <summary>
    /// Contabilidad: the journal entries (pólizas) or their movements of the company open in the accounting SDK, by
    /// date, journal type and number, and for movements by account, with the fields that JournalAndMovementsConfiguration
    /// offers for each kind, written into the sheet from the active cell.
    /// </summary>
    public partial class frmJournalAndMovements : Form
    {
        public Worksheet F3Worksheet { get; set; }
        public Range F3Cell { get; set; }
        public Workbook WorkBook { get; set; }

        private ExcelUtility excelUtility;
        private JournalAndMovements journalAndMovements;

        public frmJournalAndMovements()
        {
            InitializeComponent();
            // As in the other dialogs, SubmitForm reads the filters from the worker thread.
            CheckForIllegalCrossThreadCalls = false;
        }

        private void InitializeCustomComponents()
        {
            journalAndMovements = new JournalAndMovements(new LoginService(new ContpaqLegacySessionProvider()), new CompanyService(new ContpaqLegacyCompanyProvider()),
                new JournalEntryTypeService(new ContpaqLegacyJournalEntryTypeProvider()), new JournalEntryService(new ContpaqLegacyJournalEntryProvider()));

            // The account boxes take the company's account mask (digits where it has an X).
            mtbCuentaInicial.Mask = JournalAndMovementsConfiguration.CompanyAccountMask;
            mtbCuentaFinal.Mask = JournalAndMovementsConfiguration.CompanyAccountMask;
            // "Todas" gives journal type 0 (every type); the number range applies only within one type.
            cmbTipoPoliza.Items.Add("Todas");
            cmbTipoPoliza.Items.AddRange(JournalAndMovementsConfiguration.JournalTypes.Select(x => (object)x.Name).ToArray());
            cmbTipoPoliza.SelectedIndex = 0;
            // The twelve account types are AccountingAccountOptions 1..12; the last item, "Algunas", is the account range.
            cmbTipoCuenta.Items.AddRange(JournalAndMovementsConfiguration.AccountTypes.ToArray());
            cmbTipoCuenta.SelectedIndex = 0;
            cmbTipoDocumento.Items.AddRange(JournalAndMovementsConfiguration.DocumentTypes.ToArray());
            cmbTipoDocumento.SelectedIndex = 0;
            chkFolio_CheckedChanged(chkFolio, EventArgs.Empty);
            chkCuentas_CheckedChanged(chkCuentas, EventArgs.Empty);

            excelUtility = new ExcelUtility(F3Worksheet, F3Cell, WorkBook);
        }

        #region Events

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            bgwSdkRequest.RunWorkerAsync();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void documentFieldSelector_Enter(object sender, EventArgs e)
        {
            // Enter inside the selector moves a field; it must not also press Aceptar.
            AcceptButton = null;
        }

        private void documentFieldSelector_Leave(object sender, EventArgs e)
        {
            AcceptButton = btnAceptar;
        }

        /// <summary>
        /// The fields of the kind chosen; the account filter and the entries' UUID are for movements only.
        /// </summary>
        private void cmbTipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            string documentType = cmbTipoDocumento.SelectedItem.ToString();
            documentFieldSelector.ClearListViewSections();
            documentFieldSelector.FillListViewSection(JournalAndMovementsConfiguration.AvailableFields.Where(x => x.DocumentType == documentType)
                .Select(x => new ListViewItem(new string[] { x.DocumentField, x.Order })).ToList());
            bool movements = cmbTipoDocumento.SelectedIndex == 1;
            chkCuentas.Enabled = movements;
            chkCuentas.Checked = chkCuentas.Checked && movements;
            chkAsociaciones.Enabled = movements;
        }

        private void cmbTipoPoliza_SelectedIndexChanged(object sender, EventArgs e)
        {
            chkFolio.Enabled = cmbTipoPoliza.SelectedIndex > 0;
            chkFolio.Checked = chkFolio.Checked && chkFolio.Enabled;
        }

        private void chkFolio_CheckedChanged(object sender, EventArgs e)
        {
            grpFolio.Enabled = chkFolio.Checked;
        }

        private void chkCuentas_CheckedChanged(object sender, EventArgs e)
        {
            grpCuentas.Enabled = chkCuentas.Checked;
            cmbTipoCuenta_SelectedIndexChanged(cmbTipoCuenta, EventArgs.Empty);
        }

        private void cmbTipoCuenta_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool range = AccountType() == AccountingAccountOptions.SeleccionRango;
            mtbCuentaInicial.Enabled = mtbCuentaFinal.Enabled = btnCuentaInicial.Enabled = btnCuentaFinal.Enabled = range;
        }

        private void btnCuentaInicial_Click(object sender, EventArgs e)
        {
            SelectAccount(btnCuentaInicial, mtbCuentaInicial);
        }

        private void btnCuentaFinal_Click(object sender, EventArgs e)
        {
            SelectAccount(btnCuentaFinal, mtbCuentaFinal);
        }

        private void frmJournalAndMovements_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                InitializeCustomComponents();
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
            Invoke((Action)Close);
        }

        private void BgwSdkRequest_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            btnAceptar.Enabled = true;
            btnCancelar.Enabled = true;
            if (e.Error != null)
                MessageBox.Show(e.Error.Message, Text);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The accounting SDK's account search, under the button; the account picked goes into the box.
        /// </summary>
        private void SelectAccount(Button button, MaskedTextBox box)
        {
            var location = button.PointToScreen(new System.Drawing.Point(0, button.Height));
            string account = journalAndMovements.SelectAccount(Handle.ToInt32(), location.X, location.Y);
            if (!string.IsNullOrEmpty(account))
                box.Text = account;
        }

        /// <summary>
        /// Todas without the account filter; else the type chosen, "Algunas" being the range.
        /// </summary>
        private AccountingAccountOptions AccountType()
        {
            if (!chkCuentas.Checked)
                return AccountingAccountOptions.Todas;
            return cmbTipoCuenta.SelectedIndex == cmbTipoCuenta.Items.Count - 1 ? AccountingAccountOptions.SeleccionRango : (AccountingAccountOptions)(cmbTipoCuenta.SelectedIndex + 1);
        }

        private bool ValidateFormInput()
        {
            string title = "Folio de póliza";
            if (chkFolio.Checked && !int.TryParse(txtFolioInicial.Text, out _))
                return Warn("Debe escribir un número para Folio Inicial.", title, txtFolioInicial);
            if (chkFolio.Checked && !int.TryParse(txtFolioFinal.Text, out _))
                return Warn("Debe escribir un número para Folio Final.", title, txtFolioFinal);

            title = "Cuentas";
            if (AccountType() == AccountingAccountOptions.SeleccionRango && !mtbCuentaInicial.MaskCompleted)
                return Warn("Debe escribir un valor para Cuenta Inicial.", title, mtbCuentaInicial);
            if (AccountType() == AccountingAccountOptions.SeleccionRango && !mtbCuentaFinal.MaskCompleted)
                return Warn("Debe escribir un valor para Cuenta Final.", title, mtbCuentaFinal);

            return dateRangeFilter.IsValidInput() && documentFieldSelector.IsValidInput();
        }

        private static bool Warn(string message, string title, TextBoxBase box)
        {
            MessageBox.Show(message, title);
            box.SelectAll();
            box.Focus();
            return false;
        }

        /// <summary>
        /// Reads the entries or the movements through the accounting SDK and writes one row each (one per linked CFDI
        /// when its UUID is asked), the fields in the order chosen.
        /// </summary>
        private void SubmitForm()
        {
            var heManager = new HEManager();
            List<string> fields = documentFieldSelector.SelectedItems;
            var dates = dateRangeFilter.FilterData;
            var numbers = chkFolio.Checked ? new NumberRangeFilter { InitialNumber = int.Parse(txtFolioInicial.Text), FinalNumber = int.Parse(txtFolioFinal.Text) } : new NumberRangeFilter { FinalNumber = int.MaxValue };
            int journalType = cmbTipoPoliza.SelectedIndex > 0 ? JournalAndMovementsConfiguration.JournalTypes[cmbTipoPoliza.SelectedIndex - 1].Number : 0;

            List<object[]> rows;
            if (cmbTipoDocumento.SelectedIndex == 0)
            {
                var entries = heManager.GetJournalEntryDataByFilter(new JournalEntryFilterWindowModel { DateRangeFilter = dates, NumberRangeFilter = numbers, JournalEntryTypeCode = journalType, Fields = fields });
                rows = entries.Select(x => fields.Select(f => DataSolver.GetDataFromQueryData(x, TagDomain.ConvertFromEntry(f, TagDomain.JournalFields))).ToArray()).ToList();
            }
            else
            {
                var movements = heManager.GetJournalEntryMovementDataByFilter(new JournalEntryMovementFilterWindowModel
                {
                    DateRangeFilter = dates,
                    NumberRangeFilter = numbers,
                    JournalEntryTypeCode = journalType,
                    Fields = fields,
                    AccountType = AccountType(),
                    AccountingAccountRangeFilter = new AccountingAccountRangeFilter { InitialAccount = mtbCuentaInicial.Text, FinalAccount = mtbCuentaFinal.Text },
                    EnableJournalAsociations = chkAsociaciones.Checked
                });
                rows = movements.Select(x => fields.Select(f => DataSolver.GetDataFromQueryData(x, TagDomain.ConvertFromEntry(f, TagDomain.JournalMovementFields))).ToArray()).ToList();
            }

            excelUtility.PrintColumns(fields);
            excelUtility.Print(rows);
            excelUtility.Finish();
        }

        #endregion
    }
}
