/*
 * Local tax values of an invoice as JSON-bound strings. Rates and totals for traslado and
 * retención are each kept separately, and none are computed here.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class InvoiceLocalTax
    {
        [JsonProperty("imploctrasladado")]
        public string Imploctrasladado { get; set; }

        [JsonProperty("tasadetraslado")]
        public string Tasadetraslado { get; set; }

        [JsonProperty("totaldetraslados")]
        public string Totaldetraslados { get; set; }

        [JsonProperty("implocretenido")]
        public string Implocretenido { get; set; }

        [JsonProperty("tasaderetencion")]
        public string Tasaderetencion { get; set; }

        [JsonProperty("totalderetenciones")]
        public string Totalderetenciones { get; set; }

        /// <summary>
        /// These two amount keys sit beside the totals above, and this class does not reconcile
        /// them with each other.
        /// </summary>
        [JsonProperty("importeloctraslado")]
        public string Importeloctraslado { get; set; }

        [JsonProperty("importelocret")]
        public string Importelocret { get; set; }
    }
}
