/*
 * Bundles a date range, a bank document filter and a list of field names for one filter request.
 */
using System.Collections.Generic;

namespace MiraRio.Schema
{
    public class BankDocumentFilterWindowModel
    {
        public DateRangeFilter DateRangeFilter { get; set; }
        public BankDocumentFilter BankDocumentFilter { get; set; }
        public List<string> Fields { get; set; }
    }
}
