/*
 * Reads bank accounts and bank documents (incomes, expenses, deposits and checks) from the CONTPAQ
 * legacy SDK and maps them into BankAccount and BankDocument objects. GetBankDocuments creates one
 * set of SDK objects, binds each to the caller's legacy session, and passes them to four per-type
 * query methods. Each query walks a date-range cursor and hands every record to an Add method. The
 * Add method positions the shared account, document-type and documentoDe lookups and applies the
 * account filter. When the "UUID relacionado" field is requested, associated CFDI UUIDs are
 * fetched per document and each document is expanded into one row per UUID.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using SDKCONTPAQNGLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MiraRio.Core
{
    public class ContpaqLegacyBankDocumentProvider : IBankDocumentService
    {
        /// <summary>
        /// Account ids are not enumerated directly; ids are probed from 1 upward and the scan stops
        /// after 10 consecutive misses. For example, if only ids 1, 2 and 5 exist, ids 1 to 15 are
        /// probed: 6 to 15 are ten misses in a row. A gap of ten or more ids hides any later
        /// accounts, and if ids 1 to 10 all miss, an empty list is returned.
        /// </summary>
        public List<BankAccount> GetBankAccounts(Session session)
        {
            List<BankAccount> bankAccounts = new List<BankAccount>();
            TSdkCuentaCheque sdkCuentaCheque = new TSdkCuentaCheque();
            TSdkSesion sdkSesion = session.LegacySession;
            sdkCuentaCheque.setSesion(sdkSesion);
            sdkCuentaCheque.iniciarInfo();

            // Starts at 1 because the probe loop treats ids as a sequence counting upward from
            // there.
            int bankACcountId = 1;
            int bankAccountNotFoundCount = 0;
            int sdkResult = 0;

            do
            {
                sdkResult = sdkCuentaCheque.buscaPorId(bankACcountId);
                // A result of 0 is treated as "no account with this id"; any other value means the
                // SDK object now holds that account's Codigo and Nombre.
                if (sdkResult == 0)
                {
                    bankAccountNotFoundCount++;
                }
                else
                {
                    BankAccount bankAccount = new BankAccount()
                    {
                        Code = sdkCuentaCheque.Codigo,
                        Name = sdkCuentaCheque.Nombre
                    };
                    bankAccounts.Add(bankAccount);
                    // Resetting the counter after a hit means only consecutive misses end the
                    // loop, so gaps shorter than ten ids are skipped over.
                    bankAccountNotFoundCount = 0;
                }
                bankACcountId++;
            }
            while (bankAccountNotFoundCount < 10);

            return bankAccounts;
        }

        /// <summary>
        /// Delegates to GetBankDocuments.
        /// </summary>
        public List<BankDocument> GetBankDocument(Session session, BankDocumentFilterWindowModel filter)
        {
            return GetBankDocuments(session, filter);
        }

        /// <summary>
        /// The SDK objects are created and bound to the session once here, then shared by every
        /// per-type query and every Add call, so their current record changes as documents are
        /// processed. The documents are appended in the order the queries run, and the list is
        /// optionally expanded by CFDI associations before it is returned.
        /// </summary>
        public List<BankDocument> GetBankDocuments(Session session, BankDocumentFilterWindowModel filter)
        {
            List<BankDocument> bankDocuments = new List<BankDocument>();

            TSdkSesion sdkSesion = session.LegacySession;
            TSdkIngreso sdkIngreso = new TSdkIngreso();
            TSdkEgreso sdkEgreso = new TSdkEgreso();
            TSdkDeposito sdkDeposito = new TSdkDeposito();
            TSdkCheque sdkCheque = new TSdkCheque();
            TSdkCuentaCheque sdkCuentaCheque = new TSdkCuentaCheque();
            TSdkTipoDocumento sdkTipoDocumento = new TSdkTipoDocumento();
            TSdkDocumentoDe sdkDocumentoDe = new TSdkDocumentoDe();

            sdkIngreso.setSesion(sdkSesion);
            sdkEgreso.setSesion(sdkSesion);
            sdkDeposito.setSesion(sdkSesion);
            sdkCheque.setSesion(sdkSesion);
            sdkCuentaCheque.setSesion(sdkSesion);
            sdkTipoDocumento.setSesion(sdkSesion);
            sdkDocumentoDe.setSesion(sdkSesion);

            // Only the three lookup objects are initialized here; the four document objects are
            // driven through their own date-range query methods instead.
            sdkCuentaCheque.iniciarInfo();
            sdkTipoDocumento.iniciarInfo();
            sdkDocumentoDe.iniciarInfo();


            // With the filter enabled, only the type whose name matches the string exactly is
            // queried. Any other value, including null or a differently spelled name, matches no
            // case, so the result is an empty list.
            if (filter.BankDocumentFilter.Enable)
            {
                switch (filter.BankDocumentFilter.BankDocumentType)
                {
                    case "Cheques":
                        bankDocuments.AddRange(GetBankCheckDocuments(sdkSesion, sdkCheque, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
                        break;
                    case "Egresos":
                        bankDocuments.AddRange(GetBankExpenseDocuments(sdkSesion, sdkEgreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
                        break;
                    case "Ingresos":
                        bankDocuments.AddRange(GetBankIncomeDocuments(sdkSesion, sdkIngreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
                        break;
                    case "Depósitos":
                        bankDocuments.AddRange(GetBankDepositDocuments(sdkSesion, sdkDeposito, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
                        break;
                }
            }
            else
            {
                // With the filter disabled, all four types are queried in this order: incomes,
                // expenses, deposits, checks. The returned list keeps that grouping.
                bankDocuments.AddRange(GetBankIncomeDocuments(sdkSesion, sdkIngreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
                bankDocuments.AddRange(GetBankExpenseDocuments(sdkSesion, sdkEgreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
                bankDocuments.AddRange(GetBankDepositDocuments(sdkSesion, sdkDeposito, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
                bankDocuments.AddRange(GetBankCheckDocuments(sdkSesion, sdkCheque, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, filter));
            }

            // The association step is only done when the requested fields include this exact
            // label. In that case the returned list may contain more rows than there are
            // documents.
            if (filter.Fields.Contains("UUID relacionado"))
            {
                GetAsociations(sdkSesion, bankDocuments);
                return TransformBankDocumentsAsociations(bankDocuments);
            }
            else return bankDocuments;
        }

        /// <summary>
        /// The date range comes from filter.DateRangeFilter. The account filter is applied per
        /// record inside AddIncomeDocument rather than in the SDK query.
        /// </summary>
        public List<BankDocument> GetBankIncomeDocuments(TSdkSesion sdkSesion, TSdkIngreso sdkIngreso, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, BankDocumentFilterWindowModel filter)
        {
            List<BankDocument> bankIncomeDocuments = new List<BankDocument>();

            int sdkResult = sdkIngreso.consultaPorFechaEmision_buscaPorLlave(filter.DateRangeFilter.InitialDate, filter.DateRangeFilter.FinalDate);

            // A result of 1 is the only value that starts the walk; any other result returns an
            // empty list.
            if (sdkResult == 1)
            {
                // The first record is added right after buscaPrimero. Each later record is added
                // only while buscaSiguiente returns 1. The expense, deposit and check methods
                // below follow the same pattern.
                sdkIngreso.consultaPorFechaEmision_buscaPrimero();
                AddIncomeDocument(sdkIngreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankIncomeDocuments, filter.BankDocumentFilter);
                while (sdkIngreso.consultaPorFechaEmision_buscaSiguiente() == 1)
                {
                    AddIncomeDocument(sdkIngreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankIncomeDocuments, filter.BankDocumentFilter);
                }
            }

            return bankIncomeDocuments;
        }

        public List<BankDocument> GetBankExpenseDocuments(TSdkSesion sdkSesion, TSdkEgreso sdkEgreso, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, BankDocumentFilterWindowModel filter)
        {
            List<BankDocument> bankExpenseDocuments = new List<BankDocument>();

            int sdkResult = sdkEgreso.consultaPorFechaEmision_buscaPorLlave(filter.DateRangeFilter.InitialDate, filter.DateRangeFilter.FinalDate);

            if (sdkResult == 1)
            {
                sdkEgreso.consultaPorFechaEmision_buscaPrimero();
                AddExpenseDocument(sdkEgreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankExpenseDocuments, filter.BankDocumentFilter);
                while (sdkEgreso.consultaPorFechaEmision_buscaSiguiente() == 1)
                {
                    AddExpenseDocument(sdkEgreso, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankExpenseDocuments, filter.BankDocumentFilter);
                }
            }
            return bankExpenseDocuments;
        }

        public List<BankDocument> GetBankDepositDocuments(TSdkSesion sdkSesion, TSdkDeposito sdkDeposito, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, BankDocumentFilterWindowModel filter)
        {
            List<BankDocument> bankDepositDocuments = new List<BankDocument>();

            // Deposits are selected with the consultaPorFechaAplicacion query, while incomes,
            // expenses and checks use consultaPorFechaEmision.
            int sdkResult = sdkDeposito.consultaPorFechaAplicacion_buscaPorLlave(filter.DateRangeFilter.InitialDate, filter.DateRangeFilter.FinalDate);

            if (sdkResult == 1)
            {
                sdkDeposito.consultaPorFechaAplicacion_buscaPrimero();
                AddDepositDocument(sdkDeposito, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankDepositDocuments, filter.BankDocumentFilter);
                while (sdkDeposito.consultaPorFechaAplicacion_buscaSiguiente() == 1)
                {
                    AddDepositDocument(sdkDeposito, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankDepositDocuments, filter.BankDocumentFilter);
                }
            }
            return bankDepositDocuments;
        }

        public List<BankDocument> GetBankCheckDocuments(TSdkSesion sdkSesion, TSdkCheque sdkCheque, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, BankDocumentFilterWindowModel filter)
        {
            List<BankDocument> bankCheckDocuments = new List<BankDocument>();

            int sdkResult = sdkCheque.consultaPorFechaEmision_buscaPorLlave(filter.DateRangeFilter.InitialDate, filter.DateRangeFilter.FinalDate);

            if (sdkResult == 1)
            {
                sdkCheque.consultaPorFechaEmision_buscaPrimero();
                AddCheckDocument(sdkCheque, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankCheckDocuments, filter.BankDocumentFilter);
                while (sdkCheque.consultaPorFechaEmision_buscaSiguiente() == 1)
                {
                    AddCheckDocument(sdkCheque, sdkCuentaCheque, sdkTipoDocumento, sdkDocumentoDe, bankCheckDocuments, filter.BankDocumentFilter);
                }
            }
            return bankCheckDocuments;
        }

        /// <summary>
        /// Repositions the three shared lookup objects onto the ids and code carried by the current
        /// income record. Their Codigo and Nombre are then read for the filter and the output row.
        /// The expense, deposit and check variants below differ only in the source SDK object.
        /// </summary>
        private void AddIncomeDocument(TSdkIngreso sdkIngreso, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, List<BankDocument> bankDocuments, BankDocumentFilter filter)
        {
            // These lookups must run before EvaluateFilterCondition, because the filter compares
            // against sdkCuentaCheque.Codigo as it stands after this call.
            sdkCuentaCheque.buscaPorId(sdkIngreso.IdCuentaCheques);
            sdkTipoDocumento.buscaPorCodigo(sdkIngreso.TipoDocumento);
            sdkDocumentoDe.buscaPorId(sdkIngreso.IdDocumentoDe);

            bool filterBankDocumentEval = EvaluateFilterCondition(sdkCuentaCheque.Codigo, sdkDocumentoDe.Nombre, filter);
            if (filterBankDocumentEval)
            {
                // UUIDReferences starts as an empty string rather than null, so a later Split in
                // TransformBankDocumentsAsociations always has a string to split. Date is
                // formatted with ToShortDateString, so its text depends on the current culture.
                BankDocument incomeDocument = new BankDocument()
                {
                    BankAccount = sdkCuentaCheque.Codigo,
                    Date = sdkIngreso.Fecha.ToShortDateString(),
                    BankDocumentType = sdkDocumentoDe.Nombre,
                    DocumentType = sdkTipoDocumento.Nombre,
                    Guid = sdkIngreso.Guid,
                    Number = sdkIngreso.Folio,
                    UUIDReferences = ""
                };
                bankDocuments.Add(incomeDocument);
            }

        }

        private void AddExpenseDocument(TSdkEgreso sdkEgreso, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, List<BankDocument> bankDocuments, BankDocumentFilter filter)
        {
            sdkCuentaCheque.buscaPorId(sdkEgreso.IdCuentaCheques);
            sdkTipoDocumento.buscaPorCodigo(sdkEgreso.TipoDocumento);
            sdkDocumentoDe.buscaPorId(sdkEgreso.IdDocumentoDe);

            bool filterBankDocumentEval = EvaluateFilterCondition(sdkCuentaCheque.Codigo, sdkDocumentoDe.Nombre, filter);
            if (filterBankDocumentEval)
            {
                BankDocument expenseDocument = new BankDocument()
                {
                    BankAccount = sdkCuentaCheque.Codigo,
                    Date = sdkEgreso.Fecha.ToShortDateString(),
                    BankDocumentType = sdkDocumentoDe.Nombre,
                    DocumentType = sdkTipoDocumento.Nombre,
                    Guid = sdkEgreso.Guid,
                    Number = sdkEgreso.Folio,
                    UUIDReferences = ""
                };
                bankDocuments.Add(expenseDocument);
            }

        }

        private void AddDepositDocument(TSdkDeposito sdkDeposito, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, List<BankDocument> bankDocuments, BankDocumentFilter filter)
        {
            sdkCuentaCheque.buscaPorId(sdkDeposito.IdCuentaCheques);
            sdkTipoDocumento.buscaPorCodigo(sdkDeposito.TipoDocumento);
            sdkDocumentoDe.buscaPorId(sdkDeposito.IdDocumentoDe);

            bool filterBankDocumentEval = EvaluateFilterCondition(sdkCuentaCheque.Codigo, sdkDocumentoDe.Nombre, filter);
            if (filterBankDocumentEval)
            {
                BankDocument depositDocument = new BankDocument()
                {
                    BankAccount = sdkCuentaCheque.Codigo,
                    Date = sdkDeposito.Fecha.ToShortDateString(),
                    BankDocumentType = sdkDocumentoDe.Nombre,
                    DocumentType = sdkTipoDocumento.Nombre,
                    Guid = sdkDeposito.Guid,
                    Number = sdkDeposito.Folio,
                    UUIDReferences = ""
                };
                bankDocuments.Add(depositDocument);
            }
        }

        private void AddCheckDocument(TSdkCheque sdkCheque, TSdkCuentaCheque sdkCuentaCheque, TSdkTipoDocumento sdkTipoDocumento, TSdkDocumentoDe sdkDocumentoDe, List<BankDocument> bankDocuments, BankDocumentFilter filter)
        {
            sdkCuentaCheque.buscaPorId(sdkCheque.IdCuentaCheques);
            sdkTipoDocumento.buscaPorCodigo(sdkCheque.TipoDocumento);
            sdkDocumentoDe.buscaPorId(sdkCheque.IdDocumentoDe);

            bool filterBankDocumentEval = EvaluateFilterCondition(sdkCuentaCheque.Codigo, sdkDocumentoDe.Nombre, filter);
            if (filterBankDocumentEval)
            {
                BankDocument checkDocument = new BankDocument()
                {
                    BankAccount = sdkCuentaCheque.Codigo,
                    Date = sdkCheque.Fecha.ToShortDateString(),
                    BankDocumentType = sdkDocumentoDe.Nombre,
                    DocumentType = sdkTipoDocumento.Nombre,
                    Guid = sdkCheque.Guid,
                    Number = sdkCheque.Folio,
                    UUIDReferences = ""
                };
                bankDocuments.Add(checkDocument);
            }
        }

        /// <summary>
        /// Returns true whenever the filter is disabled. When it is enabled, it returns true if the
        /// account filter is empty, null or "Todas", and otherwise only on an exact, case-sensitive
        /// match with the account code. For example, "001" matches "001" but not "1" or " 001".
        /// </summary>
        private bool EvaluateFilterCondition(string bankAccountCode, string bankDocumentType, BankDocumentFilter filter)
        {
            bool filterEvalResult = false;
            if (filter.Enable)
            {
                if (string.IsNullOrEmpty(filter.BankAccount) || filter.BankAccount.Equals("Todas"))
                {
                    filterEvalResult = true;
                }
                else if (filter.BankAccount.Equals(bankAccountCode))
                {
                    filterEvalResult = true;
                }
            }
            else
            {
                filterEvalResult = true;
            }
            return filterEvalResult;
        }

        /// <summary>
        /// Each document gets a new TSdkAsocCFDI bound to the session and looked up by the
        /// document's Guid. The documents in the list are changed in place; nothing is returned.
        /// </summary>
        private void GetAsociations(TSdkSesion sdkSesion, List<BankDocument> bankDocuments)
        {
            bankDocuments.ForEach(bd =>
            {
                TSdkAsocCFDI sdkAsocCFDI = new TSdkAsocCFDI();
                sdkAsocCFDI.setSesion(sdkSesion);
                sdkAsocCFDI.buscaPorGuid(bd.Guid);
                int result = sdkAsocCFDI.getNumAsociaciones();
                // When the association count is zero or less, UUIDReferences keeps the empty
                // string set by the Add method.
                if (result > 0)
                {
                    bd.UUIDReferences = sdkAsocCFDI.getAsociaciones();
                }
            });
        }

        /// <summary>
        /// Produces one output row per '|'-separated entry in UUIDReferences, copying every other
        /// field from the source document. For example, "A|B" yields two rows holding "A" and "B".
        /// An empty string yields one row with "", so documents without associations are kept. A
        /// trailing separator, as in "A|", yields an extra row with "".
        /// </summary>
        private List<BankDocument> TransformBankDocumentsAsociations(List<BankDocument> bankDocuments)
        {
            List<BankDocument> newBankDocuments = new List<BankDocument>();
            bankDocuments.ForEach(bankDocument =>
            {
                // Split without options keeps empty entries, which is what keeps documents without
                // associations in the result as one row each.
                string[] asociationReferences = bankDocument.UUIDReferences.Split('|');
                foreach (var asociationReference in asociationReferences)
                {
                    BankDocument newBankDocument = new BankDocument()
                    {
                        BankAccount = bankDocument.BankAccount,
                        Date = bankDocument.Date,
                        BankDocumentType = bankDocument.BankDocumentType,
                        DocumentType = bankDocument.DocumentType,
                        Guid = bankDocument.Guid,
                        Number = bankDocument.Number,
                        UUIDReferences = asociationReference
                    };
                    newBankDocuments.Add(newBankDocument);
                }
            });
            return newBankDocuments;
        }
    }
}
