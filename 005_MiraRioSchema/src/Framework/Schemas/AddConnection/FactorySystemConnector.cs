using Microsoft.Win32;

namespace MiraRio.Schema.Framework.Schemas.AddConnection
{
    public enum SystemName
    {
        CONTABILIDAD,
        BANCOS,
        COMERCIAL,
        NOMINAS,
        OTRO,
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
