using System.Collections.Generic;
using System.Linq;
using XMLOnline.SATWS.CfdiDownload.Clients;
using XMLOnline.SATWS.CfdiDownload.Models;

namespace XMLOnline.SATWS.CfdiDownload.Clients
{
    /// <summary>
    /// Lazily created holder for one instance of each client type; GetClient hands out these same
    /// instances on every call, so a client's configuration and session state are shared by all
    /// callers.
    /// </summary>
    public class FactoryClient
    {
        private static FactoryClient _instance = null;
        private static readonly object _lock = new object();

        List<IServiceClient> _clients = new List<IServiceClient>()
        {
            new ServiciosSatClient(),
            new DataLakeClient()
        };

        /// <summary>
        /// Returns null when no client matches the type. The first call builds the instance under a
        /// lock, so concurrent first calls share it.
        /// </summary>
        public static IServiceClient GetClient(XMLOnline.SATWS.CfdiDownload.Models.ClientType type)
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = new FactoryClient();
                }
            }

            return _instance._clients.Where(x => x.IsTypeOf(type)).FirstOrDefault();
        }
    }
}
