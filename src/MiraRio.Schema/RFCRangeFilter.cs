/*
 * RFC range filter with a role type, start and end RFC strings and an Enable switch.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MiraRio.Schema
{
    public class RFCRangeFilter
    {
        public RfcType RFCType { get; set; }
        public string InitialRFC { get; set; }
        public string FinalRFC { get; set; }
        public bool Enable { get; set; }
    }
}
