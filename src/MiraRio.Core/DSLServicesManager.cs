using System;
using MiraRio.Schema;
using Newtonsoft.Json;

namespace MiraRio.Core
{
    /// <summary>
    /// Reads the environment of the company's document storage (version, provider, space).
    /// </summary>
    public class DSLServicesManager
    {
        public string ServerURL { get; set; }

        /// <summary>
        /// Null when the server gives no answer.
        /// </summary>
        public EnvironmentInformation GetEnvironment(Guid addCompanyID)
        {
            GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
            string responseText = DocumentServicesFactory.CreateDocumentServices(ServerURL).GetDSLEnvironment(addCompanyID);
            if (string.IsNullOrEmpty(responseText))
                return null;
            return JsonConvert.DeserializeObject<EnvironmentInformation>(responseText);
        }
    }
}
