/*
 * Describes one request for RestCaller: the Endpoint plus ApiRoute, the HTTP method, optional
 * Headers, and a Body sent as JSON or XML according to BodyType.
 */
using RestSharp;
using System.Collections.Generic;

namespace XMLOnline.SATWS.CfdiDownload.Utilities
{
    public class RestConfiguration
    {
        public string Endpoint { get; set; }
        public string ApiRoute { get; set; }
        public string HeaderType { get; set; }
        public string HeaderValue { get; set; }
        public object Body { get; set; }
        public RestBodyType BodyType { get; set; }
        public Method Method { get; set; }
        public Dictionary<string, string> Headers { get; set; }

        public enum RestBodyType
        {
            JSON,
            XML
        }
    }
}
