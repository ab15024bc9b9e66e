/*
 * HTTP handler that passes the request's uploaded files to ProcessFileRequest.FileUpload, with the
 * caller's ObSession and a fixed document type of 1. It writes the serialized result as the
 * response text. IRequiresSessionState makes the HTTP session available so ObSession can be read.
 */
using HttpDefault.App_Code;
using SaciEntities.Sessions.Etc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.IO;

namespace HttpDefault.App
{
    public class FileHandler2 : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        //Rfc de la empresa
        public static string RfcCompany;

        public void ProcessRequest(HttpContext context)
        {
            string jsonString = Ext.Net.JSON.Serialize(
                    ProcessFileRequest.FileUpload(
                    context.Request.Files, 
                    (ObSession)context.Session["ObSession"], 
                    1 /* Tipo del documento */, 
                    null /* Guia de cuidad origen */));

            context.Response.ContentType = "text/html";
            context.Response.Write(jsonString);
        }

        /// <summary>
        /// Copies the stream from its current position into memory and returns the bytes as an
        /// array.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public bool IsReusable
        {
            get
            {
                // False, so ASP.NET does not reuse this instance for other requests.
                return false;
            }
        }
    }
}
