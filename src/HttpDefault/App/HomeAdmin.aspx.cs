/*
 * Sends visitors without a valid login to the logout page, and non-administrators back to Home
 * with a permission message.
 */
using System;


namespace HttpDefault.App
{
    public partial class HomeAdmin : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!HttpDefault.App_Code.Security.ValidLogin())
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
            if(!HttpDefault.App_Code.Security.IsAdmin())
                Response.Redirect("Home.aspx?error_message=No tiene permisos de Administrador.");

        }

       
    }
}
