using System.Web;

namespace HttpDefault.App_Code
{
    /// <summary>
    /// Tabs for the document list. The members are used by name, and their positions give the
    /// underlying values, so inserting or reordering changes any stored or compared numbers. The
    /// obsolete members are still declared.
    /// </summary>
    public enum TabType
    {
        /// <summary>
        /// Sólo envíados por el usuario
        /// </summary>
        pnlAlmacenados,
        /// <summary>
        /// Sólo documentos emitidos por el usuario
        /// *** obsoleto ***
        /// </summary>
        pnlEmitidos,
        /// <summary>
        /// Sólo envíados por otros usuarios
        /// *** obsoleto ***
        /// </summary>
        pnlOtrosDocumentos,
        /// <summary>
        /// Log de carga
        /// </summary>
        pnlLogCarga,
        /// <summary>
        /// N/A
        /// </summary>
        NA,
        /// <summary>
        /// Recibos de nómina
        /// </summary>
        pnlReciboNomina,
        /// <summary>
        /// Retenciones recibidas
        /// </summary>
        pnlRetencionesRecibidas,
        /// <summary>
        /// Retenciones emitidas
        /// </summary>
        pnlRetencionesEmitidas,
        /// <summary>
        /// Documentos contables bancarios
        /// </summary>
        pnlDoctosContaBan,
        /// <summary>
        /// Pagos recibidos
        /// </summary>
        pnlPagosRecibidos,
        /// <summary>
        /// Pagos emitidos
        /// </summary>
        pnlPagosEmitidos

    }
}
