/*
 * Bank account and document type filter, starting as empty strings with Enable false until a
 * caller sets them.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class BankDocumentFilter
    {
        public string BankAccount { get; set; } = string.Empty;
        public string BankDocumentType { get; set; } = string.Empty;
        public bool Enable { get; set; } = false;        
    }
}
