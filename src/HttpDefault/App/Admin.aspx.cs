/*
 * Administrator entry page. It resolves the ObSession, checks login and administrator rights, then
 * registers a client script that opens the configuration section named by configOption. The
 * ObSession comes from the session service when guidSession is given, otherwise from the ASP.NET
 * session. With neither, the request goes to the session error page. Five known options call
 * admin.fnLoadConfig with a display title, MailConfig calls admin.fnLoadConfigEmail, and any other
 * option registers an empty script.
 */
using System;
using System.Web.UI;
using SaciEntities.Sessions.Etc;
using SaciReferences.SessionsServices;
using HttpDefault.App_Code;

namespace HttpDefault.App
{
    public class Admin : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string script = "";
            ObSession obSession = null;
            string configOption = Request["configOption"] ?? "";
            string guidSession = Request["guidSession"] ?? "";

            if (!string.IsNullOrEmpty(guidSession))
            {
                try
                {
                    ISessionServices sessionServices = new SessionServicesClient();
                    obSession = sessionServices.GetValueObSession(new SaciEntities.Sessions.Session { guid = guidSession }, "ObSession");
                    // Storing the ObSession lets later requests without a guid use the second
                    // branch.
                    Session["ObSession"] = obSession;
                }
                catch (Exception)
                {
                    Response.Redirect("~/sessionError.html");
                }
            }
            else if (Session["ObSession"] != null)
            {
                try
                {
                    // The cast throws when the stored value is not an ObSession, and that case is
                    // sent to the error page.
                    obSession = (ObSession)Session["ObSession"];
                }
                catch (Exception)
                {
                    Response.Redirect("~/sessionError.html");
                }
            }
            else
            {
                Response.Redirect("~/sessionError.html");
            }

            // Each failing check redirects and ends the request, so the script below is only
            // registered for a logged-in administrator.
            if (!Security.ValidLogin())
            {
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
            }
            if (!Security.IsAdmin())
            {
                Response.Redirect("Home.aspx?error_message=No tiene permisos de Administrador.");
            }

            // No script is registered when configOption is empty.
            if (obSession != null && !string.IsNullOrEmpty(configOption))
            {
                script = "<script type=\"text/javascript\">";
                switch (configOption)
                {
                    case "DigitalStorage":
                        script += "admin.fnLoadConfig('" + configOption + "','Almacén Digital'); </script>";
                        break;
                    case "Fiscal":
                        // Fiscal uses its option name as the display title too.
                        script += "admin.fnLoadConfig('" + configOption + "','" + configOption + "'); </script>";
                        break;
                    case "Delivery":
                        script += "admin.fnLoadConfig('" + configOption + "','Entregas'); </script>";
                        break;
                    case "Reporting":
                        script += "admin.fnLoadConfig('" + configOption + "','Servicios de Formatos Digitales'); </script>";
                        break;
                    case "Saci":
                        script += "admin.fnLoadConfig('" + configOption + "','Servidor de Aplicaciones'); </script>";
                        break;
                    case "MailConfig":
                        script += "admin.fnLoadConfigEmail(); </script>";
                        break;
                    default:
                        // Unknown options reset script to empty, so the registration below adds no
                        // script content.
                        script = "";
                        break;
                }
                ClientScript.RegisterStartupScript(this.GetType(), "script", script);
            }
        }
    }
}
