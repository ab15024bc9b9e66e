/*
 * Upload page for issued documents. On load it checks login and company. On the upload click it
 * passes the posted files to ProcessFileRequest.FileUpload with setValue 1 and no metadata. The
 * result, with quotes removed from any error text, is serialized and handed to the client through
 * fnPreCallProgress.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SaciEntities.Sessions.Etc;
using HttpDefault.App_Code;

namespace HttpDefault.App
{
    public class AddUploadIssued : Page
    {
        public string error_message;
        protected HtmlInputFile archivos;
        protected ScriptManager ScriptManager1;
        protected Button btnCargarIE;
        protected UpdatePanel pnlUpdateASP;

        protected void Page_Load(object sender, EventArgs e)
        {
            error_message = Request["error_message"];
            if (!Security.ValidLogin())
            {
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
            }
            if (!Security.ValidCompany())
            {
                ClientScript.RegisterStartupScript(this.GetType(), "script", "<script type=\"text/javascript\">disableBody(); SACI.Site.OpenCompany(true, 'Seleccionar Empresa',true);</script>");
            }
            // The button is registered for a full postback, whether or not a company is selected,
            // because partial UpdatePanel postbacks do not carry file inputs.
            ScriptManager.GetCurrent(this.Page).RegisterPostBackControl(btnCargarIE);
        }

        protected void btnUploadIE_Click(object sender, EventArgs e)
        {
            AjaxResult result = new AjaxResult();
            try
            {
                if (Request.Files.Count > 0)
                {
                    // With no files, result keeps its defaults. With an empty first file name,
                    // only the error text is set.
                    if (!string.IsNullOrEmpty(Request.Files[0].FileName))
                    {
                        ObSession obSession = (ObSession)HttpContext.Current.Session["ObSession"];
                        // setValue 1 makes FileUpload store each single-document result in digital
                        // storage. Passing null metadata is fine because only the setValue 4
                        // branch reads it.
                        result = ProcessFileRequest.FileUpload(HttpContext.Current.Request.Files, obSession, 1, null);
                    }
                    else
                    {
                        result.ObError = "No Existen Documentos Válidos para Procesar.";
                    }
                }
            }
            catch (Exception ex)
            {
                result.ObError = "Error en la Carga de Documentos Mensaje: " + ex.Message;
            }

            if (result.ObError != null)
            {
                // Stripping quotes keeps the serialized JSON from ending the single-quoted script
                // argument early.
                result.ObError = result.ObError.Replace("'", " ");
                result.ObError = result.ObError.Replace("\"", " ");
            }

            string json = Ext.Net.JSON.Serialize(result);
            StringBuilder script = new StringBuilder();
            script.Append("<script type=\"text/javascript\">");
            script.Append("$(document).ready(function(){  fnPreCallProgress('" + json + "'); });");
            script.Append("</script>");
            ClientScript.RegisterStartupScript(this.GetType(), "Pop", script.ToString());
        }
    }
}
