/*
 * Builds the address of the page shown in the frmVisor frame from request values, once an
 * ObSession is available. A guidSession value wins: the ObSession is loaded from the session
 * service and stored under the "ObSession" key. Without a guid, an ObSession already in the
 * ASP.NET session is used. With neither, the request goes to the session error page. When the
 * company check fails, the frame's src is removed and an alert script is registered instead.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SaciEntities.Sessions.Etc;
using SaciReferences.SessionsServices;
using HttpDefault.App_Code;

namespace HttpDefault.App
{
    public class AddCustomView : Page
    {
        protected HtmlGenericControl frmVisor;

        protected void Page_Load(object sender, EventArgs e)
        {
            // string.Format fills the fourteen placeholders, {0} to {13}, from the value arrays
            // below in this exact order. A new parameter must be added to the template and to both
            // arrays, or Format throws a FormatException for the missing index.
            string urlFormat = "../CustomViewFrameSelect.aspx?refApplicationType={0}&viewType={1}&preFilter={2}&description={3}&guidReference={4}&enableRemoveAsoc={5}&enableTabs={6}&f1={7}&f2={8}&f3={9}&f4={10}&f5={11}&f6={12}&f7={13}";
            string refApplicationType = Request["refApplicationType"] ?? "";
            string viewType = Request["viewType"] ?? "";
            string preFilter = Request["preFilter"] ?? "";
            string description = Request["description"] ?? "";
            string guidReference = Request["guidReference"] ?? "";
            // Unlike the other values, these two have non-empty defaults. When the caller omits
            // them, the frame page receives enableRemoveAsoc=1 and enableTabs=100100.
            string enableRemoveAsoc = Request["enableRemoveAsoc"] ?? "1";
            string enableTabs = Request["enableTabs"] ?? "100100";
            string f1 = Request["f1"] ?? "";
            string f2 = Request["f2"] ?? "";
            string f3 = Request["f3"] ?? "";
            string f4 = Request["f4"] ?? "";
            string f5 = Request["f5"] ?? "";
            string f6 = Request["f6"] ?? "";
            string f7 = Request["f7"] ?? "";
            string guidSession = Request["guidSession"] ?? "";

            if (!string.IsNullOrEmpty(guidSession))
            {
                try
                {
                    ISessionServices sessionServices = new SessionServicesClient();
                    ObSession obSession = sessionServices.GetValueObSession(new SaciEntities.Sessions.Session { guid = guidSession }, "ObSession");
                    // Storing the loaded ObSession lets later requests on the same ASP.NET session
                    // take the branch that needs no guid.
                    Session["ObSession"] = obSession;

                    if (!Security.ValidCompany())
                    {
                        frmVisor.Attributes.Remove("src");
                        ClientScript.RegisterStartupScript(this.GetType(), "script", "<script type=\"text/javascript\">  SACI.ShowAlert('Usted no tiene una empresa seleccionada dentro de la Aplicación. Es necesario contar con una empresa seleccionada para utilizar esta funcionalidad.', 'Ocurrió un problema');  </script>");
                    }
                    else
                    {
                        // Each value is URL-encoded on its own before substitution, so an & or =
                        // inside a value cannot create extra query parameters. For example,
                        // description "a&b" becomes "a%26b".
                        frmVisor.Attributes.Add("src", string.Format(urlFormat, Array.ConvertAll(new[] { refApplicationType, viewType, preFilter, description, guidReference, enableRemoveAsoc, enableTabs, f1, f2, f3, f4, f5, f6, f7 }, v => HttpUtility.UrlEncode(v))));
                    }
                }
                catch (Exception)
                {
                    // Any exception in the block above, whether from the session service or from
                    // the company check, sends the user to the static session error page.
                    Response.Redirect("~/sessionError.html");
                }
            }
            else if (Session["ObSession"] != null)
            {
                if (!Security.ValidCompany())
                {
                    frmVisor.Attributes.Remove("src");
                    StringBuilder script = new StringBuilder();
                    script.Append("<script type=\"text/javascript\">");
                    // Unlike the guid branch, this alert is delayed by 1000 ms through setTimeout.
                    // The early return below keeps the src from being set.
                    script.Append("setTimeout(function() { ");
                    script.Append("SACI.ShowAlert('Usted no tiene una empresa seleccionada dentro de la Aplicación. Es necesario contar con una empresa seleccionada para utilizar esta funcionalidad.', 'Ocurrió un problema');");
                    script.Append("} , 1000);");
                    script.Append("</script>");
                    ClientScript.RegisterStartupScript(this.GetType(), "script", script.ToString());
                    return;
                }
                frmVisor.Attributes.Add("src", string.Format(urlFormat, Array.ConvertAll(new[] { refApplicationType, viewType, preFilter, description, guidReference, enableRemoveAsoc, enableTabs, f1, f2, f3, f4, f5, f6, f7 }, v => HttpUtility.UrlEncode(v))));
            }
            else
            {
                Response.Redirect("~/sessionError.html");
            }
        }
    }
}
