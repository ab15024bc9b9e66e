// Stand-in for the accounting SDK (COM library SDKCONTPAQNGLib): the records it serves, read from SDKCONTPAQNGLib.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace SDKCONTPAQNGLib
{
    /// <summary>
    /// The SDK's data: users that may sign in and the companies with their accounting and bank
    /// records. Read once from the file named by SDKCONTPAQNGLIB_DATA, else from
    /// SDKCONTPAQNGLib.json beside this assembly.
    /// </summary>
    internal class SdkData
    {
        public List<SdkUser> Users = new List<SdkUser>();
        public List<SdkCompany> Companies = new List<SdkCompany>();

        private static SdkData current;

        internal static SdkData Current
        {
            get
            {
                if (current == null)
                {
                    string path = Environment.GetEnvironmentVariable("SDKCONTPAQNGLIB_DATA");
                    if (string.IsNullOrEmpty(path))
                        path = Path.Combine(Path.GetDirectoryName(typeof(SdkData).Assembly.Location), "SDKCONTPAQNGLib.json");
                    current = JsonConvert.DeserializeObject<SdkData>(File.ReadAllText(path));
                }
                return current;
            }
        }
    }

    internal class SdkUser { public string Name, Password; }

    internal class SdkCompany
    {
        public int Id;
        public string Name, DBName, DataPath, BackupPath, LastBackupFile, GuidDSL, Mask;
        public DateTime LastBackup, LastRestore;
        public List<SdkAccount> Accounts = new List<SdkAccount>();
        public List<SdkJournalType> JournalTypes = new List<SdkJournalType>();
        public List<SdkJournalEntry> JournalEntries = new List<SdkJournalEntry>();
        public List<SdkCode> BankAccounts = new List<SdkCode>(), DocumentTypes = new List<SdkCode>(), DocumentFrom = new List<SdkCode>();
        public List<SdkBankDocument> BankDocuments = new List<SdkBankDocument>();
        public List<SdkCfdiLink> CfdiLinks = new List<SdkCfdiLink>();
    }

    /// <summary>Type is the account kind, 1 to 12 (Activo Deudora ... Orden Acreedora).</summary>
    internal class SdkAccount { public int Id, Type; public string Code, Name; }

    internal class SdkJournalType { public int Id, Number; public string Name; }

    /// <summary>Type is the journal type's Number; Origin the code of the system that wrote it.</summary>
    internal class SdkJournalEntry
    {
        public int Id, Type, Number, Diary, Adjust, Printed;
        public string Guid, Origin, Concept, User, DiaryCode, Reference;
        public DateTime Date;
        public List<SdkMovement> Movements = new List<SdkMovement>();
    }

    /// <summary>Kind 1 is a debit (cargo), 2 a credit (abono).</summary>
    internal class SdkMovement { public int Id, AccountId, Kind; public string Guid; public decimal Amount; }

    /// <summary>A bank account, a bank document type or a "documento de" entry.</summary>
    internal class SdkCode { public int Id; public string Code, Name; }

    /// <summary>Kind is Ingreso, Egreso, Cheque or Deposito; Date the emission (deposits: application) date.</summary>
    internal class SdkBankDocument
    {
        public int Id, BankAccountId, DocumentFromId;
        public string Kind, Guid, DocumentType, Folio;
        public DateTime Date;
    }

    /// <summary>The CFDI UUIDs linked to the record (journal entry, movement or bank document) with this Guid.</summary>
    internal class SdkCfdiLink { public string Guid; public List<string> Uuids = new List<string>(); }

    /// <summary>A walk over a list of records: First, Next and Last give 1 on a record, 0 past the end.</summary>
    internal class SdkCursor<T> where T : class
    {
        private List<T> items = new List<T>();
        private int pos = -1;

        internal T Current => pos >= 0 && pos < items.Count ? items[pos] : null;
        internal int Count => items.Count;
        internal int Load(IEnumerable<T> list) { items = list.ToList(); pos = -1; return items.Count; }
        internal int First() { pos = 0; return Current == null ? 0 : 1; }
        internal int Next() { if (pos < items.Count) pos++; return Current == null ? 0 : 1; }
        internal int Last() { pos = items.Count - 1; return Current == null ? 0 : 1; }
    }
}
