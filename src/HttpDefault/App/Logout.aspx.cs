/*
 * Ends the user's session. If an ObSession exists, its identifier is released through the security
 * service. Forms authentication is then signed out, the HTTP session is abandoned, and the user
 * goes to the login page when error_message is empty.
 */
using System;
using System.Web;
using SaciReferences.SecurityService;
using System.Web.Security;
using SaciEntities.Sessions.Etc;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SaciEntities.Sessions;

namespace HttpDefault.App
{
    public partial class Logout : System.Web.UI.Page
    {
        public string error_message;

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                var session = Session["ObSession"];

                if (session != null)
                { 
                    SecurityServicesClient securityClient = new SecurityServicesClient();
                    Session sessionKey = new Session();
                    sessionKey.guid = ((ObSession)session).Guid;
                    securityClient.Release(sessionKey);
                }
            }
            catch (Exception ex)
            {
                // A release failure is written to the response, but sign-out and abandon still run
                // in the finally block.
                Response.Write(ex.Message);
            }
            finally
            {
                FormsAuthentication.SignOut();
                HttpContext.Current.Session.Abandon();
                if (string.IsNullOrEmpty(error_message))
                {
                    // Passing false lets the request finish instead of aborting the thread.
                    HttpContext.Current.Response.Redirect("Login.aspx", false);
                }
            }
            
        }
    }
}
