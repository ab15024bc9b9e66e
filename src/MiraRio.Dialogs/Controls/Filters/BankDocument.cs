/*
 * A bank-document filter: a checkbox turns on a group with a bank-account list and a document-type
 * list, and FilterData turns the choices into a BankDocumentFilter. The account list is filled
 * lazily on the first checkbox change, through BankingManager (log in, open the company by alias,
 * fetch accounts), and shows "Todas" followed by "Code - Name" entries. GetSelectedBankAccount
 * reverses that text format to find the BankAccount object in _bankAccounts. Callers must supply
 * the document types through DocumentoDeItems.
 */
using MiraRio.Core;
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MiraRio.Dialogs.Controls.Filters
{
    public partial class BankDocument : UserControl, ICustomControl
    {
        /// <summary>
        /// Accounts from the last load, used to turn the selected combo text back into a
        /// BankAccount; empty until the first checkbox change.
        /// </summary>
        private List<BankAccount> _bankAccounts = new List<BankAccount>();
        /// <summary>
        /// Makes the account load run only on the first CheckedChanged; later toggles only enable
        /// or disable the group.
        /// </summary>
        private bool firstTimeEnabled = true;

        public BankDocument()
        {
            InitializeComponent();
            // The designer leaves the checkbox unchecked, so the group starts disabled.
            CustomControlCommon.EnableDisableControl(gbDoctoBancario, chbDoctoBancario.Checked);
        }

        #region Public Properties

        /// <summary>
        /// This control never adds document types itself; they exist only if a caller adds them
        /// here.
        /// </summary>
        public ComboBox.ObjectCollection DocumentoDeItems { get { return cbDocumentoDe.Items; } }

        public object DocumentoDe { get { return cbDocumentoDe.SelectedItem; } }

        public int DocumentoDeIndice { get { return cbDocumentoDe.SelectedIndex; } set { cbDocumentoDe.SelectedIndex = value; } }

        /// <summary>
        /// Returns a new empty BankAccount for "Todas", otherwise the matching loaded account, or
        /// null when no code matches.
        /// </summary>
        public BankAccount CuentaBancaria { get { return GetSelectedBankAccount(); } }

        public int CuentaBancariaIndice { get { return cbCuentaBancaria.SelectedIndex; } set { cbCuentaBancaria.SelectedIndex = value; } }

        public BankDocumentFilter FilterData
        {
            get
            {
                BankDocumentFilter filterData = new BankDocumentFilter();

                // When the checkbox is off, the filter is returned with default values and Enable
                // left unset.
                if (chbDoctoBancario.Checked)
                {
                    filterData.BankAccount = GetSelectedBankAccount().Code;
                    filterData.BankDocumentType = cbDocumentoDe.SelectedItem.ToString();
                    filterData.Enable = chbDoctoBancario.Checked;
                }

                return filterData;
            }
        }

        #endregion

        #region Public Methods

        private void chbDoctoBancario_CheckedChanged(object sender, EventArgs e)
        {
            var chbox = (CheckBox)sender;
            CustomControlCommon.EnableDisableControl(gbDoctoBancario, chbox.Checked);
            
            if (firstTimeEnabled)
            {
                // Loading happens here rather than in the constructor, so the legacy session and
                // company are opened only once the filter is first switched.
                InitializeCustomConfiguration();
                firstTimeEnabled = false;
            }
        }

        public bool IsValidInput()
        {
            if (chbDoctoBancario.Checked)
            {
                string stringMsg = string.Empty;
                string title = "Documento Bancario";

                // Stops at the first empty list and shows its message; only item counts are
                // checked here.
                if(cbDocumentoDe.Items.Count == 0)
                {
                    stringMsg = "Debe de seleccionar un valor para Documento De.";
                    MessageBox.Show(stringMsg, title);
                    return false;
                }

                if(cbCuentaBancaria.Items.Count == 0)
                {
                    stringMsg = "Debe de seleccionar un valor para Cuenta Bancaria.";
                    MessageBox.Show(stringMsg, title);
                    return false;
                }
            }

            return true;
        }

        private List<BankAccount> LoadBankAccounts()
        {
            // A fresh service chain and session are built on each call, and the company is chosen
            // by the alias from AddOpenCompaniesManager.
            ILoginService loginService = new LoginService(new ContpaqLegacySessionProvider());
            ICompanyService companyService = new CompanyService(new ContpaqLegacyCompanyProvider());
            IBankDocumentService bankDocumentService = new BankDocumentService(new ContpaqLegacyBankDocumentProvider());

            BankingManager bankingManager = new BankingManager(loginService, companyService, bankDocumentService);

            Session session = bankingManager.GetLogin();
            bankingManager.OpenCompany(session, AddOpenCompaniesManager.GetAlias());
            
            return bankingManager.GetBankAccounts(session);          
        }

        private void InitializeCustomConfiguration()
        {
           
            // "Todas" sits at index 0, so the account at list position i appears at combo index i
            // + 1.
            cbCuentaBancaria.Items.Add("Todas");
            cbCuentaBancaria.SelectedIndex = 0;

            _bankAccounts = LoadBankAccounts();

            // The "Code - Name" text is the format GetSelectedBankAccount splits on '-'.
            _bankAccounts.ForEach(x => { cbCuentaBancaria.Items.Add($"{x.Code} - {x.Name}"); });

        }

        private BankAccount GetSelectedBankAccount()
        {
            string selectedText = cbCuentaBancaria.SelectedItem.ToString();
            if (selectedText.Equals("Todas"))
                return new BankAccount();
                   
            // For example, "A1 - Main" splits into "A1 " and " Main"; the first token is trimmed
            // to "A1" and compared with each Code.
            string[] selectionTokens = selectedText.Split('-');
            return (from z in _bankAccounts
                    where z.Code.Equals(selectionTokens[0].Trim())
                    select z).FirstOrDefault();          
        }

        /// <summary>
        /// Explicit interface implementation that reports the UserControl's own Enabled state.
        /// </summary>
        bool ICustomControl.Enabled => this.Enabled;

        #endregion
    }
}
