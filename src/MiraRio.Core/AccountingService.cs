/*
 * Declares AccountingService, which has only an empty constructor and no other members.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using SDKCONTPAQNGLib;
using ConfigurationManagement;


using System.Web;

namespace MiraRio.Core
{
    public class AccountingService
    {
        public AccountingService(){}
    }
}
