/*
 * Key/value row with an optional extra string.
 */
namespace MiraRio.Schema.Framework.Schemas.Payroll
{
    public class ComboResult
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string Str1 { get; set; }

        /// <summary>
        /// Value "01" with Str1 "Cash" shows "01 - Cash"; a null or whitespace Str1 shows "01"
        /// alone.
        /// </summary>
        public override string ToString() => string.IsNullOrWhiteSpace(Str1) ? Value : Value + " - " + Str1;
    }
}
