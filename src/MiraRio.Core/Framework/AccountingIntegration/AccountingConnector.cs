/*
 * Implements ISystemConnector with almost no behavior. CloseConnection does nothing, and both
 * Initialize overloads return true. The ref overload first gives the initiator a new GUID string
 * when its Guid is blank. IsTypeOf accepts exactly two SystemName values. SetCurrentCompany copies
 * the initiator's path into CompanyPath.
 */
using MiraRio.Schema.Framework.Interfaces;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using System;

namespace MiraRio.Core.Framework.AccountingIntegration
{
    public class AccountingConnector : ISystemConnector
    {
        public string CompanyPath { get; set; }

        #region Public Methods

        public void CloseConnection()
        {
        }

        public bool Initialize()
        {
            return true;
        }

        public bool Initialize(ref CompanyInitiator companyInitiator)
        {
            if (String.IsNullOrWhiteSpace(companyInitiator.Guid))
                companyInitiator.Guid = Guid.NewGuid().ToString();

            return true;
        }

        public bool IsTypeOf(SystemName systemName)
        {
            if (systemName == SystemName.AccountingIntegration || systemName == SystemName.SDKCOMPACD)
                return true;

            return false;
        }

        public void SetCurrentCompany(CompanyInitiator companyInitiator)
        {
            CompanyPath = companyInitiator.Path;
        }

        #endregion Public Methods
    }
}
