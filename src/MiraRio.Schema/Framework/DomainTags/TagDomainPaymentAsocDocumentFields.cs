/*
 * Two const tag names that share their constant names, but not their values, with
 * TagDomainPaymentAsocDocTaxSumFields.
 */
namespace MiraRio.Schema.Framework.DomainTags
{
    public class TagDomainPaymentAsocDocumentFields
    {
        public const string TAG_IMPUESTO_RETENCION_DR = "DR Clave Impuesto Ret.";
        public const string TAG_IMPUESTO_TRASLADO_DR = "DR Clave Impuesto Tras";
    }
}
