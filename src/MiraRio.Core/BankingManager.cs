/*
 * Puts login, company and bank-document operations behind one object that implements all three
 * interfaces, forwarding each call to the matching injected service. The Session returned by
 * DoLogin or GetLogin is the same type that OpenCompany and the bank methods take, and it passes
 * through this class untouched.
 */
using MiraRio.Core;
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public class BankingManager : ILoginService, ICompanyService, IBankDocumentService
    {
        private readonly ILoginService loginService;
        private readonly ICompanyService companyService;
        private readonly IBankDocumentService bankDocumentService;


        /// <summary>
        /// Each dependency is stored without a null check, so a null one fails with
        /// NullReferenceException only when a method that uses it is called.
        /// </summary>
        public BankingManager(ILoginService loginService, ICompanyService companyService, IBankDocumentService bankDocumentService)
        {
            this.loginService = loginService;
            this.companyService = companyService;
            this.bankDocumentService = bankDocumentService;
        }

        public Session DoLogin(string username, string password)
        {
            return loginService.DoLogin(username, password);
        }

        public Session GetLogin()
        {
            return loginService.GetLogin();
        }

        public List<Company> GetCompanies()
        {
            return companyService.GetCompanies();
        }

        public void OpenCompany(Session session, string DBName)
        {
            companyService.OpenCompany(session, DBName);
        }

        public List<BankDocument> GetBankDocument(Session session, BankDocumentFilterWindowModel filter)
        {
            return bankDocumentService.GetBankDocument(session, filter);
        }

        public List<BankAccount> GetBankAccounts(Session session)
        {
            return bankDocumentService.GetBankAccounts(session);
        }
    }
}
