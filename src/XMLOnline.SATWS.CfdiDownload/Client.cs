/*
 * Wraps a service client chosen by ClientType. The constructor gets the implementation from the
 * factory and passes it the connection settings, and each public call then forwards to that
 * client. Every forwarded call converts failures: a WebException becomes a new Exception whose
 * message comes from ExceptionManager's status mapping. Any other exception becomes one whose
 * message comes from the generic mapping, with the call's input serialized to JSON as extra log
 * information.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities;
using XMLOnline.SATWS.CfdiDownload.Models;
using XMLOnline.SATWS.CfdiDownload.Utilities;
using RestSharp.Extensions;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace XMLOnline.SATWS.CfdiDownload
{
    public class CfdiDownloadParameter
    {
        /// <summary>
        /// Sets the seven plain string settings to empty so they start non-null; UserCredentials
        /// and the four Url properties after UrlCriptoGateway stay null unless assigned.
        /// </summary>
        public CfdiDownloadParameter()
        {
            Url = String.Empty;
            Token = String.Empty;
            PathCert = String.Empty;
            PathKey = String.Empty;
            Password = String.Empty;
            Rfc = String.Empty;
            UrlCriptoGateway = String.Empty;
        }
        public string Url { get; set; }
        public string Token { get; set; }
        public string PathCert { get; set; }
        public string PathKey { get; set; }
        public string Password { get; set; }
        public string Rfc { get; set; }        
        public string UrlCriptoGateway { get; set; }
        public UserCredentials UserCredentials { get; set; }
        public string UrlAuthentication { get; set; }
        public string UrlCompanies { get; set; }
        public string UrlUsers { get; set; }
        public string UrlCfdiControl { get; set; }
    }

    public class UserCredentials
    {
        public string IdentityId { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }

    /// <summary>
    /// One download request: date range, document kind, status and complement filters, and an RFC
    /// filter. When a call taking it fails, it is serialized to JSON for the log.
    /// </summary>
    public class CfdiRequestConfig
    {
        public DateTimeOffset StartDate { get; set; }
        public DateTimeOffset EndDate { get; set; }
        public int TypeRequest { get; set; }
        public DocumentTypeEnum DocumentType { get; set; }
        public string RFCFilter { get; set; }
        public DocumentStatusEnum DocumentStatus { get; set; }
        public ComplementTypeEnum ComplementType { get; set; }
    }

    public class Client
    {
        private IServiceClient _client;

        /// <summary>
        /// InitConfiguration runs here, so the client is configured before any public method can
        /// reach it. A failure in the factory or in InitConfiguration is not converted by
        /// ExceptionManager.
        /// </summary>
        public Client(CfdiDownloadParameter cfdiparameter, ClientType type)
        {
            _client = Clients.FactoryClient.GetClient(type);
            _client.InitConfiguration(cfdiparameter);
        }

        public Guid SendRequest(CfdiRequestConfig cfdiRequest)
        {
            try
            {
                // WebException is caught before Exception, so network failures are mapped by
                // status without logging, while other failures are logged with the request as
                // JSON.
                return _client.SendRequest(cfdiRequest);
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(cfdiRequest)));
            }
        }

        public List<GetStatusResultDto> GetStatusOfCollection(List<Guid> ids)
        {
            try
            {
                return _client.GetStatusOfCollection(ids);
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(ids)));
            }
        }

        /// <summary>
        /// Wraps the id in a one-element list so it shares the batch call and its error handling.
        /// </summary>
        public List<GetStatusResultDto> GetStatus(Guid IdRequest)
        {
            List<Guid> list = new List<Guid>();
            list.Add(IdRequest);

            return GetStatusOfCollection(list);
        }

        public List<string> GetInfoRequest(Guid IdRequest)
        {
            // The lambda ignores its argument and uses the captured id; IdRequest is passed only
            // so it is serialized into the log on failure.
            return Execute(x => _client.GetInfoRequest(IdRequest), IdRequest);
        }

        /// <summary>
        /// Uses the RFC, token, key files and password passed here rather than those given at
        /// construction; on failure only IdRequest is logged.
        /// </summary>
        public List<String> GetConcurrentInfoRequest(Guid IdRequest, string Rfc, string Token, string PathCer, string PathKey, string Pass)
        {
            try
            {
                return _client.GetConcurrentInfoRequest(IdRequest, Rfc, Token, PathCer, PathKey, Pass);
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(IdRequest)));
            }
        }

        public CountResponse Count(CfdiRequestConfig cfdiRequest)
        {
            return Execute(x => _client.Count(x), cfdiRequest);
        }

        public void Login()
        {
            // The Action overload logs with empty extra information because there is no input to
            // record.
            Execute(() => _client.Login());
        }

        public void Logout()
        {
            Execute(() => _client.Logout());
        }

        public List<GetStatusResultDto> SendRequestAllInOne(CfdiRequestConfig cfdiRequest)
        {
            return Execute(x => _client.SendRequestAllInOne(cfdiRequest), cfdiRequest);
        }
        /// <summary>
        /// Runs action on par1 with the same conversion as the public methods; par1 also serves as
        /// the JSON logged on failure.
        /// </summary>
        private U Execute<T, U>(Func<T, U> action, T par1)
        {
            try
            {
                return action(par1);
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex, JsonConvert.SerializeObject(par1)));
            }
        }

        private void Execute(Action action)
        {
            try
            {
                action();
            }
            catch (System.Net.WebException ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex));
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionManager.ManageException(ex, ""));
            }
        }
    }
}
