/*
 * Forwards bank-account and bank-document queries, with their session and filter, unchanged to
 * another IBankDocumentService given at construction, and returns its lists as they come without
 * adding logic of its own.
 */
using System.Collections.Generic;
using MiraRio.Core.Schema;
using MiraRio.Schema;

namespace MiraRio.Core
{
    public class BankDocumentService : IBankDocumentService
    {
        private readonly IBankDocumentService _bankDocumentService;

        /// <summary>
        /// There is no null check, so a null argument is stored as is and each later call then
        /// throws NullReferenceException.
        /// </summary>
        public BankDocumentService(IBankDocumentService bankDocumentService)
        {
            _bankDocumentService = bankDocumentService;
        }

        public List<BankAccount> GetBankAccounts(Session session)
        {
            return _bankDocumentService.GetBankAccounts(session);
        }

        public List<BankDocument> GetBankDocument(Session session, BankDocumentFilterWindowModel filter)
        {
            return _bankDocumentService.GetBankDocument(session, filter);
        }
    }
}
