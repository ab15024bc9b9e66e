/*
 * Builds request URLs for a document storage REST service by appending endpoint paths and query
 * parameters to ServerURL, and returns the raw response text. The metadata and environment lookups
 * first call the V2 endpoints with the token; if the response contains "HTTP Error 404" they retry
 * once on the V1 endpoint with an empty token. Tags, document types, content and references are
 * fetched without a token. Invalid arguments raise ArgumentException inside each method, and its
 * message is returned as the result instead of being thrown. ServerURL must be set before any
 * call, and must end with "/" because the endpoint paths are appended with no separator.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using ConfigurationManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;


namespace MiraRio.Core
{
    public class ADDClientFacade : IDocumentServices
    {
        /// <summary>
        /// Base address that starts every URL. Endpoint paths are appended to it directly, so it
        /// must end with "/".
        /// </summary>
        public string ServerURL { get; set; }

        /// <summary>
        /// Sent with requests to the V2 endpoints. A non-empty value is also what selects V2 over
        /// V1 in the private builders.
        /// </summary>
        private const string token =
      "YOUR_API_TOKEN";

        #region Endpoints

        /// <summary>
        /// The "…2" endpoints are used when a token is passed and the plain ones when it is empty.
        /// The 404 retry therefore moves from V2 to V1.
        /// </summary>
        private const string documentsDataEndpoint =
         "storageRestServices/addapi/documentos/datas/";

        private const string documentsDataEndpoint2 =
            "storageRestServicesV2/addapi/documentos/datas/";

        private const string DSLEnvironmentEndpoint =
         "storageRestServices/addapi/servicios/ambiente/";
        private const string DSLEnvironmentEndpoint2 =
         "storageRestServicesV2/addapi/servicios/ambiente/";

        private const string documentsFilesEndpoint =
         "storageRestServices/addapi/documentos/files/";

        private const string tagsEndpoint =
         "storageRestServices/addapi/etiquetas/";

        private const string documentTypesEndpoint =
        "storageRestServices/addapi/documentos/tipos/";
        #endregion

        #region Parameters
        /// <summary>
        /// columnParam opens the query string with "?", so it must be the first parameter appended
        /// after the company guid. The rest start with "&amp;".
        /// </summary>
        private const string columnParam = "?columnas=";
        private const string querySetParam = "&queryset=";
        private const string pageParam = "&pag=";
        private const string rowsPerPageParam = "&rpp=";
        private const string docTypeParam = "&tipodoc=";
        #endregion

        #region ParametersConcatenatePost
        /// <summary>
        /// These JSON-key fragments are not read by any method in this class.
        /// </summary>
        private const string columnParamPost = "\"columnas\":";
        private const string querySetParamPost = "\"queryset\":";
        private const string pageParamPost = "\"pag\":";
        private const string rowsPerPageParamPost = "\"rpp\":";
        private const string docTypeParamPost = "\"tipodoc\":";
        #endregion


        #region GetMetadata
        /// <summary>
        /// Converts the tags to column names once and reuses them for the retry. A 404 from V2 with
        /// the token triggers one more attempt on V1 without a token, and that second response is
        /// returned whatever it contains.
        /// </summary>
        public string GetMedatadaDocument(
            Guid guidDSL, List<TagDomain> tags, List<QuerySet> querySets, string page, string rowsPerPage, ADDocumentType docType)
        {
            var columnsToRetrieve = TagDomain.ConvertToADD(tags);

            var response = GetMedatadaDocument(guidDSL, columnsToRetrieve, querySets, page, rowsPerPage, docType, token);
            if (response.Contains("HTTP Error 404"))
                response = GetMedatadaDocument(guidDSL, columnsToRetrieve, querySets, page, rowsPerPage, docType, "");
            return response;
        }

        /// <summary>
        /// Same flow as GetMedatadaDocument, but through the synchronous builder, which URL-escapes
        /// the query set JSON.
        /// </summary>
        public string GetMedatadaDocumentSync(
            Guid guidDSL, List<TagDomain> tags, List<QuerySet> querySets, string page, string rowsPerPage, ADDocumentType docType)
        {
            var columnsToRetrieve = TagDomain.ConvertToADD(tags);

            var response = GetMedatadaDocumentSync(guidDSL, columnsToRetrieve, querySets, page, rowsPerPage, docType, token);
            if (response.Contains("HTTP Error 404"))
                response = GetMedatadaDocumentSync(guidDSL, columnsToRetrieve, querySets, page, rowsPerPage, docType, "");
            return response;
        }
        #endregion


        #region Tags

        /// <summary>
        /// The document argument is appended after a "/" with no validation or escaping. Only the
        /// company guid is checked.
        /// </summary>
        public string GetTags(Guid guidDSL, string document)
        {
            try
            {
                ValidateGuid(guidDSL, "Id compañia");

                var sb = new StringBuilder();

                sb.Append(ServerURL);
                sb.Append(tagsEndpoint);
                sb.Append(guidDSL.ToString());
                sb.Append("/" + document);

                var url = sb.ToString();
                var response = RestClient.GetAsync(url);
                return response.Result;
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        #endregion

        #region DSL Enviroment
        /// <summary>
        /// Tries V2 with the token and, on a response containing "HTTP Error 404", tries V1 once
        /// with an empty token.
        /// </summary>
        public string GetDSLEnvironment(Guid guidDSL)
        {
            var response = GetDSLEnvironmentFromService(guidDSL, token);
            if (response.Contains("HTTP Error 404"))
                response = GetDSLEnvironmentFromService(guidDSL, "");
            return response;
        }

        /// <summary>
        /// This token parameter hides the class constant. An empty value selects the V1 path, and
        /// the same value is passed on to RestClient.GetAsync.
        /// </summary>
        private string GetDSLEnvironmentFromService(Guid guidDSL, string token)
        {
            var endPoint = "";
            if (string.IsNullOrEmpty(token))
                endPoint = DSLEnvironmentEndpoint;
            else
                endPoint = DSLEnvironmentEndpoint2;
            try
            {
                ValidateGuid(guidDSL, "Id compañia");
                var sb = new StringBuilder();
                sb.Append(ServerURL);
                sb.Append(endPoint);
                sb.Append(guidDSL.ToString());
                var url = sb.ToString();
                // Blocks on the task's Result, so the caller's thread waits for the HTTP call to
                // finish.
                var response = RestClient.GetAsync(url, token);
                return response.Result;
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        #endregion

        #region Document Types
        /// <summary>
        /// Returns the raw response or, for an empty company guid, the validation message.
        /// </summary>
        public string GetDocumentTypes(Guid guidDSL)
        {
            try
            {
                ValidateGuid(guidDSL, "Id compañia");

                var sb = new StringBuilder();

                sb.Append(ServerURL);
                sb.Append(documentTypesEndpoint);
                sb.Append(guidDSL.ToString());


                var url = sb.ToString();
                var response = RestClient.GetAsync(url);
                return response.Result;
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }


        #endregion

        #region Document Methods

        /// <summary>
        /// This URL is built from documentsFilesEndpoint with the document id added to the path.
        /// </summary>
        public string GetDocumentContent(Guid guidDSL, Guid documentID)
        {
            try
            {
                // Both guids are checked before any request is made. An empty one makes the method
                // return the message naming that field.
                ValidateGuid(guidDSL, "Id compañia");
                ValidateGuid(documentID, "Id documento");

                var sb = new StringBuilder();

                sb.Append(ServerURL);
                sb.Append(documentsFilesEndpoint);
                sb.Append(guidDSL.ToString());
                sb.Append("/");
                // Builds ServerURL + files path + companyGuid + "/" + documentId. The Guid is
                // appended in its default hyphenated text form.
                sb.Append(documentID);

                var url = sb.ToString();
                var response = RestClient.GetAsync(url);
                return response.Result;
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Builds ServerURL + document-types path + companyGuid + "/" + documentId and returns the
        /// raw response.
        /// </summary>
        public string GetReferences(Guid guidDSL, Guid documentID)
        {
            try
            {
                ValidateGuid(guidDSL, "Id compañia");
                ValidateGuid(documentID, "Id documento");

                var sb = new StringBuilder();

                sb.Append(ServerURL);
                sb.Append(documentTypesEndpoint);
                sb.Append(guidDSL.ToString());
                sb.Append("/");
                sb.Append(documentID);

                var url = sb.ToString();
                var response = RestClient.GetAsync(url);
                return response.Result;
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        #endregion

        #region Validations

        /// <summary>
        /// Throws ArgumentException only for Guid.Empty. Every public caller catches it and returns
        /// its message as the result string.
        /// </summary>
        private static void ValidateGuid(Guid id, string field)
        {
            if (id == Guid.Empty)
            {
                throw new ArgumentException("El parámetro " + field + " no se especificó");
            }
        }

        /// <summary>
        /// Rejects only null. An empty list passes, so an empty query set still produces a request.
        /// </summary>
        private static void ValidateList<T>(List<T> list, string field)
        {
            if (list == null)
                throw new ArgumentException("El parámetro " + field + " no se especificó");
        }
        #endregion

        #region Privates methods

        /// <summary>
        /// Produces, for example, ServerURL +
        /// "storageRestServicesV2/addapi/documentos/datas/{guid}?columnas=a,b&amp;queryset=[…]&amp;pag=1&amp;rpp=50&amp;tipodoc=…".
        /// The page and rowsPerPage strings are appended as given, without checks.
        /// </summary>
        private string GetMedatadaDocument(Guid guidDSL, List<string> columnsToRetrieve, List<QuerySet> querySets, string page, string rowsPerPage, ADDocumentType docType, string token)
        {
            var endPoint = "";
            if (string.IsNullOrEmpty(token))
                endPoint = documentsDataEndpoint;
            else
                endPoint = documentsDataEndpoint2;
            try
            {
                ValidateGuid(guidDSL, "Id compañia");
                // Must run before GetQuerySetSerialized, which iterates querySets and would fail
                // on null.
                ValidateList(columnsToRetrieve, "Columnas a consultar");
                ValidateList(querySets, "Criterios de busqueda");

                var sb = new StringBuilder();

                sb.Append(ServerURL);
                sb.Append(endPoint);
                sb.Append(guidDSL.ToString());
                sb.Append(columnParam);
                // Column names are joined with "," by GetFormatedString. The query set JSON is not
                // escaped on this path.
                sb.Append(StringUtilities.GetFormatedString(columnsToRetrieve, ","));
                sb.Append(GetQuerySetSerialized(querySets));
                sb.Append(pageParam);
                sb.Append(page);
                sb.Append(rowsPerPageParam);
                sb.Append(rowsPerPage);
                sb.Append(docTypeParam);
                // The type segment is whatever docType.ToString() returns.
                sb.Append(docType.ToString());

                var url = sb.ToString();
                var response = RestClient.GetAsync(url, token);

                return response.Result;

            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Identical URL to the async builder except that the query set JSON is URL-escaped.
        /// </summary>
        private string GetMedatadaDocumentSync(Guid guidDSL, List<string> columnsToRetrieve, List<QuerySet> querySets, string page, string rowsPerPage, ADDocumentType docType, string token)
        {
            var endPoint = "";
            if (string.IsNullOrEmpty(token))
                endPoint = documentsDataEndpoint;
            else
                endPoint = documentsDataEndpoint2;
            try
            {
                ValidateGuid(guidDSL, "Id compañia");
                ValidateList(columnsToRetrieve, "Columnas a consultar");
                ValidateList(querySets, "Criterios de busqueda");

                var sb = new StringBuilder();

                sb.Append(ServerURL);
                sb.Append(endPoint);
                sb.Append(guidDSL.ToString());
                sb.Append(columnParam);
                sb.Append(StringUtilities.GetFormatedString(columnsToRetrieve, ","));
                sb.Append(GetQuerySetSerialized(querySets, true));
                sb.Append(pageParam);
                sb.Append(page);
                sb.Append(rowsPerPageParam);
                sb.Append(rowsPerPage);
                sb.Append(docTypeParam);
                sb.Append(docType.ToString());

                var url = sb.ToString();
                // Calls the blocking Get, passing the token only when it is non-empty.
                var response = string.IsNullOrEmpty(token) ? RestClient.Get(url) : RestClient.Get(url, token);

                return response;

            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }


        /// <summary>
        /// Returns "&amp;queryset=" followed by a JSON array of the query sets, with null
        /// properties omitted. An empty list gives "&amp;queryset=[]".
        /// </summary>
        private string GetQuerySetSerialized(List<QuerySet> querySets, bool ActiveEscapeData = false)
        {
            StringBuilder QrySerialized = new StringBuilder();
            var ltoSerialized = new List<object>();
            QrySerialized.Append(querySetParam);
            foreach (var query in querySets)
            {
                // Only QueryBasicSet and QueryMultipleSet items are serialized. Other QuerySet
                // kinds are dropped from the array.
                if (query is QueryBasicSet)
                {
                    ltoSerialized.Add((QueryBasicSet)query);
                }
                if (query is QueryMultipleSet)
                {
                    ltoSerialized.Add((QueryMultipleSet)query);
                }
            }
            // When escaping is on, characters such as quotes, brackets and spaces are
            // percent-encoded. For example, "[" becomes "%5B".
            if (ActiveEscapeData)
                QrySerialized.Append(Uri.EscapeDataString(JsonConvert.SerializeObject(ltoSerialized, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore })));
            else
                QrySerialized.Append(JsonConvert.SerializeObject(ltoSerialized, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
            return QrySerialized.ToString();
        }



        #endregion


    }
}
