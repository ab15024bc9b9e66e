// Stand-in for the key gateway's client (ContpaqiNode.CryptoGateway): fetches the gateway's public key from the stand-in server.
using System.Threading.Tasks;
using ContpaqiNode.CfdiDownload.Client;
using ContpaqiNode.CryptoGateway.Schema;

namespace ContpaqiNode.CryptoGateway.Client
{
    public class SecretsManagementClient
    {
        private readonly string _url;

        public SecretsManagementClient(string url) { _url = url; }

        public Task<KeyResponse> GetMasterKeyAsync(MasterKeyType type)
        {
            return Rest.SendAsync<KeyResponse>(_url, "api/MasterKey/" + type, null, null);
        }
    }
}

namespace ContpaqiNode.CryptoGateway.Schema
{
    public enum MasterKeyType { RSA_2048 }

    public class KeyResponse
    {
        /// <summary>Base64 of the public key as DER SubjectPublicKeyInfo.</summary>
        public string Base64Key { get; set; }
        public System.DateTime? ExpirationDate { get; set; }
    }
}
