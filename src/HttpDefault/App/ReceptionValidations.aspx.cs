/*
 * Page whose load handler only redirects invalid logins to the logout page.
 */
using System;


namespace HttpDefault.App
{
    public partial class ReceptionValidations : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!HttpDefault.App_Code.Security.ValidLogin())
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");

        }   
    }
}
