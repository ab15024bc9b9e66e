/*
 * Talks to a set of REST services to sign a user in, find the license and instance that cover the
 * configured RFC, and then count, create and poll CFDI download requests. The shared `_data`
 * object carries the session token, the license and instance identifiers, and the status of the
 * most recent HTTP call between methods. The token is also saved through `TempFileManager` under a
 * fixed name, so later calls can reuse it. `InitConfiguration` has to run first. After that, each
 * public operation calls `RefreshToken` before anything else, and `Count` and `SendRequest` also
 * call `GetLicense` so that `InstanceID` is filled before it goes into a request body.
 * `SendRequestAllInOne` chains a send, a polling loop and a logout.
 */
using Newtonsoft.Json;

using RestSharp;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;

using XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities;
using XMLOnline.SATWS.CfdiDownload.Models;
using XMLOnline.SATWS.CfdiDownload.Utilities;

namespace XMLOnline.SATWS.CfdiDownload.Clients
{
    public class DataLakeClient : IServiceClient
    {
        /// <summary>
        /// Shared by most calls. `Logout`, `RefreshToken` and `LogoutByIdentityId` declare their
        /// own local `RestCaller`, which hides this field inside those methods.
        /// </summary>
        RestCaller caller = new RestCaller();
        /// <summary>
        /// Set only by `InitConfiguration`. Until then, every method that reads the URLs or
        /// credentials would throw `NullReferenceException`.
        /// </summary>
        CfdiDownloadParameter _config = null;

        /// <summary>
        /// Besides the session and license values, this holds the status code and message of the
        /// latest HTTP call, and each call overwrites them.
        /// </summary>
        LoginData _data = null;
        /// <summary>
        /// `Login` writes the serialized token to this temp file name, `RefreshToken` reads it and
        /// `Logout` deletes it.
        /// </summary>
        const string _tokenFileName = "tokDL";

        #region Implementation of SATWSClient

        /// <summary>
        /// Replacing `_data` clears any cached `InstanceID`, so the next `Count` or `SendRequest`
        /// repeats the full license lookup in `GetLicense`.
        /// </summary>
        public void InitConfiguration(CfdiDownloadParameter configuration)
        {
            _config = configuration;

            _data = new LoginData();
        }

        /// <summary>
        /// The token must be refreshed before `GetLicense`, because every license request sends
        /// `_data.userToken`. A non-success HTTP reply throws `Exception`, while a success reply
        /// that carries a `CodeError` throws `CustomException`.
        /// </summary>
        public CountResponse Count(CfdiRequestConfig cfdiRequest)
        {
            RefreshToken();

            GetLicense();

            // The anonymous type serializes with its member names, giving `InstanceID` plus a
            // nested `CfdiRequest` object. `SendRequest` sends the same shape.
            var body = new
            {
                _data.InstanceID,
                CfdiRequest = new
                {
                    cfdiRequest.StartDate,
                    cfdiRequest.EndDate,
                    cfdiRequest.DocumentType,
                    cfdiRequest.RFCFilter,
                    cfdiRequest.DocumentStatus,
                    cfdiRequest.ComplementType
                }
            };

            // `.Result` blocks the calling thread until the asynchronous request completes.
            var countApiResponse = caller.ExecuteAsync(new RestConfiguration
            {
                ApiRoute = "api/cfdiCount",
                Endpoint = _config.UrlCfdiControl,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.POST,
                Headers =
                    new Dictionary<string, string> { {"Authorization", _data.userToken}},
                Body = body
            }).Result;

            // The status is stored before the success check so that the exception below can report
            // it.
            _data.StatusCode = countApiResponse.StatusCode;
            _data.StatusMsg = countApiResponse.StatusDescription;

            if (countApiResponse.IsSuccessful)
            {
                var result = JsonConvert.DeserializeObject<CountResponse>(countApiResponse.Content);

                // An HTTP success is not enough, because the service can also report a failure in
                // the `CodeError` field of the body.
                if (!string.IsNullOrWhiteSpace(result.CodeError))
                {
                    throw new CustomException(result.CodeError);
                }
                return result;
            }

            // `StatusCode` is an `HttpStatusCode`, so a 404 reply produces the text "Status:
            // NotFound" followed by the server's description.
            throw new Exception($"Status: {_data.StatusCode}\r\nMessage: {_data.StatusMsg}");
        }

        /// <summary>
        /// Returns the `RequestId` from the service; `GetStatusOfCollection` later polls with that
        /// id.
        /// </summary>
        public Guid SendRequest(CfdiRequestConfig cfdiRequest)
        {
            RefreshToken();

            GetLicense();

            var body = new
            {
                _data.InstanceID,
                CfdiRequest = new
                {
                    cfdiRequest.StartDate,
                    cfdiRequest.EndDate,
                    cfdiRequest.DocumentType,
                    cfdiRequest.RFCFilter,
                    cfdiRequest.DocumentStatus,
                    cfdiRequest.ComplementType
                }
            };

            var createResponse = caller.ExecuteAsync(new RestConfiguration
            {
                ApiRoute = "api/cfdirequest",
                Endpoint = _config.UrlCfdiControl,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.POST,
                Headers =
                        new Dictionary<string, string> { { "Authorization", _data.userToken } },
                Body = body
            }).Result;

            _data.StatusCode = createResponse.StatusCode;
            _data.StatusMsg = createResponse.StatusDescription;

            if (createResponse.IsSuccessful)
            {
                var result = JsonConvert.DeserializeObject<RequestResult>(createResponse.Content);
                if (!string.IsNullOrWhiteSpace(result.CodeError))
                {
                    throw new CustomException(result.CodeError);
                }
                return result.RequestId;
            }

            throw new Exception($"Status: {_data.StatusCode}\r\nMessage: {_data.StatusMsg}");
        }

        /// <summary>
        /// Sends one GET per id, with `_data.InstanceID` in the route. This method does not call
        /// `GetLicense`, so it relies on an earlier `Count` or `SendRequest` on the same instance
        /// to have set `InstanceID`. The first failing id throws out of the loop, and statuses
        /// already gathered are not returned.
        /// </summary>
        public List<GetStatusResultDto> GetStatusOfCollection(List<Guid> ids)
        {
            RefreshToken();

            var result = new List<GetStatusResultDto>();

            // The `return` inside this lambda ends only the current id and moves on to the next
            // one.
            ids.ForEach(id => {
                var statusResponse = caller.ExecuteAsync(new RestConfiguration
                {
                    ApiRoute = string.Format("api/cfdiDownload/{0}/{1}", _data.InstanceID, id),
                    Endpoint = _config.UrlCfdiControl,
                    BodyType = RestConfiguration.RestBodyType.JSON,
                    Method = RestSharp.Method.GET,
                    Headers =
                        new Dictionary<string, string> { { "Authorization", _data.userToken } }
                }).Result;

                _data.StatusCode = statusResponse.StatusCode;
                _data.StatusMsg = statusResponse.StatusDescription;

                if (statusResponse.IsSuccessful)
                {
                    var downloadInfo = JsonConvert.DeserializeObject<DownloadResult>(statusResponse.Content);

                    if (!string.IsNullOrWhiteSpace(downloadInfo.CodeError))
                    {
                        throw new CustomException(downloadInfo.CodeError);
                    }
                    // By this point `CodeError` is null or whitespace, because a non-blank value
                    // threw above.
                    result.Add(new GetStatusResultDto
                    {
                        Count = downloadInfo.Count,
                        RequestID = id,
                        StatusId = downloadInfo.StatusId,
                        CfdisURLs = downloadInfo.CfdisURLs,
                        CodeError = downloadInfo.CodeError
                    });

                    return;
                }

                throw new Exception($"Status: {_data.StatusCode}\r\nMessage: {_data.StatusMsg}");
            });

            return result;
        }

        public List<string> GetInfoRequest(Guid IdRequest)
        {
            throw new NotImplementedException();
        }

        public List<string> GetConcurrentInfoRequest(Guid IdRequest, string Rfc, string Token, string PathCer, string PathKey, string Pass)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sends the request and then polls its status once a second while any entry is
        /// `Pendiente`, for at most 1000 further polls. After that the last list is returned even
        /// if it is still `Pendiente`. The `finally` block logs out on both success and failure,
        /// which also deletes the token file.
        /// </summary>
        public List<GetStatusResultDto> SendRequestAllInOne(CfdiRequestConfig cfdiRequest)
        {
            List<GetStatusResultDto> statusList;

            Guid requestId;

            try
            {
                requestId = SendRequest(cfdiRequest);

                statusList = GetStatusOfCollection(new List<Guid>() { requestId });

                // Bounds the wait to about 1000 seconds of delays plus the time the requests take.
                var iteration = 1000;

                while (statusList.Any(x => x.StatusId == CFDIRequestStatusEnum.Pendiente) && iteration > 0)
                {
                    Task.Delay(1000).Wait();

                    // The poll runs on a thread-pool task and `Wait` blocks until it finishes, so
                    // an exception from `GetStatusOfCollection` surfaces here wrapped in an
                    // `AggregateException`.
                    Task.Run(() => statusList = GetStatusOfCollection(new List<Guid>() { requestId })).Wait();

                    iteration--;
                }

                return statusList;
            }
            finally
            {
                Logout();
            }
        }

        /// <summary>
        /// `FactoryClient.GetClient` uses this test to pick this client for `ClientType.DATA_LAKE`.
        /// </summary>
        public bool IsTypeOf(ClientType type)
        {
            return type == ClientType.DATA_LAKE;
        }
#endregion Implementation of SATWSClient

        #region API
        /// <summary>
        /// Posts the configured user and password. On success it keeps the authorization header and
        /// identity id in `_data` and saves the token to the temp file. On failure it throws
        /// `CustomException` built from the status, description and body.
        /// </summary>
        public void Login()
        {
            var loginModel = new
            {
                Credentials = new
                {
                    _config.UserCredentials.User,
                    _config.UserCredentials.Password
                }
            };
            IRestResponse response = caller.ExecuteAsync(new RestConfiguration()
            {
                ApiRoute = "/api/Auth/LoginUser",
                Endpoint = _config.UrlAuthentication,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.POST,
                Body = loginModel
            }).Result;

            _data.IsSuccessful = response.IsSuccessful;

            if (response.IsSuccessful)
            {
                var accessToken = JsonConvert.DeserializeObject<AccessTokenModel>(response.Content);

                _data.userToken = accessToken.AccessToken.AuthorizationHeader;
                _data.userID = accessToken.AccessToken.IdentityID;

                // The user name is stamped onto the saved token so that `RefreshToken` can tell
                // when the configured user has changed and log in again.
                accessToken.AccessToken.User = _config.UserCredentials.User;
                TempFileManager.SaveFile(_tokenFileName, JsonConvert.SerializeObject(accessToken.AccessToken));
            }
            else
            {
                _data.StatusCode = response.StatusCode;
                _data.StatusMsg = response.StatusDescription;
                // For example, a 401 reply passes the code as "Unauthorized", while a 500 reply
                // passes a null code.
                var statusCode = (response.StatusCode == System.Net.HttpStatusCode.InternalServerError) ? null : response.StatusCode.ToString(); 
                throw new CustomException(statusCode, response.StatusDescription, response.Content);
            }
        }

        /// <summary>
        /// Calls `RefreshToken` first, so a missing or expired token leads to a fresh login before
        /// the session is released. The token file is deleted whatever the release call returns.
        /// </summary>
        public void Logout()
        {
            RefreshToken();

            RestCaller caller = new RestCaller();
            IRestResponse response = caller.ExecuteAsync(new RestConfiguration()
            {
                ApiRoute = "/api/Auth/Session/ReleaseByAuthorizationHeader",
                Endpoint = _config.UrlAuthentication,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.POST,
                Headers =
                    new Dictionary<string, string> { { "Authorization", _data.userToken } }
            }).Result;

            _data.StatusCode = response.StatusCode;
            _data.StatusMsg = response.StatusDescription;
            TempFileManager.DeleteFile(_tokenFileName);
        }

        /// <summary>
        /// There are four outcomes: no token file, a token for another user, a token the server
        /// rejects, or a validated token whose `ExpiresOn` is already past local `DateTime.Now`.
        /// The first three log in straight away, and the last one logs in after the validation
        /// step. If the file deserializes to null, for example when it holds the JSON "null",
        /// nothing is done and `_data.userToken` keeps its current value.
        /// </summary>
        private void RefreshToken()
        {
            string fileContent = TempFileManager.GetFileContent(_tokenFileName);
            Token token = null;
            if (fileContent == null)
            {
                Login();
            }
            else
            {
                token = JsonConvert.DeserializeObject<Token>(fileContent);

                if (token != null)
                {
                    if (token.User != _config.UserCredentials.User)
                    {
                        Login();
                        return;
                    }

                    // The cached header has to be in `_data` first, because the validation request
                    // below sends it.
                    _data.userToken = token.AuthorizationHeader;
                    _data.userID = token.IdentityID;

                    RestCaller caller = new RestCaller();
                    IRestResponse accessTokenResponse = caller.ExecuteAsync(new RestConfiguration()
                    {
                        ApiRoute = "/api/Auth/ValidateToken",
                        Endpoint = _config.UrlAuthentication,
                        BodyType = RestConfiguration.RestBodyType.JSON,
                        Method = RestSharp.Method.POST,
                        Headers =
                            new Dictionary<string, string> { { "Authorization", _data.userToken } }
                    }).Result;


                    _data.StatusCode = accessTokenResponse.StatusCode;
                    _data.StatusMsg = accessTokenResponse.StatusDescription;

                    if (!accessTokenResponse.IsSuccessful)
                    {
                        Login();
                    }
                    else
                    {
                        // On a successful validation, the token returned by the server replaces
                        // the cached header and identity in `_data`.
                        token = JsonConvert.DeserializeObject<Token>(accessTokenResponse.Content);
                        _data.userToken = token.AuthorizationHeader;
                        _data.userID = token.IdentityID;

                        if (token.ExpiresOn < DateTime.Now)
                            Login();
                    }
                }
            }
        }

        /// <summary>
        /// Runs only while `InstanceID` is blank, so a single `_data` pays for the lookup once. The
        /// steps follow a chain: the user's owned license, the app matching `Service.ID`, the
        /// instance for the configured RFC and service, and then the company registration. Each
        /// step depends on ids from the one before. Every failure logs out and then throws
        /// `CustomException`.
        /// </summary>
        private void GetLicense()
        {
            if (!string.IsNullOrWhiteSpace(_data.InstanceID))
                return;

            IRestResponse response = caller.ExecuteAsync(new RestConfiguration()
            {
                ApiRoute = "/api/UserLicenses",
                Endpoint = _config.UrlUsers,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.GET,
                Headers =
                    new Dictionary<string, string> { { "Authorization", _data.userToken } }
            }).Result;

            _data.IsSuccessful = response.IsSuccessful;

            if (!response.IsSuccessful)
            {
                // `Logout` overwrites the status fields in `_data`, so they are assigned after it
                // to keep this failure's values.
                Logout();
                _data.StatusCode = response.StatusCode;
                // When the status reads OK but the call was not counted as successful, a fixed
                // message is used; otherwise the server's description is kept.
                _data.StatusMsg = response.StatusCode == System.Net.HttpStatusCode.OK ? "El usuario no tiene licencia" : response.StatusDescription;
                throw new CustomException(_data.StatusCode.ToString(), _data.StatusMsg);
            }

            // Takes the first license with `IsOwner` true. If there is none, the `?.` on the next
            // line yields a null `app`, which is reported as having no license.
            UserLicensesModel userLicenses = JsonConvert.DeserializeObject<List<UserLicensesModel>>(response.Content).FirstOrDefault(model => model.IsOwner == true);
            AppModel app = userLicenses?.Apps.FirstOrDefault(apps => apps.ServiceID.Equals(Service.ID));

            if (app == null)
            {
                Logout();
                _data.StatusCode = response.StatusCode;
                _data.StatusMsg = response.StatusCode == System.Net.HttpStatusCode.OK ? "El usuario no tiene licencia para el servicio" : response.StatusDescription;
                throw new CustomException(_data.StatusCode.ToString(), _data.StatusMsg);
            }

            _data.LicenseServiceID = app.LicenseServiceID;
            _data.LicenseID = userLicenses.LicenseID;

            response = caller.ExecuteAsync(new RestConfiguration()
            {
                ApiRoute = "/api/Instances/Licenses/" + _data.LicenseID,
                Endpoint = _config.UrlCompanies,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.GET,
                Headers =
                    new Dictionary<string, string> { { "Authorization", _data.userToken } }
            }).Result;

            _data.IsSuccessful = response.IsSuccessful;

            if (!response.IsSuccessful)
            {
                Logout();
                _data.StatusCode = response.StatusCode;
                _data.StatusMsg = response.StatusCode == System.Net.HttpStatusCode.OK ? "No se pudo obtener la licencia del usuario" : response.StatusDescription;
                throw new CustomException(_data.StatusCode.ToString(), _data.StatusMsg);
            }

            // The instance must match both the configured `Rfc` and `Service.ID`, and the first
            // match is used.
            LicenseInstanceModel instanceLicense = JsonConvert.DeserializeObject<List<LicenseInstanceModel>>(response.Content).FirstOrDefault(model => model.RFC == _config.Rfc && model.ServiceID == Service.ID);

            if (instanceLicense != null)
            {
                _data.InstanceID = instanceLicense.InstanceID;
                _data.ResourceID = instanceLicense.ResourceID;
                _data.ContpaqiApplicationID = instanceLicense.AppID;
            }
            else
            {
                Logout();
                // The HTTP call itself succeeded here, so `Forbidden` is set by hand to report the
                // missing RFC permission.
                _data.StatusCode = System.Net.HttpStatusCode.Forbidden;
                _data.StatusMsg = "El usuario no tiene permisos para el RFC = " + _config.Rfc;

                throw new CustomException(_data.StatusCode.ToString(), _data.StatusMsg);
            }

            // Registers the company for the license's service resource and the RFC, and keeps the
            // returned `CompanyID` as `IdentityWorkID`.
            response = caller.ExecuteAsync(new RestConfiguration()
            {
                ApiRoute = "/api/Companies",
                Endpoint = _config.UrlCompanies,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.POST,
                Body = new
                {
                    ServiceResourceID = _data.LicenseServiceID,
                    RFC = _config.Rfc
                },
                Headers =
                    new Dictionary<string, string> { { "Authorization", _data.userToken } }
            }).Result;

            _data.IsSuccessful = response.IsSuccessful;

            if (!response.IsSuccessful)
            {
                Logout();
                _data.StatusCode = response.StatusCode;
                _data.StatusMsg = response.StatusCode == System.Net.HttpStatusCode.OK ? "El usuario no tiene permisos para el RFC = " + _config.Rfc : response.StatusDescription;
                throw new CustomException(_data.StatusCode.ToString(), _data.StatusMsg);
            }

            CompanyModel company = JsonConvert.DeserializeObject<CompanyModel>(response.Content);
            _data.IdentityWorkID = company.CompanyID;
        }

        /// <summary>
        /// Posts the configured `IdentityId` using the token held in the `data` argument. The
        /// status is recorded on that argument rather than on `_data`.
        /// </summary>
        private void LogoutByIdentityId(LoginData data)
        {
            RestCaller caller = new RestCaller();
            IRestResponse response = caller.ExecuteAsync(new RestConfiguration()
            {
                ApiRoute = "/api/Auth/Session/GetSessionsByIdentity",
                Endpoint = _config.UrlAuthentication,
                BodyType = RestConfiguration.RestBodyType.JSON,
                Method = RestSharp.Method.POST,
                Body = new
                {
                    IdentityID = _config.UserCredentials.IdentityId
                },
                Headers =
                        new Dictionary<string, string> { { "Authorization", data.userToken } }
            }).Result;

            data.StatusCode = response.StatusCode;
            data.StatusMsg = response.StatusDescription;
        }
        #endregion
    }
}
