/*
 * Holds one payment complement as JSON-bound strings through Newtonsoft.Json. It covers the
 * payment date split into full, year and month; payment form and currency code and description
 * pairs; the amount and operation number; payer and beneficiary account data; chain, certificate
 * and seal text; and tax totals grouped by tax and rate. Every value is text and missing keys stay
 * null. No total is computed or cross-checked, so each key holds exactly what the source supplied.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class PaymentComplement
    {
        [JsonProperty("versionpago")]
        public string Versionpago { get; set; }

        /// <summary>
        /// The full date, year and month are separate keys with no code keeping them in step.
        /// </summary>
        [JsonProperty("complementopagofechapago")]
        public string Complementopagofechapago { get; set; }

        [JsonProperty("complementopagofechapagoanio")]
        public string Complementopagofechapagoanio { get; set; }

        [JsonProperty("complementopagofechapagomes")]
        public string Complementopagofechapagomes { get; set; }

        /// <summary>
        /// The code and description of the payment form are filled independently, as are the
        /// currency keys below.
        /// </summary>
        [JsonProperty("complementopagoformadepago")]
        public string Complementopagoformadepago { get; set; }

        [JsonProperty("complementopagoformadepagodesc")]
        public string Complementopagoformadepagodesc { get; set; }

        [JsonProperty("monedapago")]
        public string Monedapago { get; set; }

        [JsonProperty("monedapagodesc")]
        public string Monedapagodesc { get; set; }

        /// <summary>
        /// The exchange rate and amount are strings; converting them is left to the caller,
        /// including handling null or empty.
        /// </summary>
        [JsonProperty("tipocambiopago")]
        public string Tipocambiopago { get; set; }

        [JsonProperty("montopago")]
        public string Montopago { get; set; }

        [JsonProperty("numoperacionpago")]
        public string Numoperacionpago { get; set; }

        /// <summary>
        /// Account and bank data for both sides of the payment, each a free string with no format
        /// check.
        /// </summary>
        [JsonProperty("rfcemisorctaordpago")]
        public string Rfcemisorctaordpago { get; set; }

        [JsonProperty("nombancoordextpago")]
        public string Nombancoordextpago { get; set; }

        [JsonProperty("ctaordenantepago")]
        public string Ctaordenantepago { get; set; }

        [JsonProperty("rfcemisorctabenpago")]
        public string Rfcemisorctabenpago { get; set; }

        [JsonProperty("ctabeneficiariopago")]
        public string Ctabeneficiariopago { get; set; }

        [JsonProperty("tipocadpago")]
        public string Tipocadpago { get; set; }

        [JsonProperty("tipocadpagodesc")]
        public string Tipocadpagodesc { get; set; }

        /// <summary>
        /// Certificate, chain and seal values are stored verbatim as text, with no decoding or
        /// verification in this class.
        /// </summary>
        [JsonProperty("certpago")]
        public string Certpago { get; set; }

        [JsonProperty("cadpago")]
        public string Cadpago { get; set; }

        [JsonProperty("sellopago")]
        public string Sellopago { get; set; }

        /// <summary>
        /// Retention totals per tax: IVA, ISR and IEPS.
        /// </summary>
        [JsonProperty("totalretencionesiva")]
        public string Totalretencionesiva { get; set; }

        [JsonProperty("totalretencionesisr")]
        public string Totalretencionesisr { get; set; }

        [JsonProperty("totalretencionesieps")]
        public string Totalretencionesieps { get; set; }

        /// <summary>
        /// Traslado totals are grouped by rate, with base and tax keys for 16, 8 and 0, while the
        /// exento group has a base key only.
        /// </summary>
        [JsonProperty("totaltrasladobaseiva16")]
        public string Totaltrasladobaseiva16 { get; set; }

        [JsonProperty("totaltrasladoimpuestoiva16")]
        public string Totaltrasladoimpuestoiva16 { get; set; }

        [JsonProperty("totaltrasladobaseiva8")]
        public string Totaltrasladobaseiva8 { get; set; }

        [JsonProperty("totaltrasladoimpuestoiva8")]
        public string Totaltrasladoimpuestoiva8 { get; set; }

        [JsonProperty("totaltrasladobaseiva0")]
        public string Totaltrasladobaseiva0 { get; set; }

        [JsonProperty("totaltrasladoimpuestoiva0")]
        public string Totaltrasladoimpuestoiva0 { get; set; }

        [JsonProperty("totaltrasladobaseivaexento")]
        public string Totaltrasladobaseivaexento { get; set; }

        /// <summary>
        /// The total of all payments is read as given and not summed from montopago or the tax
        /// groups.
        /// </summary>
        [JsonProperty("montototalpagos")]
        public string Montototalpagos { get; set; }

        /// <summary>
        /// This key matches PaymentAsocDocument.Importepagadodr, so the same JSON value lands in
        /// both types.
        /// </summary>
        [JsonProperty("importepagadodr")]
        public string Importepagadodr { get; set; }
    }
}
