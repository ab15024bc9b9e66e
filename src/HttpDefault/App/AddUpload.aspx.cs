/*
 * Shows the upload form for received documents and passes the posted files to
 * ProcessFileRequest.FileUpload with setValue 0 and metadata taken from the form. On load it
 * checks login and company. With a company selected, it fills the process list from a
 * '|'-separated configuration value, or from three built-in entries, and fills the responsible
 * list from the digital storage service. The upload click wraps the outcome in an AjaxResult and
 * replaces quotes in the error text. It then hands the serialized JSON to the client function
 * fnPreCallProgress through a startup script.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using SaciEntities.Sessions.Etc;
using SaciReferences.ConfigurationServices;
using SaciReferences.DigitalStorageServices;
using SaciReferences.FiscalServices;
using HttpDefault.App_Code;

namespace HttpDefault.App
{
    public class AddUpload : Page
    {
        /// <summary>
        /// Copied from the error_message request value on every load; it is null when that value is
        /// absent.
        /// </summary>
        public string error_message;
        protected HtmlInputFile archivos;
        protected ScriptManager ScriptManager1;
        protected Table Table2;
        protected TableRow TableRow3;
        protected TableCell TableCell9;
        protected Label Label2;
        protected TableCell TableCell10;
        protected Label Label7;
        protected TableCell TableCell11;
        protected Label Label8;
        protected TableCell TableCell12;
        protected Label Label9;
        protected TableRow TableRow4;
        protected TableCell TableCell13;
        protected TextBox txtRespo;
        protected DropDownList cbResponsable;
        protected TableCell TableCell14;
        protected DropDownList cbProceso;
        protected TableCell TableCell15;
        protected TextBox txtReferencia;
        protected TableCell TableCell16;
        protected TextBox txtObservaciones;
        protected Button btnCargarIE;
        protected UpdatePanel pnlUpdateASP;

        protected void Page_Load(object sender, EventArgs e)
        {
            error_message = Request["error_message"];
            if (!Security.ValidLogin())
            {
                // Response.Redirect with the default endResponse ends the request here, so the
                // company check below is not reached for an invalid login.
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
            }
            if (!Security.ValidCompany())
            {
                // Without a company the two lists are left unfilled and the client opens the
                // company selection dialog.
                ClientScript.RegisterStartupScript(this.GetType(), "script", "<script type=\"text/javascript\">disableBody(); SACI.Site.OpenCompany(true, 'Seleccionar Empresa',true);</script>");
            }
            else
            {
                // Procesos is a '|'-separated list. For example, "A||B|" gives the items "", "A"
                // and "B": the blank item is added first and empty segments are skipped.
                string procesos = (string)new ConfigurationClient().GetValue("DigitalStorage", "AppSettings", "Procesos");
                cbProceso.Items.Clear();
                // Page_Load runs on every postback, so the list is cleared before refilling to
                // avoid duplicates; the leading blank item stands for no selection.
                cbProceso.Items.Add("");
                if (string.IsNullOrEmpty(procesos))
                {
                    // This fallback list is used when the configuration value is null or empty.
                    cbProceso.Items.Add("Compras");
                    cbProceso.Items.Add("Gastos");
                    cbProceso.Items.Add("Gastos fijos");
                }
                else
                {
                    foreach (string proceso in procesos.Split('|'))
                    {
                        if (!string.IsNullOrEmpty(proceso))
                        {
                            cbProceso.Items.Add(proceso);
                        }
                    }
                }

                ObSession obSession = (ObSession)HttpContext.Current.Session["ObSession"];
                DigitalStorageClient clienteDS = new DigitalStorageClient();
                // The ObSession from the ASP.NET session is read without a null check, so this
                // call needs the session stored at login. Blank names in the reply are skipped
                // below, after the leading empty item.
                string[] responsables = clienteDS.GetUsuariosResponsables(obSession.Guid, 0);
                cbResponsable.Items.Clear();
                cbResponsable.Items.Add("");
                foreach (string responsable in responsables)
                {
                    if (!string.IsNullOrEmpty(responsable))
                    {
                        cbResponsable.Items.Add(responsable);
                    }
                }
            }
            // The button is registered as a full postback control so the click posts the whole
            // form rather than an UpdatePanel partial update. Partial postbacks do not carry file
            // inputs.
            ScriptManager.GetCurrent(this.Page).RegisterPostBackControl(btnCargarIE);
        }

        protected void btnUploadIE_Click(object sender, EventArgs e)
        {
            AjaxResult result = new AjaxResult();
            try
            {
                // Only the first file's name is tested. An empty name sets the error text, while a
                // request with no files at all returns result with its defaults.
                if (Request.Files.Count > 0)
                {
                    if (!string.IsNullOrEmpty(Request.Files[0].FileName))
                    {
                        ObSession obSession = (ObSession)HttpContext.Current.Session["ObSession"];
                        MetadataChargingProcess metadata = new MetadataChargingProcess();
                        // The metadata comes from raw form keys, not from txtReferencia or the
                        // drop-down controls, so the posted field names must match these keys.
                        metadata.Referencia = HttpContext.Current.Request.Form["Referencia"];
                        metadata.Observaciones = HttpContext.Current.Request.Form["Observaciones"];
                        metadata.Responsable = HttpContext.Current.Request.Form["Responsable"];
                        metadata.Proceso = HttpContext.Current.Request.Form["Proceso"];
                        result = ProcessFileRequest.FileUpload(HttpContext.Current.Request.Files, obSession, 0, metadata);
                    }
                    else
                    {
                        result.ObError = "No Existen Documentos Válidos para Procesar.";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown inside FileUpload, becomes error text in the
                // same result instead of propagating.
                result.ObError = "Error en la Carga de Documentos Mensaje: " + ex.Message;
            }

            if (result.ObError != null)
            {
                // Quotes are replaced with spaces because the JSON is embedded below inside a
                // single-quoted JavaScript string. For example, "can't" becomes "can t".
                result.ObError = result.ObError.Replace("'", " ");
                result.ObError = result.ObError.Replace("\"", " ");
            }

            string json = Ext.Net.JSON.Serialize(result);
            StringBuilder script = new StringBuilder();
            script.Append("<script type=\"text/javascript\">");
            // $(document).ready defers the call until the re-rendered page has loaded after the
            // full postback.
            script.Append("$(document).ready(function(){  fnPreCallProgress('" + json + "'); });");
            script.Append("</script>");
            ClientScript.RegisterStartupScript(this.GetType(), "Pop", script.ToString());
        }
    }
}
