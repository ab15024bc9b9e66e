/*
 * Tag keys for tax sums as const strings. TAG_IMPUESTO_RETENCION_DR and TAG_IMPUESTO_TRASLADO_DR
 * also exist in TagDomainPaymentAsocDocumentFields with different values, so references must name
 * the class.
 */
namespace MiraRio.Schema.Framework.DomainTags
{
    public class TagDomainPaymentAsocDocTaxSumFields
    {
        public const string TAG_BASE_RETENCION_DR = "BaseRetDR";
        public const string TAG_IMPORTE_RETENCION_DR = "ImporteRetDR";
        public const string TAG_BASE_TRASLADO_DR = "BaseTrasDR";
        public const string TAG_IMPORTE_TRASLADO_DR = "ImporteTrasDR";
        public const string TAG_IMPUESTO_RETENCION_DR = "ImpuestoRetDR";
        public const string TAG_IMPUESTO_TRASLADO_DR = "ImpuestoTrasDR";
    }
}
