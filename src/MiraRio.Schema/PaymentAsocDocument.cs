/*
 * Holds one related document of a payment as JSON-bound strings. Currency, payment method and tax
 * object come as code and description pairs, and no value is parsed or validated here.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class PaymentAsocDocument
    {
        [JsonProperty("iddocumentodr")]
        public string Iddocumentodr { get; set; }

        [JsonProperty("seriedr")]
        public string Seriedr { get; set; }

        [JsonProperty("foliodr")]
        public string Foliodr { get; set; }

        [JsonProperty("monedadr")]
        public string Monedadr { get; set; }

        [JsonProperty("monedadrdesc")]
        public string Monedadrdesc { get; set; }

        [JsonProperty("tipocambiodr")]
        public string Tipocambiodr { get; set; }

        [JsonProperty("metododepagodr")]
        public string Metododepagodr { get; set; }

        [JsonProperty("metododepagodrdesc")]
        public string Metododepagodrdesc { get; set; }

        /// <summary>
        /// The installment number is a string, so ordering or arithmetic on it needs parsing first.
        /// </summary>
        [JsonProperty("numeroparcialidaddr")]
        public string Numeroparcialidaddr { get; set; }

        /// <summary>
        /// The previous balance, paid amount and outstanding balance are three separate strings;
        /// nothing here checks that they agree.
        /// </summary>
        [JsonProperty("importesaldoanteriordr")]
        public string Importesaldoanteriordr { get; set; }

        /// <summary>
        /// PaymentComplement binds the same importepagadodr key, so deserializing one JSON object
        /// into both types fills both properties with the same value.
        /// </summary>
        [JsonProperty("importepagadodr")]
        public string Importepagadodr { get; set; }

        [JsonProperty("saldoinsolutodr")]
        public string Saldoinsolutodr { get; set; }

        [JsonProperty("objetoimpdr")]
        public string Objetoimpdr { get; set; }

        [JsonProperty("objetoimpdrdesc")]
        public string Objetoimpdrdesc { get; set; }
    }
}
