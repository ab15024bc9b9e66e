/*
 * Implements IServiceClient against the massive CFDI download service, after InitConfiguration has
 * built the download clients and the crypto gateway client from one parameter object. SendRequest,
 * GetInfoRequest and GetConcurrentInfoRequest each first build an encrypted credential bundle in
 * prepareCertificate. That method encrypts the certificate, private key and password with a fresh
 * session key, then wraps the session key with an RSA public key that getKey caches in a local
 * file. Every async client call is blocked on with .Result. Failures are rethrown as a plain
 * Exception carrying the message that ExceptionManager builds. The status lookup goes through the
 * second client with no credential bundle. Login, Logout, Count and SendRequestAllInOne throw
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using ContpaqiNode.CfdiDownload.Client;
using Newtonsoft.Json;
using System.Linq;
using ContpaqiNode.CryptoGateway.Client;
using ContpaqiNode.CryptoGateway.Schema;
using System.Security.Cryptography;
using System.IO;
using ContpaqiNode.CryptoService.Common;
using System.Text;
using XMLOnline.SATWS.CfdiDownload.Models;
using XMLOnline.SATWS.CfdiDownload.Utilities;
using XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities;

namespace XMLOnline.SATWS.CfdiDownload.Clients {
    public class ServiciosSatClient : IServiceClient {
        private MassiveDownloadClient _massiveDownloadClient;
        private IISVDownloadClient _downloadClient;
        private CfdiDownloadParameter _cfdiParameterDownloadClient;
        private SecretsManagementClient _secretManageClient;
        private string _token;

        /// <summary>
        /// Must run before any other member, since every other method dereferences the fields set
        /// here. Both download clients get the same Url and Token, while the crypto gateway client
        /// gets its own URL.
        /// </summary>
        public void InitConfiguration(CfdiDownloadParameter configuration) {
            this._token = configuration.Token;
            this._cfdiParameterDownloadClient = configuration;
            this._massiveDownloadClient = new MassiveDownloadClient(_cfdiParameterDownloadClient.Url, _cfdiParameterDownloadClient.Token);
            _secretManageClient = new SecretsManagementClient(_cfdiParameterDownloadClient.UrlCriptoGateway);
            _downloadClient = new ISVDownloadClient(_cfdiParameterDownloadClient.Url, _cfdiParameterDownloadClient.Token);
        }

        public bool IsTypeOf(ClientType type)
        {
            // Matches only ClientType.SERVICIOS_SAT.
            return type.Equals(ClientType.SERVICIOS_SAT);
        }

        public Guid SendRequest(CfdiRequestConfig cfdiRequest) {
            try {
                ContpaqiNode.CfdiDownload.Client.Schema.DecryptCertificateRequest decryptCertificateRequest = prepareCertificate();
                // Builds the request from the caller's dates. The service RFC comes from
                // configuration, not from the request. The request type is a numeric cast, so it
                // relies on both enums sharing values.
                ContpaqiNode.CfdiDownload.Client.Schema.DownloadRequest downloadRequest = new ContpaqiNode.CfdiDownload.Client.Schema.DownloadRequest() {
                    StartDate = cfdiRequest.StartDate,
                    EndDate = cfdiRequest.EndDate.AddHours(23).AddMinutes(59).AddSeconds(59),
                    InstanceID = null,
                    RFC = _cfdiParameterDownloadClient.Rfc,
                    Type = (ContpaqiNode.CfdiDownload.Client.Schema.RequestTypeEnum)cfdiRequest.TypeRequest
                };
                // Blocking on .Result turns a faulted task into an AggregateException, which the
                // general catch below handles with the request serialized into the message.
                return this._massiveDownloadClient.RequestDownloadAsync(decryptCertificateRequest, downloadRequest).Result;
            }
            catch (System.Net.WebException we) {
                throw new Exception(ExceptionManager.ManageException(we));
            }
            catch (Exception ex) {
                // Only ExceptionManager's message text is carried on, together with the request as
                // JSON; the caught exception is not attached as an inner exception.
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(cfdiRequest)));
            }
        }

        /// <summary>
        /// Returns every CFDI URL followed by every metadata URL in one list. If either list from
        /// the service is null, AddRange throws and the general catch reports it.
        /// </summary>
        public List<string> GetInfoRequest(Guid IdRequest) {
            try {
                List<string> CFDIsURLs = new List<string>();
                var decryptCertificateRequest = prepareCertificate();
                ContpaqiNode.CfdiDownload.Client.Schema.GetAllResult result = this._massiveDownloadClient.GetAllAsync(decryptCertificateRequest, IdRequest).Result;
                CFDIsURLs.AddRange(result.CfdiURLs);
                CFDIsURLs.AddRange(result.MetadataURLs);
                return CFDIsURLs;
            }
            catch(System.Net.WebException we) {
                throw new Exception(ExceptionManager.ManageException(we));
            }
            catch (Exception ex) {
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(IdRequest)));
            }
        }

        /// <summary>
        /// Same flow as GetInfoRequest, but the credential bundle is built from the arguments
        /// instead of the stored configuration. PathCer and PathKey are decoded as Base64 text, not
        /// read as file paths.
        /// </summary>
        public List<string> GetConcurrentInfoRequest(Guid IdRequest,string Rfc, string Token, string PathCer, string PathKey, string Pass)
        {
            try {
                List<string> CFDIsURLs = new List<string>();
                var decryptCertificateRequest = prepareCertificate(PathCer,PathKey,Pass);
                ContpaqiNode.CfdiDownload.Client.Schema.GetAllResult result = this._massiveDownloadClient.GetAllAsync(decryptCertificateRequest, IdRequest).Result;
                CFDIsURLs.AddRange(result.CfdiURLs);
                CFDIsURLs.AddRange(result.MetadataURLs);
                return CFDIsURLs;
            }
            catch(System.Net.WebException we) {
                throw new Exception(ExceptionManager.ManageException(we));
            }
            catch (Exception ex) {
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(IdRequest)));
            }
        }

        /// <summary>
        /// Queries status through the second client and sends no certificate bundle. A null or
        /// empty reply gives an empty list, never null. Each result maps one-to-one to a DTO, for
        /// example two ids returned become two DTOs in the same order.
        /// </summary>
        public List<GetStatusResultDto> GetStatusOfCollection(List<Guid> ids) {
            try {
                List<ContpaqiNode.CfdiDownload.Client.Schema.GetStatusResult> getStatusResults = this._downloadClient.GetStatusAsync(ids).Result;

                List<GetStatusResultDto> resultDto = new List<GetStatusResultDto>();
                if (getStatusResults != null && getStatusResults.Any()) {
                    resultDto = getStatusResults.Select(x => new GetStatusResultDto {
                        Errormessage = x.Errormessage,
                        RequestID = x.RequestID,
                        Status = x.Status,
                        StatusID = x.StatusID,
                        NumberDocuments = x.NumberDocuments
                    }).ToList();
                }
                return resultDto;
            }
            catch (System.Net.WebException we) {
                throw new Exception(ExceptionManager.ManageException(we));
            }
            catch (Exception ex) {
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(ids)));
            }
        }

        /// <summary>
        /// Hybrid encryption of the stored credentials. The certificate and key settings hold
        /// Base64 content, so a bad value throws FormatException, and a null Password makes
        /// GetBytes throw. These errors surface through the calling method's general catch.
        /// </summary>
        private ContpaqiNode.CfdiDownload.Client.Schema.DecryptCertificateRequest prepareCertificate() {
            ContpaqiNode.CryptoGateway.Schema.KeyResponse keyResponse = getKey();
            var publicKey = KeyConversionMethods.PublicKeyFromBase64(keyResponse.Base64Key);

            var rawCertificate = Convert.FromBase64String(_cfdiParameterDownloadClient.PathCert);
            var rawPrivateKey = Convert.FromBase64String(_cfdiParameterDownloadClient.PathKey);
            var passwordBytes = Encoding.UTF8.GetBytes(_cfdiParameterDownloadClient.Password);

            var cryptoUtils = new CryptoUtils();

            // A new session key on every call, so no two requests share symmetric key material.
            var sessionKey = cryptoUtils.GenerateSessionKey();
            var encryptedCertificate = cryptoUtils.Encrypt(rawCertificate, sessionKey);
            var encryptedPrivateKeyBytes = cryptoUtils.Encrypt(rawPrivateKey, sessionKey);
            var encryptedPassword = cryptoUtils.Encrypt(passwordBytes, sessionKey);

            // The wrap algorithm must match the one named in the request below; the two enums come
            // from different namespaces and are kept in step by hand.
            var encryptedSessionKey = cryptoUtils.WrapKey(sessionKey, publicKey, AsymmetricEncryptionAlgorithm.RSA_OAEP_SHA_256);

            return new ContpaqiNode.CfdiDownload.Client.Schema.DecryptCertificateRequest(encryptedCertificate, encryptedPrivateKeyBytes, encryptedPassword, encryptedSessionKey, ContpaqiNode.CfdiDownload.Client.Schema.AsymmetricEncryptionAlgorithm.RSA_OAEP_SHA_256);
        }

        /// <summary>
        /// Same steps as the parameterless overload, but the Base64 certificate, key and password
        /// come from the arguments.
        /// </summary>
        private ContpaqiNode.CfdiDownload.Client.Schema.DecryptCertificateRequest prepareCertificate(string PathCer, string PathKey, string Pass)
        {
            ContpaqiNode.CryptoGateway.Schema.KeyResponse keyResponse = getKey();
            var publicKey = KeyConversionMethods.PublicKeyFromBase64(keyResponse.Base64Key);
            var rawCertificate = Convert.FromBase64String(PathCer);
            var rawPrivateKey = Convert.FromBase64String(PathKey);
            var passwordBytes = Encoding.UTF8.GetBytes(Pass);
            var cryptoUtils = new CryptoUtils();

            var sessionKey = cryptoUtils.GenerateSessionKey();
            var encryptedCertificate = cryptoUtils.Encrypt(rawCertificate, sessionKey);
            var encryptedPrivateKeyBytes = cryptoUtils.Encrypt(rawPrivateKey, sessionKey);
            var encryptedPassword = cryptoUtils.Encrypt(passwordBytes, sessionKey);
            var encryptedSessionKey = cryptoUtils.WrapKey(sessionKey, publicKey, AsymmetricEncryptionAlgorithm.RSA_OAEP_SHA_256);
            return new ContpaqiNode.CfdiDownload.Client.Schema.DecryptCertificateRequest(encryptedCertificate, encryptedPrivateKeyBytes, encryptedPassword, encryptedSessionKey, ContpaqiNode.CfdiDownload.Client.Schema.AsymmetricEncryptionAlgorithm.RSA_OAEP_SHA_256);
        }

        /// <summary>
        /// Caches the gateway's RSA public key as JSON in key.pem, relative to the current working
        /// directory. A cached key is reused while its expiration is in the future; otherwise a new
        /// RSA 2048 master key is fetched and the file is overwritten.
        /// </summary>
        private KeyResponse getKey() {
            KeyResponse keyResponse;
            if (File.Exists("key.pem")) {
                keyResponse = JsonConvert.DeserializeObject<KeyResponse>(File.ReadAllText("key.pem"));
                // ExpirationDate is nullable; a null value makes this comparison false, which
                // forces a refetch.
                if (keyResponse.ExpirationDate > DateTime.Now) {
                    return keyResponse;
                }
            }
            keyResponse = this._secretManageClient.GetMasterKeyAsync(MasterKeyType.RSA_2048).Result;
            // When the gateway gives no expiry, the key is cached for 30 days from now; for
            // example, a key fetched now is reused until 30 days later and then fetched again.
            if (!keyResponse.ExpirationDate.HasValue)
                keyResponse.ExpirationDate = DateTime.Now.AddDays(30);
            File.WriteAllText("key.pem", JsonConvert.SerializeObject(keyResponse));
            return keyResponse;
        }

        /// <summary>
        /// Not supported by this client; calling any of these four members throws
        /// NotSupportedException.
        /// </summary>
        public List<GetStatusResultDto> SendRequestAllInOne(CfdiRequestConfig cfdiRequest)
        {
            throw new NotSupportedException();
        }

        public void Login()
        {
            throw new NotSupportedException();
        }

        public void Logout()
        {
            throw new NotSupportedException();
        }

        public CountResponse Count(CfdiRequestConfig cfdiRequest)
        {
            throw new NotSupportedException();
        }
    }
}
