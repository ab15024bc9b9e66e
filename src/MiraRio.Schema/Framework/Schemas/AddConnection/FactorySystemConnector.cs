using Microsoft.Win32;

namespace MiraRio.Schema.Framework.Schemas.AddConnection
{
    /// <summary>
    /// The systems a company is opened from. The add-in answers IsSystemOf for every name that the
    /// add-in (003), the worksheet functions (004) and the connectors (002) ask about; names of one
    /// system share its value.
    /// </summary>
    public enum SystemName
    {
        CONTABILIDAD,
        BANCOS,
        COMERCIAL,
        NOMINAS,
        OTRO,
        SistemaContableComercial,
        SistemaContableCorporativo,
        AccountingIntegration,
        SDKCOMPACD,
        AddIn,
        Invoice,
        Salesman,
        HorusAdmin,
        BritevexNominas,
        BritevexNominasWa,
        SistemaComercial = COMERCIAL,
        Commercial = COMERCIAL,
        SistemaNominas = NOMINAS,
        Payroll = NOMINAS,
    }

    /// <summary>
    /// Hands out the connector for the active system or for a named one.
    /// </summary>
    public interface IFactorySystemConnector
    {
        ISystemConnector GetCurrentConnector();
        ISystemConnector GetSystemConnector(SystemName systemName);
     
    }

    
}
