/*
 * Defines typed targets for deserializing a paged JSON result. Each GetMetadata wrapper pairs a
 * TotalItems count with a Data list and differs from the others only in its row type. Global is
 * one flat row whose JsonProperty attributes map lowercase keys onto string properties.
 * GetMetadataGenericResponse keeps rows as JObject, so keys that no class declares are kept.
 * PaymentAsocDocumentTax repeats ten of Global's keys, so the same JSON row can bind to either
 * type.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace MiraRio.Schema
{
    /// <summary>
    /// TotalItems and Data are bound independently, so a body with TotalItems 3 and only two rows
    /// under data deserializes without complaint; nothing here ties the count to Data.Count.
    /// </summary>
    public class GetMetadataResponse
    {
        /// <summary>
        /// With no JsonProperty attribute, Newtonsoft matches this property by name ignoring case,
        /// so totalItems and TotalItems both bind; a missing key leaves 0.
        /// </summary>
        public int TotalItems { get; set; }
        /// <summary>
        /// Stays null, not empty, when the JSON has no data key, so iterating it without a null
        /// check would throw.
        /// </summary>
        public List<Global> Data { get; set; }
    }

    /// <summary>
    /// Same shape as GetMetadataResponse, but each row stays a JObject, so every key in the row
    /// stays reachable by name, including ones Global does not declare.
    /// </summary>
    public class GetMetadataGenericResponse
    {
        public int TotalItems { get; set; }
        /// <summary>
        /// Values keep their JSON token types here, unlike Global, where every value becomes a
        /// string.
        /// </summary>
        public List<JObject> Data { get; set; }
    }

    /// <summary>
    /// This wrapper and the ones after it repeat the same two members with a different row type, so
    /// the row class alone decides which keys bind; in each, Data stays null when the key is absent
    /// and TotalItems stays 0.
    /// </summary>
    public class GetMetadataResponseConcept
    {
        public int TotalItems { get; set; }
        public List<InvoiceConcept> Data { get; set; }
    }

    public class GetMetadataResponseJournal
    {
        public int TotalItems { get; set; }
        public List<JournalEntry> Data { get; set; }
    }

    /// <summary>
    /// Rows bind to JournalEntryMovement, which has no JsonProperty attributes, so its keys match
    /// only through case-insensitive property names.
    /// </summary>
    public class GetMetadataResponseJournalMovement
    {
        public int TotalItems { get; set; }
        public List<JournalEntryMovement> Data { get; set; }
    }

    public class GetMetadataResponseConceptTax
    {
        public int TotalItems { get; set; }
        public List<InvoiceConceptTax> Data { get; set; }
    }

    public class GetMetadataResponseLocalTax
    {
        public int TotalItems { get; set; }
        public List<InvoiceLocalTax> Data { get; set; }
    }

    public class GetMetadataResponsePaymentComplement
    {
        public int TotalItems { get; set; }
        public List<PaymentComplement> Data { get; set; }
    }

    /// <summary>
    /// Its row type has its own key set, so a property missing from that class is dropped here even
    /// if the JSON carries it.
    /// </summary>
    public class GetMetadataResponsePaymentAsocDoc
    {
        public int TotalItems { get; set; }
        public List<PaymentAsocDocument> Data { get; set; }
    }

    /// <summary>
    /// Rows bind to PaymentAsocDocumentTax, whose ten keys also appear on Global, so the same
    /// response body read through this wrapper keeps only those tax columns.
    /// </summary>
    public class GetMetadataResponsePaymentAsocDocTax
    {
        public int TotalItems { get; set; }
        public List<PaymentAsocDocumentTax> Data { get; set; }
    }

    /// <summary>
    /// One flat row holding every column a Global-typed wrapper can read. Every property is a
    /// string, so amounts, counts and date parts arrive as text and must be parsed before
    /// arithmetic or numeric comparison. A key missing from a row leaves its property null rather
    /// than zero. By default, Newtonsoft ignores JSON keys not listed here.
    /// </summary>
    public class Global
    {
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
        /// <summary>
        /// Isasobancos, Isasocontabilidad and Isasocomercial are strings rather than booleans, so
        /// any value the JSON sends is stored as text and must be tested by string comparison.
        /// </summary>
        [JsonProperty("isasobancos")]
        public string Isasobancos { get; set; }
        [JsonProperty("nopaymentstatusapp")]
        public string Nopaymentstatusapp { get; set; }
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
        /// Fecha, Hora, Fechaanio and Fechames are independent strings; nothing derives the year or
        /// month keys from fecha, so a row can carry values that disagree.
        /// </summary>
        [JsonProperty("fecha")]
        public string Fecha { get; set; }
        [JsonProperty("hora")]
        public string Hora { get; set; }
        [JsonProperty("fechaanio")]
        public string Fechaanio { get; set; }
        [JsonProperty("fechames")]
        public string Fechames { get; set; }
        /// <summary>
        /// Formapago and Formapagodesc are bound separately, as is every key below that has a desc
        /// sibling, so setting one property never updates the other.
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
        /// Like fecha, the fechatimbrado key and its anio and mes keys are three unrelated strings
        /// taken as sent.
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
        /// Tipocambio is text, so it needs an explicit parse before use in any calculation.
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
        /// Descuento, Subtotal and Total are separate strings, and the class checks no relation
        /// among them; adding two with + concatenates, so "10" + "5" gives "105".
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
        /// Each tax total here is its own string, so Totalimpuestostrasladados and
        /// Totalimpuestosretenidos are not computed from the per-tax keys; a row can hold totals
        /// that differ from their sum.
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
        [JsonProperty("totalimpuestostrasladados")]
        public string Totalimpuestostrasladados { get; set; }
        [JsonProperty("totalimpuestosretenidos")]
        public string Totalimpuestosretenidos { get; set; }
        /// <summary>
        /// Cantidad, Valorunitario and Importe are read independently; with Cantidad "2" and
        /// Valorunitario "50", Importe still holds whatever the JSON sent, since nothing recomputes
        /// it.
        /// </summary>
        [JsonProperty("cantidad")]
        public string Cantidad { get; set; }
        [JsonProperty("unidadconcepto")]
        public string Unidadconcepto { get; set; }
        [JsonProperty("noidentificacion")]
        public string Noidentificacion { get; set; }
        [JsonProperty("descripcion")]
        public string Descripcion { get; set; }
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
        /// <summary>
        /// One row holds a single set of retention keys and a single set of traslado keys, so one
        /// Global instance cannot carry two retention entries for the same row.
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
        /// <summary>
        /// Cancelstatus and Canceldate stay null when the row has no such keys, so code that reads
        /// them must handle null before comparing.
        /// </summary>
        [JsonProperty("cancelstatus")]
        public string Cancelstatus { get; set; }
        [JsonProperty("canceldate")]
        public string Canceldate { get; set; }
        /// <summary>
        /// The local tax keys through importelocret are separate strings; no property sums
        /// Imploctrasladado into Totaldetraslados or Implocretenido into Totalderetenciones.
        /// </summary>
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
        [JsonProperty("importeloctraslado")]
        public string Importeloctraslado { get; set; }
        [JsonProperty("importelocret")]
        public string Importelocret { get; set; }

        /*payment complement*/
        [JsonProperty("versionpago")]
        public string Versionpago { get; set; }
        /// <summary>
        /// The complementopagofechapago key and its anio and mes keys follow the same independent
        /// three-string pattern as fecha.
        /// </summary>
        [JsonProperty("complementopagofechapago")]
        public string Complementopagofechapago { get; set; }
        [JsonProperty("complementopagofechapagoanio")]
        public string Complementopagofechapagoanio { get; set; }
        [JsonProperty("complementopagofechapagomes")]
        public string Complementopagofechapagomes { get; set; }
        [JsonProperty("complementopagoformadepago")]
        public string Complementopagoformadepago { get; set; }
        [JsonProperty("complementopagoformadepagodesc")]
        public string Complementopagoformadepagodesc { get; set; }
        [JsonProperty("monedapago")]
        public string Monedapago { get; set; }
        [JsonProperty("monedapagodesc")]
        public string Monedapagodesc { get; set; }
        [JsonProperty("tipocambiopago")]
        public string Tipocambiopago { get; set; }
        /// <summary>
        /// Montopago is text; parsing it is up to the caller, and the class never compares it with
        /// Montototalpagos.
        /// </summary>
        [JsonProperty("montopago")]
        public string Montopago { get; set; }
        [JsonProperty("numoperacionpago")]
        public string Numoperacionpago { get; set; }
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
        /// Certpago, Cadpago and Sellopago are stored as plain strings, with no decoding or
        /// validation here.
        /// </summary>
        [JsonProperty("certpago")]
        public string Certpago { get; set; }
        [JsonProperty("cadpago")]
        public string Cadpago { get; set; }
        [JsonProperty("sellopago")]
        public string Sellopago { get; set; }
        /// <summary>
        /// The ten keys from baseretdr to importetrasdr match PaymentAsocDocumentTax exactly, so
        /// one JSON row fills both types with identical strings.
        /// </summary>
        [JsonProperty("baseretdr")]
        public string Baseretdr { get; set; }
        [JsonProperty("impuestoretdr")]
        public string Impuestoretdr { get; set; }
        [JsonProperty("tipofactorretdr")]
        public string Tipofactorretdr { get; set; }
        [JsonProperty("tasaocuotaretdr")]
        public string Tasaocuotaretdr { get; set; }
        [JsonProperty("importeretdr")]
        public string Importeretdr { get; set; }
        [JsonProperty("basetrasdr")]
        public string Basetrasdr { get; set; }
        [JsonProperty("impuestotrasdr")]
        public string Impuestotrasdr { get; set; }
        [JsonProperty("tipofactortrasdr")]
        public string Tipofactortrasdr { get; set; }
        [JsonProperty("tasaocuotatrasdr")]
        public string Tasaocuotatrasdr { get; set; }
        [JsonProperty("importetrasdr")]
        public string Importetrasdr { get; set; }
        [JsonProperty("totalretencionesiva")]
        public string Totalretencionesiva { get; set; }
        [JsonProperty("totalretencionesisr")]
        public string Totalretencionesisr { get; set; }
        [JsonProperty("totalretencionesieps")]
        public string Totalretencionesieps { get; set; }
        /// <summary>
        /// The totaltrasladobase and totaltrasladoimpuesto pairs for each numbered key, plus the
        /// exento base, are separate strings, and no property adds them together.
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
        /// Montototalpagos comes straight from the JSON rather than being summed from Montopago
        /// values across rows.
        /// </summary>
        [JsonProperty("montototalpagos")]
        public string Montototalpagos { get; set; }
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
        /// Numeroparcialidaddr is text, so ordering rows by it as a string puts "10" before "2"
        /// unless it is parsed first.
        /// </summary>
        [JsonProperty("numeroparcialidaddr")]
        public string Numeroparcialidaddr { get; set; }
        /// <summary>
        /// Importesaldoanteriordr, Importepagadodr and Saldoinsolutodr are three independent
        /// strings; the class performs no subtraction among them.
        /// </summary>
        [JsonProperty("importesaldoanteriordr")]
        public string Importesaldoanteriordr { get; set; }
        [JsonProperty("importepagadodr")]
        public string Importepagadodr { get; set; }
        [JsonProperty("saldoinsolutodr")]
        public string Saldoinsolutodr { get; set; }
        [JsonProperty("objetoimpdr")]
        public string Objetoimpdr { get; set; }
        [JsonProperty("objetoimpdrdesc")]
        public string Objetoimpdrdesc { get; set; }

    }

    /// <summary>
    /// Holds only the ten keys ending in dr that Global also declares, one retention set and one
    /// traslado set per row; any other key in the row is ignored by default.
    /// </summary>
    public class PaymentAsocDocumentTax
    {
        [JsonProperty("baseretdr")]
        public string Baseretdr { get; set; }
        [JsonProperty("impuestoretdr")]
        public string Impuestoretdr { get; set; }
        [JsonProperty("tipofactorretdr")]
        public string Tipofactorretdr { get; set; }
        [JsonProperty("tasaocuotaretdr")]
        public string Tasaocuotaretdr { get; set; }
        [JsonProperty("importeretdr")]
        public string Importeretdr { get; set; }
        [JsonProperty("basetrasdr")]
        public string Basetrasdr { get; set; }
        [JsonProperty("impuestotrasdr")]
        public string Impuestotrasdr { get; set; }
        [JsonProperty("tipofactortrasdr")]
        public string Tipofactortrasdr { get; set; }
        [JsonProperty("tasaocuotatrasdr")]
        public string Tasaocuotatrasdr { get; set; }
        [JsonProperty("importetrasdr")]
        public string Importetrasdr { get; set; }
    }
}
