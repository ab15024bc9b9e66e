/*
 * Concept row of four string fields.
 */
namespace MiraRio.Schema.Framework.Schemas.Commercial
{
    public class ConceptResult
    {
        public string CidConceptoDocumento { get; set; }
        public string Cnaturaleza { get; set; }
        public string CnombreConcepto { get; set; }
        public string Cescfd { get; set; }
        /// <summary>
        /// Shows only CnombreConcepto, so a list displays null or empty text when it is unset.
        /// </summary>
        public override string ToString() => CnombreConcepto;
    }
}
