/*
 * Holds one filter condition: its column, the value to compare, the filter kind and the data type.
 */
namespace MiraRio.Core.Framework.Interfaces
{
    public class Filter
    {
        public string Column { get; set; }

        public object FilterObj { get; set; }

        public TypeFilter TypeFilter { get; set; }

        public TypeData TypeData { get; set; }
    }
}
