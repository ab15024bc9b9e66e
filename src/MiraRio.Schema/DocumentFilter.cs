/*
 * Series and number filter; Enable starts false, as for any bool left unset.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiraRio.Schema
{
    public class DocumentFilter
    {
        public string Series { get; set; }
        public string Number { get; set; }
        public bool Enable { get; set; }
    }
}
