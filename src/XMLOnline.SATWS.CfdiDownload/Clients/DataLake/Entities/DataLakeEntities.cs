/*
 * Plain data shapes for the DataLake client: login results, access token and session, license
 * ownership with its nested apps and features, license instances, company links, and the status,
 * download and count responses for CFDI requests. None of the classes has behavior; each only
 * carries properties filled by a serializer or by callers. Several numeric-looking values are
 * strings (Count, dates, limits, remaining days), so any arithmetic on them needs parsing first.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace XMLOnline.SATWS.CfdiDownload.Clients.DataLake.Entities
{
    public class Service
    {
        /// <summary>
        /// Static get-only properties set by their initializers, so every caller sees the same Name
        /// and ID and none can reassign them.
        /// </summary>
        public static string Name { get; } = "Scoring";
        public static string ID { get; } = "00000000-0000-0000-0000-000000000000";
    }
    /*** Authentication */
    public class LoginData
    {
        public string userToken { get; set; }
        public string userID { get; set; }
        public string LicenseID { get; set; }
        public string LicenseServiceID { get; set; }
        public string InstanceID { get; set; }
        public string ResourceID { get; set; }
        public string ContpaqiApplicationID { get; set; }
        public string IdentityWorkID { get; set; }
        public string StatusMsg { get; set; }
        /// <summary>
        /// StatusCode starts as OK while IsSuccessful starts as false, so a freshly built LoginData
        /// reports an OK status without counting as successful until a caller sets the flag.
        /// </summary>
        public HttpStatusCode StatusCode { get; set; } = System.Net.HttpStatusCode.OK;
        public bool IsSuccessful { get; set; }
    }

    public class AccessTokenModel
    {
        public Token AccessToken { get; set; }
        public UserSession Session { get; set; }
    }

    public class Token
    {
        public string AccessTokenType { get; set; }
        public string Id { get; set; }
        public string AuthorizationHeader { get; set; }
        public string IdentityID { get; set; }
        public int TokenType { get; set; }
        public string RawToken { get; set; }
        public string Audience { get; set; }
        public string Issuer { get; set; }
        public DateTime ExpiresOn { get; set; }
        /// <summary>
        /// A list of pairs rather than a dictionary, so the same claim key can appear more than
        /// once and order is kept.
        /// </summary>
        public List<KeyValuePair<String, String>> Claims { get; set; }
        public String User { get; set; }
    }
    
    public class UserSession
    {
        public string IdentityID { get; set; }
        public string ID { get; set; }
        public string ClientInformation { get; set; }
    }

    /// <summary>
    /// Licenses nest apps, and apps nest features, giving a license → app → feature tree; Apps and
    /// Features have no initializer and stay null until assigned.
    /// </summary>
    public class UserLicensesModel {
        public string LicenseID { get; set; }
        public string Code { get; set; }
        public string OwnerID { get; set; }
        public string OwnerFirstName { get; set; }
        public string OwnerLastName { get; set; }
        public string OwnerSecondLastName { get; set; }
        public string OwnerEmail { get; set; }
        public Boolean IsOwner { get; set; }
        public List<AppModel> Apps { get; set; }
    }

    public class AppModel
    {
        public string AppID { get; set; }
        public string AppName { get; set; }
        public string ServiceID { get; set; }
        public string ServiceName { get; set; }
        public string LicenseServiceID { get; set; }
        public bool HasManagerRole { get; set; }
        public bool IsExpired { get; set; }
        public bool IsMainAppService { get; set; }
        /// <summary>
        /// Dates are kept as strings and are not parsed in this class.
        /// </summary>
        public string ExpirationDate { get; set; }
        public string ActivationDate { get; set; }
        public List<FeatureModel> Features { get; set; }
    }

    public class FeatureModel
    {
        public string ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Limit and Applied are strings; Unlimited is a separate flag that this class does not
        /// reconcile with Limit.
        /// </summary>
        public string Limit { get; set; }
        public string Applied { get; set; }
        public bool Unlimited { get; set; }
    }

    public class LicenseInstanceModel
    {
        public string InstanceID { get; set; }
        public string ResourceID { get; set; }
        public string ServiceID { get; set; }
        public string ServiceName { get; set; }
        public string InstanceName { get; set; }
        public string AppID { get; set; }
        public string AppName { get; set; }
        public string RFC { get; set; }
        public string StatusID { get; set; }
        public string InactiveDate { get; set; }
        public string InactiveIdentityID { get; set; }
        public string InactiveIdentityName { get; set; }
        public string RemainingDays { get; set; }
    }
    public class CompanyModel 
    {
        public string CompanyID { get; set; }
        public string GrantedLicenseServiceID { get; set; }
        public string LicenseID { get; set; }
    }

    /// <summary>
    /// Values jump from 2 to 10, so casting an integer from 3 to 9 yields an unnamed value rather
    /// than an error.
    /// </summary>
    public enum CFDIRequestStatusEnum
    {
        Indefinido = 0,
        Pendiente = 1,
        Procesando = 2,
        Listo = 10,
        Error = 11
    }

    public class RequestResult
    {
        /// <summary>
        /// Count is a string, and StatusId and Status share one enum type; nothing here derives one
        /// from the other.
        /// </summary>
        public Guid RequestId { get; set; }
        public string Count { get; set; }
        public CFDIRequestStatusEnum StatusId { get; set; }
        public CFDIRequestStatusEnum Status { get; set; }
        public String CodeError { get; set; }
    }

    public class DownloadResult
    {
        public string Count { get; set; }
        public CFDIRequestStatusEnum StatusId { get; set; }
        public CFDIRequestStatusEnum Status { get; set; }
        public String CodeError { get; set; }
        /// <summary>
        /// No initializer, so CfdisURLs is null unless set.
        /// </summary>
        public List<String> CfdisURLs { get; set; }
    }

    /// <summary>
    /// Values rise from 0 to 3 in declaration order, so a numeric comparison follows that order.
    /// </summary>
    public enum CountProbabilityEnum
    {
        ConfiablePobre = 0,
        ConfiableBajo = 1,
        ConfiableMedio = 2,
        ConfiableAlto = 3
    }

    public class CountResponse
    {
        public string Count { get; set; }
        /// <summary>
        /// Probability and ProbabilityId are independent properties and are not kept in step by
        /// this class.
        /// </summary>
        public CountProbabilityEnum Probability { get; set; }
        public string ProbabilityId { get; set; }
        public string CodeError { get; set; }
    }
}
