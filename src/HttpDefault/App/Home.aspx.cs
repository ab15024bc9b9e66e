/*
 * Keeps any error_message query value for the markup and sends visitors without a valid login to
 * the logout page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace HttpDefault.App
{
    public partial class Home : System.Web.UI.Page
    {
        public string error_message;
        protected void Page_Load(object sender, EventArgs e)
        {
            error_message = Request["error_message"];
            if (!HttpDefault.App_Code.Security.ValidLogin())
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");

        }



    }
}
