/*
 * Tests HEManager's bank-document, journal-entry and journal-movement queries, which read through
 * the accounting SDK session instead of HTTP. Before each test, the constructor signs a TSdkSesion
 * in as SUPERVISOR. It installs that session, together with a one-company list naming ctMiraRio,
 * on the static AddOpenCompaniesManager. Each HEManager created afterwards works on that company's
 * data, which the expected rows are taken from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using SDKCONTPAQNGLib;
using Xunit;

namespace MiraRio.Core.Tests
{
    /// <summary>
    /// The bank-document and journal providers through HEManager, over the accounting SDK stand-in
    /// and its data file (company ctMiraRio).
    /// </summary>
    public class SdkProviderTests
    {
        public SdkProviderTests()
        {
            var session = new TSdkSesion();
            session.firmaUsuarioParams("SUPERVISOR", "");
            AddOpenCompaniesManager.AddInSession = session;
            // The company list is static, so it is cleared before adding; otherwise each test
            // would append another ctMiraRio.
            AddOpenCompaniesManager.Companies.Clear();
            AddOpenCompaniesManager.Companies.Add(new CompanyInitiator { Alias = "ctMiraRio", Guid = "3f2b8c1e-7a4d-4e2b-9c61-5d8e0f1a2b3c" });
            AddOpenCompaniesManager.CompanyActiveIndex = 1;
        }

        /// <summary>
        /// Spans the first day of fromMonth to the last day of toMonth. For example, Range(1, 2)
        /// gives 1 Jan to 29 Feb 2024, a leap year. A toMonth of 12 would throw, since month 13
        /// does not exist.
        /// </summary>
        private static DateRangeFilter Range(int fromMonth, int toMonth) =>
            new DateRangeFilter { InitialDate = new DateTime(2024, fromMonth, 1), FinalDate = new DateTime(2024, toMonth + 1, 1).AddDays(-1) };

        [Fact]
        public void Bank_documents_of_every_kind_one_row_per_linked_CFDI_or_of_one_kind_and_account()
        {
            // No kind or account filter, so every bank document of January is read.
            var all = new HEManager().GetBankDocumentDataByFilter(new BankDocumentFilterWindowModel
            {
                DateRangeFilter = Range(1, 1), BankDocumentFilter = new BankDocumentFilter(),
                Fields = new List<string> { "Fecha", "Cuenta bancaria", "Documento de", "Folio", "UUID relacionado" },
            });
            // One row for each linked CFDI: document 301 appears twice with different UUIDs.
            // Documents without links still give one row, with an empty UUID.
            Assert.Equal(new[] { "101 BAN01 Ingresos Transferencia 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61", "201 BAN01 Egresos Transferencia ",
                "301 BAN02 Depósitos Depósito en efectivo 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C62", "301 BAN02 Depósitos Depósito en efectivo 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C63",
                "401 BAN02 Cheques Cheque " }, all.Select(d => $"{d.Number} {d.BankAccount} {d.BankDocumentType} {d.DocumentType} {d.UUIDReferences}"));

            // Restricting to Ingresos on BAN02 over January and February leaves only document 102,
            // which has no link.
            var income = new HEManager().GetBankDocumentDataByFilter(new BankDocumentFilterWindowModel
            {
                DateRangeFilter = Range(1, 2), BankDocumentFilter = new BankDocumentFilter { BankDocumentType = "Ingresos", BankAccount = "BAN02", Enable = true },
                Fields = new List<string> { "Fecha", "Folio" },
            });
            Assert.Equal(new[] { "102 BAN02 " }, income.Select(d => $"{d.Number} {d.BankAccount} {d.UUIDReferences}"));
        }

        [Fact]
        public void Journal_entries_by_origin_and_type_one_row_per_linked_CFDI_and_by_type_and_number()
        {
            var entries = new HEManager().GetJournalEntryDataByFilter(new JournalEntryFilterWindowModel
            {
                DateRangeFilter = Range(1, 2), NumberRangeFilter = new NumberRangeFilter(),
                Fields = new List<string> { "Fecha", "Tipo de póliza", "Folio", "UUID relacionado póliza" },
            });
            // Entry Ingresos 2 has two linked UUIDs and so yields two rows; entries without links
            // give a single row with an empty UUID.
            Assert.Equal(new[] { "10/01/2024 Ingresos 1 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61", "05/02/2024 Ingresos 2 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C62",
                "05/02/2024 Ingresos 2 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C63", "20/01/2024 Diario 1 ", "15/01/2024 Egresos 1 " },
                entries.Select(e => $"{e.Date} {e.Type} {e.Number} {e.UUIDReferences}"));

            // Numbers 2 to 5, type code 1, January to March.
            var second = new HEManager().GetJournalEntryDataByFilter(new JournalEntryFilterWindowModel
            {
                DateRangeFilter = Range(1, 3), NumberRangeFilter = new NumberRangeFilter { InitialNumber = 2, FinalNumber = 5 }, JournalEntryTypeCode = 1,
                Fields = new List<string> { "Folio" },
            });
            // Only Ingresos 2 is left, and its debits and credits are both 580.
            Assert.Equal(new[] { "Ingresos 2 580 580" }, second.Select(e => $"{e.Type} {e.Number} {e.Debits:0} {e.Credits:0}"));
        }

        [Fact]
        public void Journal_movements_take_their_own_CFDI_else_the_entrys_and_filter_by_account()
        {
            // All accounts with journal associations on.
            var movements = new HEManager().GetJournalEntryMovementDataByFilter(new JournalEntryMovementFilterWindowModel
            {
                DateRangeFilter = Range(1, 1), NumberRangeFilter = new NumberRangeFilter(), AccountType = AccountingAccountOptions.Todas, EnableJournalAsociations = true,
                Fields = new List<string> { "Folio", "Cuenta", "UUID relacionado movimiento" },
            });
            // Eight movements in January.
            Assert.Equal(8, movements.Count);
            // Every Ingresos movement shows the entry's UUID both as the entry reference and as
            // its own.
            Assert.Equal(new[] { "5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61", "5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61", "5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61 5B1E4C7A-2D3F-4A8B-9C0D-1E2F3A4B5C61" },
                movements.Where(m => m.JournalEntryType == "Ingresos").Select(m => $"{m.JournalEntryUUIDReferences} {m.UUIDReferences}"));
            // The 5101 movement has its own UUID while its entry has none; the 1102 movement has
            // neither.
            Assert.Equal(new[] { "5101-00-000  8D2A6F10-4B7C-4E1D-A3B5-C7D9E1F20378", "1102-01-000  " },
                movements.Where(m => m.JournalEntryType == "Egresos").Select(m => $"{m.Account} {m.JournalEntryUUIDReferences} {m.UUIDReferences}"));

            // A range of one account, 1102-01-000.
            var bank = new HEManager().GetJournalEntryMovementDataByFilter(new JournalEntryMovementFilterWindowModel
            {
                DateRangeFilter = Range(1, 1), NumberRangeFilter = new NumberRangeFilter(), AccountType = AccountingAccountOptions.SeleccionRango,
                AccountingAccountRangeFilter = new AccountingAccountRangeFilter { InitialAccount = "1102-01-000", FinalAccount = "1102-01-000" },
                Fields = new List<string> { "Folio", "Cuenta" },
            });
            // Two movements remain: Ingresos movement 1 with a debit of 1160, and Egresos movement
            // 2 with a credit of 500.
            Assert.Equal(new[] { "Ingresos 1 1160 0", "Egresos 2 0 500" }, bank.Select(m => $"{m.JournalEntryType} {m.MovementNumber} {m.Debits:0} {m.Credits:0}"));
        }
    }
}
