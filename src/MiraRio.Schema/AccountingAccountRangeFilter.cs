/*
 * Holds the first and last account of a range as plain strings, not numbers.
 */
namespace MiraRio.Schema
{
    public class AccountingAccountRangeFilter
    {
        public string InitialAccount { get; set; }

        public string FinalAccount { get; set; }
    }
}
