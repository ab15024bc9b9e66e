using MiraRio.Schema;
using SDKCONTPAQNGLib;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace MiraRio.Core
{
    public class JournalAndMovements
    {
        #region Private attributes

        private ILoginService _loginService;
        private ICompanyService _companyService;
        private IJournalEntryTypeService _journalEntryTypeService;
        private IJournalEntryService _journalEntryService;

        #endregion Private attributes


        #region Constructors

        public JournalAndMovements(ILoginService loginService, ICompanyService companyService, IJournalEntryTypeService journalEntryTypeService, IJournalEntryService journalEntryService)
        {
            _loginService = loginService;
            _companyService = companyService;
            _journalEntryService = journalEntryService;
            _journalEntryTypeService = journalEntryTypeService;
        }

        #endregion Constructors


        /// <summary>
        /// Any exception from login, opening or reading is swallowed, so callers get an empty list
        /// and cannot tell a failure from a company with no types.
        /// </summary>
        public List<JournalEntryType> GetJournalTypes()
        {
            var journalTypeList = new List<JournalEntryType>();

            try
            {
                // A new manager is built on every call from the same injected services.
                AccountingManager accountingManager = new AccountingManager(_loginService, _companyService, _journalEntryTypeService, _journalEntryService);

                //Get the logged session
                var session = accountingManager.GetLogin();

                //Open company
                accountingManager.OpenCompany(session, MiraRio.Core.AddOpenCompaniesManager.GetAlias());

                journalTypeList = accountingManager.GetJournalEntryTypes(session);
            }
            catch (Exception)
            {
            }

            return journalTypeList;
        }


        /// <summary>
        /// Return the account number using the legacy.
        /// </summary>
        /// <param name="ahWnd">It's a handle with window number. Type INT.</param>
        /// <param name="locationX">Spacing left in pixels. Type INT.</param>
        /// <param name="locationY">Spacing from above in pixels. Type INT.</param>
        /// <returns>Returns the account number. Type STRING</returns>
        public string SelectAccount(int ahWnd, int locationX, int locationY)
        {
            // Unlike GetJournalTypes, exceptions here reach the caller.
            AccountingManager accountingManager = new AccountingManager(_loginService, _companyService, _journalEntryTypeService, _journalEntryService);

            //Get the logged session
            var session = accountingManager.GetLogin();

            //Open company
            accountingManager.OpenCompany(session, MiraRio.Core.AddOpenCompaniesManager.GetAlias());

            // Passed by ref to the search, so it stays empty if the search writes nothing back.
            string accountValue = string.Empty;

            // The legacy session is bound after OpenCompany, so the search runs against the
            // company opened above.
            var account = new TSdkCuenta();

            //Cargamos la sesion activa
            account.setSesion(session.LegacySession);

            account.ejecutaBusquedaCuenta(ahWnd, locationX, locationY, ref accountValue);

            return accountValue;
        }

        /// <summary>
        /// Return the account Mask using the legacy.
        /// </summary>
        /// <returns>Returns the account Mask. Type STRING</returns>
        public string GetCompanyAccountMask()
        {
            AccountingManager accountingManager = new AccountingManager(_loginService, _companyService, _journalEntryTypeService, _journalEntryService);

            //Get the logged session
            var session = accountingManager.GetLogin();

            //Open company
            accountingManager.OpenCompany(session, MiraRio.Core.AddOpenCompaniesManager.GetAlias());

            // Same order as SelectAccount: the company is opened first, then the legacy session is
            // bound before Mascarilla is read.
            var company = new TSdkEmpresa();
            company.setSesion(session.LegacySession);
            return company.Mascarilla;
        }
    }
}
