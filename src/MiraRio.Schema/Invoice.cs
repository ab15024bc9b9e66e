/*
 * Holds one invoice record bound to JSON through Newtonsoft.Json, with each property mapped by
 * JsonProperty to a fixed key. Every value, including dates, years, months, amounts and exchange
 * rates, is typed string, so callers do all parsing themselves. A key absent from the JSON leaves
 * its property null, and any conversion must handle that. The class contains no logic: values
 * split across several keys, or totals that could be summed, are never derived or checked against
 * each other here.
 */
using Newtonsoft.Json;

namespace MiraRio.Schema
{
    public class Invoice
    {
        /// <summary>
        /// The keys ending in app and the isaso keys are typed string, not bool, so whatever the
        /// JSON carries for them is kept verbatim as text.
        /// </summary>
        [JsonProperty("metadataestatusapp")]
        public string Metadataestatusapp { get; set; }

        [JsonProperty("referenceapp")]
        public string Referenceapp { get; set; }

        [JsonProperty("notesapp")]
        public string Notesapp { get; set; }

        [JsonProperty("processapp")]
        public string Processapp { get; set; }

        [JsonProperty("userresponsibleapp")]
        public string Userresponsibleapp { get; set; }

        [JsonProperty("isasobancos")]
        public string Isasobancos { get; set; }

        [JsonProperty("nopaymentstatusapp")]
        public string Nopaymentstatusapp { get; set; }

        /// <summary>
        /// The record type and the validity and version values are free strings here, with no enum
        /// or check applied.
        /// </summary>
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("isasocontabilidad")]
        public string Isasocontabilidad { get; set; }

        [JsonProperty("isasocomercial")]
        public string Isasocomercial { get; set; }

        [JsonProperty("validez")]
        public string Validez { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("serie")]
        public string Serie { get; set; }

        [JsonProperty("folio")]
        public string Folio { get; set; }

        [JsonProperty("uuid")]
        public string Uuid { get; set; }

        /// <summary>
        /// The date is held three ways, fecha plus separate fechaanio and fechames strings. Nothing
        /// here keeps them in step, so code that sets one must set the others.
        /// </summary>
        [JsonProperty("fecha")]
        public string Fecha { get; set; }

        /// <summary>
        /// Unlike every other key in this class, this one is capitalised. Serialization writes
        /// Hora, while Newtonsoft's case-insensitive fallback still accepts hora on read.
        /// </summary>
        [JsonProperty("Hora")]
        public string Hora { get; set; }

        [JsonProperty("fechaanio")]
        public string Fechaanio { get; set; }

        [JsonProperty("fechames")]
        public string Fechames { get; set; }

        /// <summary>
        /// A code and its description travel as two separate keys, formapago and formapagodesc. The
        /// same pairing recurs for metodopago, lugarexpedicion, regimenfiscal, residenciafiscal,
        /// moneda, usocfdi, tipocomprobante, exportacion, gblperiodicidad, regimenfiscalreceptor
        /// and objetoimp. No code links a pair, so each half must be filled separately.
        /// </summary>
        [JsonProperty("formapago")]
        public string Formapago { get; set; }

        [JsonProperty("formapagodesc")]
        public string Formapagodesc { get; set; }

        
        [JsonProperty("numerocertificado")]
        public string Numerocertificado { get; set; }

        [JsonProperty("condicionpago")]
        public string Condicionpago { get; set; }

        [JsonProperty("metodopago")]
        public string Metodopago { get; set; }

        [JsonProperty("metodopagodesc")]
        public string Metodopagodesc { get; set; }

        [JsonProperty("numcta")]
        public string Numcta { get; set; }

        [JsonProperty("lugarexpedicion")]
        public string Lugarexpedicion { get; set; }

        [JsonProperty("lugarexpediciondesc")]
        public string Lugarexpediciondesc { get; set; }

        /// <summary>
        /// The stamp date is split into full, year and month strings in the same way as fecha, with
        /// the same need to keep the three consistent.
        /// </summary>
        [JsonProperty("fechatimbrado")]
        public string Fechatimbrado { get; set; }

        [JsonProperty("fechatimbradoanio")]
        public string Fechatimbradoanio { get; set; }

        [JsonProperty("fechatimbradomes")]
        public string Fechatimbradomes { get; set; }

        [JsonProperty("rfcemisor")]
        public string Rfcemisor { get; set; }

        [JsonProperty("nombreemisor")]
        public string Nombreemisor { get; set; }

        [JsonProperty("regimenfiscal")]
        public string Regimenfiscal { get; set; }

        [JsonProperty("regimenfiscaldesc")]
        public string Regimenfiscaldesc { get; set; }

        [JsonProperty("rfcreceptor")]
        public string Rfcreceptor { get; set; }

        [JsonProperty("nombrereceptor")]
        public string Nombrereceptor { get; set; }

        [JsonProperty("residenciafiscal")]
        public string Residenciafiscal { get; set; }

        [JsonProperty("residenciafiscaldesc")]
        public string Residenciafiscaldesc { get; set; }

        [JsonProperty("numregidtrib")]
        public string Numregidtrib { get; set; }

        /// <summary>
        /// The exchange rate and the amounts that follow are strings, so an empty or null value
        /// must be caught before converting to a number.
        /// </summary>
        [JsonProperty("tipocambio")]
        public string Tipocambio { get; set; }

        [JsonProperty("moneda")]
        public string Moneda { get; set; }

        [JsonProperty("monedadesc")]
        public string Monedadesc { get; set; }

        [JsonProperty("usocfdi")]
        public string Usocfdi { get; set; }

        [JsonProperty("usocfdidesc")]
        public string Usocfdidesc { get; set; }

        /// <summary>
        /// Descuento, subtotal and total are independent keys; no arithmetic ties total to subtotal
        /// minus discount in this class.
        /// </summary>
        [JsonProperty("descuento")]
        public string Descuento { get; set; }

        [JsonProperty("subtotal")]
        public string Subtotal { get; set; }

        [JsonProperty("total")]
        public string Total { get; set; }

        [JsonProperty("tipocomprobante")]
        public string Tipocomprobante { get; set; }

        [JsonProperty("tipocomprobantedesc")]
        public string Tipocomprobantedesc { get; set; }

        [JsonProperty("exportacion")]
        public string Exportacion { get; set; }

        [JsonProperty("exportaciondesc")]
        public string Exportaciondesc { get; set; }

        /// <summary>
        /// Group of four gbl keys, all strings, including months and year.
        /// </summary>
        [JsonProperty("gblperiodicidad")]
        public string Gblperiodicidad { get; set; }

        [JsonProperty("gblperiodicidaddesc")]
        public string Gblperiodicidaddesc { get; set; }

        [JsonProperty("gblmeses")]
        public string Gblmeses { get; set; }

        [JsonProperty("gblanio")]
        public string Gblanio { get; set; }

        [JsonProperty("domicilioreceptor")]
        public string Domicilioreceptor { get; set; }

        [JsonProperty("regimenfiscalreceptor")]
        public string Regimenfiscalreceptor { get; set; }

        [JsonProperty("regimenfiscalreceptordesc")]
        public string Regimenfiscalreceptordesc { get; set; }

        [JsonProperty("objetoimp")]
        public string Objetoimp { get; set; }

        [JsonProperty("objetoimpdesc")]
        public string Objetoimpdesc { get; set; }

        /// <summary>
        /// Six per-tax totals, one each for IVA, ISR and IEPS on the traslado and retenido sides,
        /// read as given.
        /// </summary>
        [JsonProperty("importetotalivatraslado")]
        public string Importetotalivatraslado { get; set; }

        [JsonProperty("importetotalisrretenido")]
        public string Importetotalisrretenido { get; set; }

        [JsonProperty("importetotaliepstraslado")]
        public string Importetotaliepstraslado { get; set; }

        [JsonProperty("importetotalivaretenido")]
        public string Importetotalivaretenido { get; set; }

        [JsonProperty("importetotalisrtraslado")]
        public string Importetotalisrtraslado { get; set; }

        [JsonProperty("importetotaliepsretenido")]
        public string Importetotaliepsretenido { get; set; }

        /// <summary>
        /// These grand totals are not computed from the per-tax keys above; they hold whatever the
        /// source supplied.
        /// </summary>
        [JsonProperty("totalimpuestostrasladados")]
        public string Totalimpuestostrasladados { get; set; }

        [JsonProperty("totalimpuestosretenidos")]
        public string Totalimpuestosretenidos { get; set; }

        /// <summary>
        /// The cancellation date is a string, not DateTime, so an unset or malformed value passes
        /// through deserialization without error.
        /// </summary>
        [JsonProperty("cancelstatus")]
        public string Cancelstatus { get; set; }

        [JsonProperty("canceldate")]
        public string Canceldate { get; set; }
    }
}
