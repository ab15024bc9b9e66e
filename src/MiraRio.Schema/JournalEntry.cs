using System;

namespace MiraRio.Schema
{
    /// <summary>
    /// A journal entry (póliza) header, as the accounting SDK provider fills it. The names Date,
    /// Type, Number, Guid and UUIDReferences are the SchemaProperty values of TagDomain.JournalFields.
    /// </summary>
    public class JournalEntry
    {
        public int Id { get; set; }
        public string Type { get; set; }
        public int Adjust { get; set; }
        public string AsocReference { get; set; }
        public string Concept { get; set; }
        public decimal Credits { get; set; }
        public string Date { get; set; }
        public decimal Debits { get; set; }
        public string DiaryCode { get; set; }
        public int FiscalYear { get; set; }
        public string Guid { get; set; }
        public int IVAControlNumberOfMovements { get; set; }
        public int JournalEntryDiary { get; set; }
        public string LastErrorMessage { get; set; }
        public int Number { get; set; }
        public int NumberOfMovements { get; set; }
        public int Period { get; set; }
        public int Printed { get; set; }
        public string User { get; set; }
        public string UUIDReferences { get; set; }
        public Array UUIDReferencesList { get; set; }
    }
}
