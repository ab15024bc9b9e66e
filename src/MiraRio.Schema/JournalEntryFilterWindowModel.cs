/*
 * Bundles a date range, a number range, an int type code and a field list for one journal entry
 * query.
 */
using System.Collections.Generic;

namespace MiraRio.Schema
{
    public class JournalEntryFilterWindowModel
    {
        public DateRangeFilter DateRangeFilter { get; set; }
        public NumberRangeFilter NumberRangeFilter { get; set; }
        public int JournalEntryTypeCode { get; set; }
        public List<string> Fields { get; set; }
    }
}
