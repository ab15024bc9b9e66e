/*
 * Holds an int id and two strings, bound to JSON keys with the same names.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class DocumentType
    {
        public int id { get; set; }
        public string codigo { get; set; }
        public string descripcion { get; set; }
    }
}
