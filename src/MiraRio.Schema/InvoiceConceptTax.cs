/*
 * Holds the tax detail of one invoice line as JSON-bound strings, split into a retención group and
 * a traslado group of six keys each. Missing keys stay null, and no amount is checked against its
 * base or rate.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class InvoiceConceptTax
    {
        /// <summary>
        /// Retención side: base, tax code, its description, factor type, rate or quota and amount,
        /// all kept as text.
        /// </summary>
        [JsonProperty("baseretencionconcepto")]
        public string Baseretencionconcepto { get; set; }

        [JsonProperty("conceptoimpuestoretencion")]
        public string Conceptoimpuestoretencion { get; set; }

        [JsonProperty("conceptoimpuestoretenciondescripcion")]
        public string Conceptoimpuestoretenciondescripcion { get; set; }

        [JsonProperty("tipofactorretencionconcepto")]
        public string Tipofactorretencionconcepto { get; set; }

        [JsonProperty("tasaocuotaretencionconcepto")]
        public string Tasaocuotaretencionconcepto { get; set; }

        [JsonProperty("importeretencionconcepto")]
        public string Importeretencionconcepto { get; set; }

        /// <summary>
        /// Traslado side mirrors the retención keys one for one, so changes to one group usually
        /// need the same change in the other.
        /// </summary>
        [JsonProperty("basetrasladoconcepto")]
        public string Basetrasladoconcepto { get; set; }

        [JsonProperty("conceptoimpuestotraslado")]
        public string Conceptoimpuestotraslado { get; set; }

        [JsonProperty("conceptoimpuestotrasladodescripcion")]
        public string Conceptoimpuestotrasladodescripcion { get; set; }

        [JsonProperty("tipofactortrasladoconcepto")]
        public string Tipofactortrasladoconcepto { get; set; }

        [JsonProperty("tasaocuotatrasladoconcepto")]
        public string Tasaocuotatrasladoconcepto { get; set; }

        [JsonProperty("importetrasladoconcepto")]
        public string Importetrasladoconcepto { get; set; }
    }
}
