/*
 * Looks up the validation acknowledgement of one document and returns it to client script as JSON.
 * Page_Load rejects visitors without a valid login or company, then keeps the requested document
 * identifier in guidDocument for the markup. GetValidationResult reads the ObSession from the
 * current HTTP session and asks the stamp service for the document's validation record. It answers
 * with a serialized AjaxResult: Result holds the record when one is found, and ObError holds a
 * message otherwise. The script therefore checks ObError instead of relying on an HTTP failure.
 */
using Ext.Net;
using HttpDefault.App_Code;
using SaciReferences.FiscalServices;
using System;
using System.Web;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace HttpDefault.Add
{
    public partial class ResultValidation : System.Web.UI.Page
    {
        private static SaciEntities.Sessions.Etc.ObSession obSession;
        public string guidDocument;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!HttpDefault.App_Code.Security.ValidLogin()) Response.Redirect(this.Page.ResolveUrl("~/customError.aspx?message=Session Invalida&title=Error de Sesion %3A("));
            if (!HttpDefault.App_Code.Security.ValidCompany()) Response.Redirect(this.Page.ResolveUrl("~/customError.aspx?message=Session Invalida&title=Error de Sesion %3A("));
            guidDocument = Request["guidDocument"];
        }

        [WebMethod]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static string GetValidationResult(string guidDocument)
        {
            string jsonRes = string.Empty;
            AjaxResult result = new AjaxResult();
            // Both fields start empty, so a blank ObError tells the client the lookup succeeded.
            result.ObError = "";
            result.Result = "";
            try
            {
                SaciEntities.Sessions.Etc.ObSession mySession = (SaciEntities.Sessions.Etc.ObSession)HttpContext.Current.Session["ObSession"];
                StampServiceClient client = new StampServiceClient();
                // Without an ObSession there is no session identifier to pass to the service, so
                // an error text is returned instead.
                if (mySession != null)
                {
                    ValidationDocument valDocument = client.GetValidationDocument(mySession.Guid, guidDocument);
                    // A record whose Result is null counts as not found, the same as a missing
                    // record.
                    if (valDocument != null && valDocument.Result != null)
                    {
                        result.Result = valDocument;
                    }
                    else
                    {
                        result.ObError = "No se encontró Acuse de Validación para este Documento.";
                    }
                }
                else
                {
                    result.ObError = "Sesión Inválida";
                }
            }
            catch (Exception ex)
            {
                // Service or cast failures are reported through ObError, not as an HTTP error.
                result.ObError = ex.Message;
            }
            return Ext.Net.JSON.Serialize(result);
        }
    }
}
