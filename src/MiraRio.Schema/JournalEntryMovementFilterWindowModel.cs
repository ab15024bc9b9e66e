/*
 * Journal entry movement query that adds an account range, an AccountingAccountOptions value and
 * an associations flag to the date, number, type code and field list.
 */
using System.Collections.Generic;

namespace MiraRio.Schema
{
    public class JournalEntryMovementFilterWindowModel
    {
        public DateRangeFilter DateRangeFilter { get; set; }
        public NumberRangeFilter NumberRangeFilter { get; set; }
        public int JournalEntryTypeCode { get; set; }
        public List<string> Fields { get; set; }
        public AccountingAccountRangeFilter AccountingAccountRangeFilter { get; set; }
        public AccountingAccountOptions AccountType { get; set; }
        public bool EnableJournalAsociations { get; set; }
    }
}
