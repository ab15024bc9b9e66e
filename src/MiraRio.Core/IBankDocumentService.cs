/*
 * Declares session-scoped lookups of filtered bank documents and of bank accounts.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public interface IBankDocumentService
    {
        List<BankDocument> GetBankDocument(Session session, BankDocumentFilterWindowModel filter);

        List<BankAccount> GetBankAccounts(Session session);
    }
}
