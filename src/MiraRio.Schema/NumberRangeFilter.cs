/*
 * Integer range whose bounds default to 0 when left unset.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class NumberRangeFilter
    {
        public int InitialNumber { get; set; }
        public int FinalNumber { get; set; }
    }
}
