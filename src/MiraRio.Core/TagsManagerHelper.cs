/*
 * Builds a new document-services client from ServerURL on every call, asks it for one company's
 * tags of one document kind, and deserializes the JSON answer into a list.
 */
using System;
using System.Collections.Generic;
using MiraRio.Schema;
using Newtonsoft.Json;

namespace MiraRio.Core
{
    /// <summary>
    /// Reads the server's tag catalogue of one document kind ("Factura", "Pago", "Nomina").
    /// </summary>
    public class TagsManagerHelper
    {
        public string ServerURL { get; set; }

        public List<Tag> GetTags(Guid addCompanyID, string document)
        {
            GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
            string responseText = DocumentServicesFactory.CreateDocumentServices(ServerURL).GetTags(addCompanyID, document);
            // An empty answer and a JSON null both give an empty list, never null.
            if (string.IsNullOrEmpty(responseText))
                return new List<Tag>();
            return JsonConvert.DeserializeObject<List<Tag>>(responseText) ?? new List<Tag>();
        }
    }
}
