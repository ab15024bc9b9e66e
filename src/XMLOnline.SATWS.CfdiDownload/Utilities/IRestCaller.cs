/*
 * Runs a RestSharp request built from a RestConfiguration and returns its response asynchronously.
 */
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;
namespace XMLOnline.SATWS.CfdiDownload.Utilities
{
    public interface IRestCaller {
        Task<IRestResponse> ExecuteAsync(RestConfiguration config);
    }
}
