/*
 * Plain data types passed between the web pages and their client-side calls. AjaxResult is the
 * reply envelope: in ProcessFileRequest.FileUpload every failure path sets ObError to a message,
 * and only a completed upload sets Result. Filters is the element type that GetFilters
 * deserializes from a JSON array, one column name and typed value per entry. The
 * DataContract-marked types are the ones SerializationExtensions can turn into XML and back.
 */
using System;
using System.Web;
using System.IO;
using System.Runtime.Serialization;
using DSLCommon;
using Ext.Net;
using SaciReferences.DigitalStorageServices;
using SaciReferences.FiscalServices;
using SaciEntities.Sessions;

namespace HttpDefault.App_Code
{
    #region Classes
    [DataContract]
    public class AjaxResult
    {
        #region Properties
        /// <summary>
        /// Null until a failure path sets a user-facing message; FileUpload tests it with
        /// IsNullOrEmpty before sending documents.
        /// </summary>
        [DataMember]
        public string ObError { get; set; }
        [DataMember]
        public object Result { get; set; }
        #endregion
    }

    [DataContract]
    public class ProgressResult
    {
        #region Properties
        [DataMember]
        public string GuidQueue { get; set; }
        [DataMember]
        public int Progress { get; set; }
        #endregion
    }

    [DataContract]
    public class Company
    {
        #region Properties
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Path { get; set; }
        [DataMember]
        public string GuidDSL { get; set; }
        [DataMember]
        public string RFC { get; set; }
        [DataMember]
        public string AdminPAQID { get; set; }
        #endregion
    }

    [Serializable]
    [DataContract]
    public class ActiveControls
    {
        #region Properties
        [DataMember]
        public Ext.Net.GridPanel rgv { get; set; }
        [DataMember]
        public System.Web.UI.WebControls.Label lblTotalRows { get; set; }
        [DataMember]
        public System.Web.UI.WebControls.TextBox txtPage { get; set; }
        [DataMember]
        public System.Web.UI.WebControls.TextBox txtTotalPages { get; set; }
        [DataMember]
        public string prefilter { get; set; }
        [DataMember]
        public DSLCommon.Add.PreFilter prefilterType { get; set; }
        [DataMember]
        public string sortColumn { get; set; }
        [DataMember]
        public string columnFilters { get; set; }
        [DataMember]
        public DSLCommon.Add.ViewType ViewType { get; set; }
        #endregion
    }

    public class Log
    {
        #region Properties
        public string LogMessage { get; set; }
        #endregion
    }

    /// <summary>
    /// Filter is a grid column name mapped through GetFilterNameByString; GetFilters skips entries
    /// whose Value is null or empty.
    /// </summary>
    public class Filters
    {
        #region Properties
        public string Filter { get; set; }
        public string Value { get; set; }
        #endregion
    }
    #endregion
}
