/*
 * Text/value pair for combo boxes. ToString dereferences Text directly, so Text must be set first.
 */
namespace MiraRio.Schema.Framework.WindowCustomControl
{
    public class ComboboxItem
    {
        public object Text { get; set; }
        public object Value { get; set; }
        public override string ToString() => Text.ToString();
    }
}
