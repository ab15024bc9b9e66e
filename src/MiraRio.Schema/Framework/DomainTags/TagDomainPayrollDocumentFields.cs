/*
 * Names the fields of a payroll document by fixed display texts: header metadata, voucher identity
 * and parties, amounts, period and payment dates, employee data and related-document links. Each
 * member is a public string constant, so code matches fields by these exact texts.
 */
using System;

namespace MiraRio.Schema.Framework.DomainTags
{
    /// <summary>
    /// Holds only constants, so each reference is compiled into the calling code as its text.
    /// Changing a value means rebuilding every project that reads it, or the old text stays in use
    /// there.
    /// </summary>
    public class TagDomainPayrollDocumentFields
    {
        #region Propiedades de los metadatos (cabecero) de la app
            /// <summary>
            /// Tags for the header metadata the application keeps on a document, grouped apart from
            /// the voucher fields below.
            /// </summary>
            public const string TAG_METADATA_ESTATUS_APP = "Estatus";
            public const string TAG_REFERENCE_APP = "Referencia";
            public const string TAG_NOTES_APP = "Observaciones";
            public const string TAG_PROCESS_APP = "Proceso";
            public const string TAG_IS_ASO_BANCOS = "Asociado Bancos";
            public const string TAG_CANCEL_DATE = "Fecha de Cancelacion del Documento";  
            public const string TAG_CANCEL_STATUS = "Estado de Cancelacion del Documento";
        #endregion Propiedades de los metadatos (cabecero) de la app

        public const string TAG_VERSION = "Version Comprobante";
        public const string TAG_SERIE = "Serie";
        public const string TAG_FOLIO = "Folio";
        public const string TAG_UUID = "UUID";
        /// <summary>
        /// Holds the same text as TAG_FECHA_COMPROBANTE, so a lookup by text cannot tell the two
        /// apart; either name reaches one tag.
        /// </summary>
        public const string TAG_FECHA = "Fecha Comprobante";
        public const string TAG_LUGAR_EXPEDICION = "Lugar Expedicion";
        /// <summary>
        /// Each ...Desc tag is a field of its own whose text is the base tag's text plus " Desc",
        /// as with "Lugar Expedicion" and "Lugar Expedicion Desc".
        /// </summary>
        public const string TAG_LUGAR_EXPEDICION_DESC = "Lugar Expedicion Desc";
        public const string TAG_FECHA_COMPROBANTE = "Fecha Comprobante";
        public const string TAG_FECHA_TIMBRADO = "Fecha Timbrado";
        public const string TAG_RFC_EMISOR = "RFC Emisor";
        public const string TAG_NOMBRE_EMISOR = "Nombre Emisor";
        public const string TAG_REGIMEN_FISCAL = "Regimen Fiscal";
        public const string TAG_REGIMEN_FISCAL_DESC = "Regimen Fiscal Desc";
        public const string TAG_RFC_RECEPTOR = "RFC Receptor";
        public const string TAG_NOMBRE_RECEPTOR = "Nombre Receptor";

        public const string TAG_DESCUENTO = "Total Descuento";
        public const string TAG_SUB_TOTAL = "Subtotal";
        public const string TAG_TOTAL = "Total";
        public const string TAG_TIPO_COMPROBANTE = "Tipo Comprobante";
        public const string TAG_TIPO_COMPROBANTE_DESC = "Tipo Comprobante Desc";
        public const string TAG_IMPORTE_TOTAL_ISR_RETENIDO = "Total ISR Retenido";
        public const string TAG_TIPO_CONCEPTO = "Tipo Concepto";
        public const string TAG_TIPO_DETALLE = "Tipo Detalle";
        /// <summary>
        /// Texts from here on use accented letters (Núm, Período, Código, Relación), while texts
        /// above such as Cancelacion and Expedicion do not; comparisons must use the exact
        /// spelling.
        /// </summary>
        public const string TAG_NUM_CONCEPTO = "Núm Concepto";
        public const string TAG_TIPO_PERIODO = "Tipo Periodo";
        public const string TAG_TIPO_PERIODO_DESC = "Tipo Periodo Desc";
        public const string TAG_INICIO_PERIODO = "Inicio Período";
        public const string TAG_FIN_PERIODO = "Fin Período";
        public const string TAG_EJERCICIO = "Ejercicio";
        public const string TAG_PERIODO = "Período";
        public const string TAG_FECHA_PAGO = "Fecha Pago";
        public const string TAG_FECHA_INICIO_PAGO = "Fecha Inicio Pago";
        public const string TAG_FECHA_FIN_PAGO = "Fecha Fin Pago";
        public const string TAG_CLAVE_SAT = "Clave SAT";

        public const string TAG_CODIGO_EMPLEADO = "Código Empleado";
        public const string TAG_DEPARTAMENTO = "Departamento";
        public const string TAG_REGISTRO_PATRONAL = "Registro Patronal";

        public const string TAG_TIPO_RELACION = "Tipo Relación";
        public const string TAG_TIPO_RELACION_DESC = "Tipo Relación Desc";
        public const string TAG_UUID_RELACIONADO = "UUID Relacionado";
    }
}
