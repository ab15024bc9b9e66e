/*
 * Turns RestSharp's callback-style ExecuteAsync into an awaitable Task: the callback completes a
 * TaskCompletionSource, and the awaited response is cast to RestResponse.
 */
using RestSharp;
using System.Threading.Tasks;

namespace XMLOnline.SATWS.CfdiDownload.Utilities
{
    public static class RestClientExtensions
    {
        public static async Task<RestResponse> ExecuteAsync(this RestClient client, RestRequest request)
        {
            var taskCompletion = new TaskCompletionSource<IRestResponse>();
            client.ExecuteAsync(request, r => taskCompletion.SetResult(r));

            return (RestResponse)await taskCompletion.Task;
        }
    }
}
