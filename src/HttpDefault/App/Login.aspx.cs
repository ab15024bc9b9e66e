/*
 * Login page with two ways in. A plain request carrying a guidSession query value loads that
 * session's ObSession from the session service, then goes to Home if the company check passes. Any
 * request with posted form data is treated as a login attempt. btnLogin_click logs in as the
 * VisorADD administrator application and stores an ObSession holding the returned session
 * identifier. It then redirects to Home, or writes an error into messageSpan. A plain first load
 * sets the culture to es-MX.
 */
using HttpDefault.App_Code;
using SaciEntities.Sessions.Etc;
using SaciReferences.ConfigurationServices;
using SaciReferences.SecurityService;
using SaciReferences.SessionsServices;
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Threading;
using System.Globalization;

namespace HttpDefault.App
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string guidSession = this.Context.Request.QueryString["guidSession"] == null ? "" : this.Context.Request.QueryString["guidSession"];
            // Runs only for a first request with no form fields. A posted form skips this block
            // and is handled as a login below.
            if (!IsPostBack && Request.Form.Count <= 0)
            {
                if (!string.IsNullOrEmpty(guidSession))
                {
                    ISessionServices service = new SessionServicesClient();
                    ObSession obSession = new ObSession();
                    obSession = service.GetValueObSession(new SaciEntities.Sessions.Session { guid = guidSession }, "ObSession");
                    Session["ObSession"] = obSession;
                    // If the company check fails, the login form is shown, and the loaded
                    // ObSession stays in the HTTP session.
                    if (Security.ValidCompany())
                    {
                        Response.Redirect("Home.aspx");
                    }
                }

                LoadText();
                createCulture(1);
            }

            if(Request.Form.Count > 0)
            {
                // Called directly with null arguments, so the handler must not use sender or e.
                btnLogin_click(null, null);
            }
           
        }
        
        protected void btnLogin_click(object sender, EventArgs e)
        {
            //  validamos usuario y contraseña

            String UserName = Request.Form["txtUserName"];
            String UserPass = Request.Form["txtPassword"];
            Boolean RememberMe = Request.Form["chkRememberMe"] != null;

            //Mostramos en los controles web lo que estamos enviando.
            txtUsername.Value = UserName;
            txtPassword.Value = UserPass;

            ISecurityServices secSvc = new SecurityServicesClient();
            messageSpan.InnerText = "";

            // Empty fields stop with a message before any service call.
            if (UserName.Equals(""))
            {
                messageSpan.InnerText = "El nombre de usuario es requerido";
                return;
            }

            if (UserPass.Equals(""))
            {
                messageSpan.InnerText = "La contraseña de usuario es requerida";
                return;
            }

            // Built before the login, so only the session identifier needs to be filled in once
            // login succeeds.
            ObSession obSession = new ObSession { User = UserName, ControlTagSaci = new ControlTagSaci() };

            try
            {
                SaciEntities.Sessions.Session session = new SaciEntities.Sessions.Session();
                SaciEntities.Sessions.Aplication appVisor = new SaciEntities.Sessions.Aplication();
                // Registered as an administrator application type. CerList and HomeAdd read this
                // type back and hide menus only for satellite applications.
                appVisor.type = SaciEntities.Sessions.Type.Administrator;
                appVisor.version = "1.0";
                appVisor.name = "VisorADD";

                SaciEntities.Sessions.User user = new SaciEntities.Sessions.User();
                user.name = UserName;
                user.password = UserPass;

                session.aplication = appVisor;
                session.user = user;

                SaciEntities.Sessions.Session sessionTmp = secSvc.Login(session);

                // A null result or an empty identifier is treated as rejected credentials rather
                // than as an exception.
                if (sessionTmp != null && !string.IsNullOrEmpty(sessionTmp.guid))
                {
                    obSession.Guid = sessionTmp.guid;
                    Session["ObSession"] = obSession;
                    Response.Redirect("Home.aspx");
                }
                else
                {
                    messageSpan.Attributes.Add("class", "alert alert-error messageError");
                    messageSpan.InnerText = "Inicio de sesión inválida, favor de verificar. ";
                }

            }

            catch (Exception ex)
            {
                messageSpan.Attributes.Add("class", "alert alert-error messageError");
                // A service exception's message is appended to the fixed error text.
                messageSpan.InnerText = "Error: Inicio de sesión inválida, favor de verificar. " + ex.Message;
            }
            
        }

        /// <summary>
        /// Maps 1 to es-MX and 2 to en-US, and any other number keeps es-MX. The name and number
        /// are saved in the session and applied to the current thread.
        /// </summary>
        protected void createCulture(int languageID)
        {
            string culture = "es-MX";

            switch (languageID)
            {
                case 1:
                    culture = "es-MX";
                    break;
                case 2:
                    culture = "en-US";
                    break;
            }

            Session["culture"] = culture;
            Session["languageID"] = languageID;

            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture);

            base.InitializeCulture();
        }

        /// <summary>
        /// Applies the session's culture to the current thread, or es-MX when none is saved yet,
        /// which is the case on a plain first load.
        /// </summary>
        protected void LoadText()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Session["culture"] == null ? "es-MX" : Session["culture"].ToString());
            Thread.CurrentThread.CurrentCulture = new CultureInfo(Session["culture"] == null ? "es-MX" : Session["culture"].ToString());
        }


    }
}
