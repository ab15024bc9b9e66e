/*
 * HTTP handler that takes posted files with metadata, passes them to ProcessFileRequest.FileUpload
 * with setValue 0, and writes the resulting AjaxResult as JSON. IRequiresSessionState gives it
 * access to the ASP.NET session, where the ObSession is read.
 */
using System.IO;
using System.Web;
using System.Web.SessionState;
using SaciEntities.Sessions.Etc;
using SaciReferences.FiscalServices;
using HttpDefault.App_Code;

namespace HttpDefault.App
{
    public class FileHandler : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            ObSession obSession = (ObSession)context.Session["ObSession"];
            MetadataChargingProcess metadata = new MetadataChargingProcess();
            metadata.Referencia = context.Request.Form["Referencia"];
            metadata.Observaciones = context.Request.Form["Observaciones"];
            metadata.Responsable = context.Request.Form["Responsable"];
            metadata.Proceso = context.Request.Form["Proceso"];
            // A value of exactly "---" in Proceso or Responsable is treated as no selection and
            // stored as an empty string.
            if (metadata.Proceso == "---")
            {
                metadata.Proceso = "";
            }
            if (metadata.Responsable == "---")
            {
                metadata.Responsable = "";
            }
            string json = Ext.Net.JSON.Serialize(ProcessFileRequest.FileUpload(context.Request.Files, obSession, 0, metadata));
            // The JSON is written as the whole body, with a text/html content type.
            context.Response.ContentType = "text/html";
            context.Response.Write(json);
        }

        /// <summary>
        /// Copies a stream from its current position to the end into a new byte array.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// false makes ASP.NET create a new handler instance for each request.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
