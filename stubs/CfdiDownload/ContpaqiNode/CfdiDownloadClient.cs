// Stand-in for the download SDK's clients (ContpaqiNode.CfdiDownload.Client): they talk to the stand-in server of stubs/CfdiDownload/Server.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using ContpaqiNode.CfdiDownload.Client.Schema;
using Newtonsoft.Json;

namespace ContpaqiNode.CfdiDownload.Client
{
    /// <summary>Asks for a bulk download and collects the URLs of its files; every call carries the encrypted e.firma.</summary>
    public class MassiveDownloadClient
    {
        private readonly string _url, _token;

        public MassiveDownloadClient(string url, string token) { _url = url; _token = token; }

        public Task<Guid> RequestDownloadAsync(DecryptCertificateRequest certificate, DownloadRequest request)
        {
            return Rest.SendAsync<Guid>(_url, "api/MassiveDownload/Request", _token, new { Certificate = certificate, Request = request });
        }

        public Task<GetAllResult> GetAllAsync(DecryptCertificateRequest certificate, Guid requestId)
        {
            return Rest.SendAsync<GetAllResult>(_url, "api/MassiveDownload/GetAll/" + requestId, _token, certificate);
        }
    }

    public interface IISVDownloadClient
    {
        Task<List<GetStatusResult>> GetStatusAsync(List<Guid> ids);
    }

    /// <summary>Follows the status of requests for the software vendor's token.</summary>
    public class ISVDownloadClient : IISVDownloadClient
    {
        private readonly string _url, _token;

        public ISVDownloadClient(string url, string token) { _url = url; _token = token; }

        public Task<List<GetStatusResult>> GetStatusAsync(List<Guid> ids)
        {
            return Rest.SendAsync<List<GetStatusResult>>(_url, "api/ISVDownload/Status", _token, ids);
        }
    }

    /// <summary>JSON over HTTP; a body makes a POST. A failure throws with the status code and the response body in its message.</summary>
    internal static class Rest
    {
        private static readonly HttpClient Http = new HttpClient();

        public static async Task<T> SendAsync<T>(string baseUrl, string route, string token, object body)
        {
            var message = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, baseUrl.TrimEnd('/') + "/" + route);
            if (!string.IsNullOrEmpty(token))
                message.Headers.TryAddWithoutValidation("Authorization", token);
            if (body != null)
                message.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            using (var response = await Http.SendAsync(message).ConfigureAwait(false))
            {
                var text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException(string.Format("{0} ({1}): {2}", (int)response.StatusCode, response.ReasonPhrase, text));
                return JsonConvert.DeserializeObject<T>(text);
            }
        }
    }
}

namespace ContpaqiNode.CfdiDownload.Client.Schema
{
    public enum RequestTypeEnum { Todos = 0, Emitidos = 1, Recibidos = 2 }

    public enum AsymmetricEncryptionAlgorithm { RSA_OAEP_SHA_256 }

    public class DownloadRequest
    {
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public Guid? InstanceID { get; set; }
        public string RFC { get; set; }
        public RequestTypeEnum Type { get; set; }
    }

    /// <summary>The e.firma encrypted with a session key, and that key wrapped with the gateway's public key.</summary>
    public class DecryptCertificateRequest
    {
        public DecryptCertificateRequest(byte[] certificate, byte[] privateKey, byte[] password, byte[] sessionKey, AsymmetricEncryptionAlgorithm algorithm)
        {
            Certificate = certificate;
            PrivateKey = privateKey;
            Password = password;
            SessionKey = sessionKey;
            Algorithm = algorithm;
        }

        public byte[] Certificate { get; }
        public byte[] PrivateKey { get; }
        public byte[] Password { get; }
        public byte[] SessionKey { get; }
        public AsymmetricEncryptionAlgorithm Algorithm { get; }
    }

    public class GetAllResult
    {
        public IEnumerable<string> CfdiURLs { get; set; }
        public IEnumerable<string> MetadataURLs { get; set; }
    }

    public class GetStatusResult
    {
        public Guid RequestID { get; set; }
        public int StatusID { get; set; }
        public string Status { get; set; }
        public int NumberDocuments { get; set; }
        public string Errormessage { get; set; }
    }
}
