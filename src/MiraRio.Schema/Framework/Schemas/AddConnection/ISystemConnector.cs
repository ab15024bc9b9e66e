namespace MiraRio.Schema.Framework.Schemas.AddConnection
{
    /// <summary>
    /// Interfaz para la conexión con el sistema
    /// </summary>
    public interface ISystemConnector : ITypeOf
    {
        bool Initialize();

        /// <summary>
        /// Takes the company by reference, so the connector may replace or fill the caller's
        /// instance.
        /// </summary>
        bool Initialize(ref CompanyInitiator companyInitiator);

        void SetCurrentCompany(CompanyInitiator companyInitiator);

        /// <summary>
        /// Ends the session opened by Initialize.
        /// </summary>
        void CloseConnection();
    }
}
