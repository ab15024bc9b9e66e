/*
 * Gathers one document query for a company: its ID, RFC and role, a voucher type string, the
 * nested date, RFC, document and concept filters, and the field names to return.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MiraRio.Schema
{
    public class FilterDocumentModel
    {
        public Guid CompanyID { get; set; }
        public string CompanyRFC { get; set; }
        public RfcType CompanyRole { get; set; }
        public string VoucherType { get; set; }
        public DateRangeFilter DateRangeFilter { get; set; }
        public RFCRangeFilter RFCRangeFilter { get; set; }
        public DocumentFilter DocumentFilter { get; set; }
        public ConceptsFilter ConceptsFilter { get; set; }
        public List<string> Fields { get; set; }
    }
}
