/*
 * Holds one invoice line bound to JSON through Newtonsoft.Json, with every quantity, price and
 * amount typed string and missing keys left null.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class InvoiceConcept
    {
        [JsonProperty("cantidad")]
        public string Cantidad { get; set; }

        [JsonProperty("unidadconcepto")]
        public string Unidadconcepto { get; set; }

        [JsonProperty("noidentificacion")]
        public string Noidentificacion { get; set; }

        [JsonProperty("descripcion")]
        public string Descripcion { get; set; }

        /// <summary>
        /// Valorunitario, importe and descuentoconcepto are independent strings; nothing here
        /// multiplies cantidad by valorunitario, so importe is taken as supplied.
        /// </summary>
        [JsonProperty("valorunitario")]
        public string Valorunitario { get; set; }

        [JsonProperty("importe")]
        public string Importe { get; set; }

        [JsonProperty("productoservicio")]
        public string Productoservicio { get; set; }

        [JsonProperty("productoserviciodescripcion")]
        public string Productoserviciodescripcion { get; set; }

        [JsonProperty("claveunidad")]
        public string Claveunidad { get; set; }

        [JsonProperty("claveunidaddesc")]
        public string Claveunidaddesc { get; set; }

        [JsonProperty("descuentoconcepto")]
        public string Descuentoconcepto { get; set; }
    }
}
