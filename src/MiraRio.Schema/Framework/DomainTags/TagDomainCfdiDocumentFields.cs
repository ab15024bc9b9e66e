/*
 * Fixed tag names held as const strings. Any string compared against them must match exactly,
 * including spaces, periods and the accented character. Because C# inlines const values into
 * callers at compile time, changing one takes effect only after dependent assemblies are rebuilt.
 */
namespace MiraRio.Schema.Framework.DomainTags
{
    public class TagDomainCfdiDocumentFields
    {
        public const string TAG_FECHA_PAGO = "Fecha Pago";
        public const string TAG_FECHA_COMPROBANTE = "Fecha Comprobante";
        public const string TAG_CLAVE_IMPUESTO_RETENCION = "Clave Impuesto Ret.";
        public const string TAG_CLAVE_IMPUESTO_TRASLADO = "Clave Impuesto Tras.";
        public const string TAG_TIPO_COMPROBANTE = "Tipo Comprobante";
        public const string TAG_SERIE = "Serie";
        public const string TAG_FOLIO = "Folio";
        public const string TAG_NO_IDENTIFICACION = "Núm. Identificación";
        public const string TAG_PRODUCTO_SERVICIO = "Clave Prod/Serv";
    }
}
