/*
 * Initial–Final range filter with its own Enable switch, carrying a nested KeySATDigitNumberFilter
 * and a ConceptsFilterType value.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class ConceptsFilter
    {
        public string Initial { get; set; }
        public string Final { get; set; }
        public bool Enable { get; set; }
        public KeySATDigitNumberFilter KeySATDigitNumberFilter { get; set; }
        public ConceptsFilterType ConceptsFilterType { get; set; }
    }
}
