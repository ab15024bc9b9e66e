/*
 * Holds one instance of each system connector and returns the one whose IsTypeOf matches the
 * requested system. It remembers that choice as the current connector until the next lookup.
 */
using MiraRio.Core.Framework.AccountingIntegration;
using MiraRio.Core.Framework.Commercial;
using MiraRio.Core.Framework.Payroll;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraRio.Core.Framework.Factory
{
    public class FactorySystemConnector : IFactorySystemConnector
    {
        ISystemConnector connector;

        public ISystemConnector GetSystemConnector(SystemName systemName)
        {
            // The cast requires every connector in the list to implement ITypeOf. The first one
            // that matches wins.
            connector = _connectors.Where(x => ((ITypeOf)x).IsTypeOf(systemName)).FirstOrDefault();

            if (connector == null) throw new Exception("El conector del sistema no ha sido configurado correctamente.");

            return connector;
        }

        public ISystemConnector GetCurrentConnector()
        {
            // Returns null until GetSystemConnector has succeeded at least once.
            return connector;
        }

        /// <summary>
        /// Built once per factory, so repeated lookups return the same connector instances.
        /// </summary>
        List<ISystemConnector> _connectors = new List<ISystemConnector>()
        {
            new ComConnector(), new PayrollConnector(), new AccountingConnector()
        };
    }
}
