using System.Net.Http;
using System.Threading.Tasks;

namespace MiraRio.Core
{
    /// <summary>
    /// GET requests to the document storage server. The answer is the body text ("" when there is
    /// none); an HTTP error comes back as the text "HTTP Error &lt;code&gt; &lt;reason&gt;", which
    /// ADDClientFacade reads to fall back from the V2 to the V1 endpoints. A token goes in the
    /// Authorization header as "Bearer &lt;token&gt;".
    /// </summary>
    public static class RestClient
    {
        private static readonly HttpClient client = new HttpClient();

        public static async Task<string> GetAsync(string url, string token = null)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                if (!string.IsNullOrEmpty(token))
                    request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                using (var response = await client.SendAsync(request).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        return "HTTP Error " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    return response.Content == null ? string.Empty : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
        }

        public static string Get(string url, string token = null)
        {
            return GetAsync(url, token).GetAwaiter().GetResult();
        }
    }
}
