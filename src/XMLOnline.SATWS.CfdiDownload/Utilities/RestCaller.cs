/*
 * Sends one HTTP request described by a RestConfiguration through RestSharp and returns the raw
 * response. For a 500 response it tries to read a JSON error body and uses its Message as the
 * status description. CustomInternalServerError is the shape of that body.
 */
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Threading.Tasks;

namespace XMLOnline.SATWS.CfdiDownload.Utilities
{
    public class RestCaller : IRestCaller
    {
        public RestCaller()
        {

        }

        public async Task<IRestResponse> ExecuteAsync(RestConfiguration config)
        {
            // Sets the process-wide protocol list on every call, so it also applies to any other
            // connection that ServicePointManager governs in the process.
            System.Net.ServicePointManager.SecurityProtocol =
                    System.Net.SecurityProtocolType.Tls |
                    System.Net.SecurityProtocolType.Tls11 |
                    System.Net.SecurityProtocolType.Tls12;

            var client = new RestClient(config.Endpoint);
            var request = new RestRequest(config.ApiRoute, config.Method);

            // Headers may be null or empty; each entry is added unchanged.
            if (config.Headers != null && config.Headers.Count > 0)
            {
                foreach (var item in config.Headers)
                {
                    request.AddHeader(item.Key, item.Value);
                }
            }

            request.RequestFormat = DataFormat.Json;

            AddBody(request, config.BodyType, config.Body);

            var result = await client.ExecuteAsync(request);

            // If the body is missing, is JSON null or has no Message, then wcf or its Message is
            // null and the ?? keeps the original description.
            if (result.StatusCode == System.Net.HttpStatusCode.InternalServerError)
            {
                CustomInternalServerError wcf = null;
                try
                {
                    wcf = JsonConvert.DeserializeObject<CustomInternalServerError>(result.Content);
                }
                catch (JsonException)
                {
                    // A body that is not JSON keeps the HTTP status description.
                }
                result.StatusDescription = wcf?.Message ?? result.StatusDescription;
            }

            return result;
        }

        private void AddBody(IRestRequest request, RestConfiguration.RestBodyType type, object body)
        {
            if (type == RestConfiguration.RestBodyType.JSON)
            {
                request.AddJsonBody(body);
            }
            else
            {
                request.AddXmlBody(body);
            }
        }
    }
    public class CustomInternalServerError {

        public string Message { get; set; }
        public string ServiceException { get; set; }

    }
}
