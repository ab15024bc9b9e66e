/*
 * Home page that accepts a session handed over through a guidSession parameter. When that
 * parameter arrives and the local session is missing or invalid, the page authorizes the
 * identifier and rebuilds an ObSession from the remote session store. It fills in company and Rfc
 * from the digital storage index that matches the session's GuidDSL, then saves the object both
 * remotely and in the HTTP session. Afterwards it reads the remote application type to hide the
 * upload and configuration menus for satellite applications. It checks the login last.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using SaciEntities.Sessions.Etc;
using SaciReferences.DigitalStorageServices;
using SaciReferences.SessionsServices;
using SaciReferences.SecurityService;
using SaciEntities.Sessions;

using System.Linq;

namespace HttpDefault.App
{
    public partial class HomeAdd : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string guidSess = Request["guidSession"] == null ? "" : Request["guidSession"];
            ISessionServices sessionService = new SessionServicesClient();
            //This code is for do the session of exttust from the HomeAdd presentation.
            if ( !string.IsNullOrEmpty(guidSess))
            {
                try
                {
                    // An existing valid local session is kept, so the hand-over work runs only
                    // when it is needed.
                    if (Session["ObSession"] == null || !HttpDefault.App_Code.Security.ValidLogin())
                    {
                        // First validate the session and save in the session var.
                        ISecurityServices SecClient = new SecurityServicesClient();

                        try
                        {
                            SecClient.Authorize(guidSess, new Guid(("00000000-0000-0000-0000-000000000000")));
                        }
                        catch
                        {
                            // A failed authorization ends the request with a redirect to the
                            // logout page.
                            Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
                        }
                        // Initialize a ObSession var.
                        ObSession obSession = new ObSession();

                        // Get All info session.
                        SaciEntities.Sessions.Session session = sessionService.GetSession(new Session { guid = guidSess });
                        // Try to get a value of Name session, this name is the UserName
                        try
                        {
                            // A stored ObSession is preferred. If reading it fails, a new one is
                            // built from the remote user name and the given identifier.
                            obSession = sessionService.GetValueObSession(new Session { guid = guidSess }, "ObSession");
                        }
                        catch (Exception)
                        {
                            obSession = new ObSession { User = session.user.name, ControlTagSaci = new ControlTagSaci() };
                            obSession.Guid = guidSess;
                        }

                        // Get a Company rfc with the guidDSL
                        DigitalStorageClient tiCompaniesClient = new DigitalStorageClient();
                        IndexInfoNumber infoNumbers = tiCompaniesClient.GetIndexInfosNumber(false);

                        // The index whose name equals the session's GuidDSL is used. If none
                        // matches, company and Rfc keep their current values.
                        Index indice = infoNumbers.ListIndexDirectory.Where(p => p.name == obSession.ControlTagSaci.GuidDSL).FirstOrDefault();

                        // Check if the rfc is exists in the index directory.
                        if (indice != null && !string.IsNullOrEmpty(indice.name) && indice.securityMembers.Length > 0)
                        {
                            // Company comes from the first security member's first tag, and Rfc
                            // from its second. That member must therefore carry at least two tags.
                            obSession.Company = indice.securityMembers[0].member.MemberTags[0].text;
                            obSession.ControlTagSaci.Rfc = indice.securityMembers[0].member.MemberTags[1].text;
                        }

                        // Set a varSession with the obSession inicialized.
                        sessionService.SetValueObSession(session, "ObSession", obSession);
                        Session["ObSession"] = obSession;
                    }
                }
                catch { }
            }

            ObSession currentObSession = (ObSession)Session["ObSession"];

            // Starts with an empty application, so a failed lookup, including one with no
            // ObSession, still leaves an object to test below.
            Session remoteSession = new Session { aplication = new Aplication()};
            try
            {
                remoteSession = sessionService.GetSession(new Session { guid = currentObSession.Guid });
            }
            catch
            {
            }

            if (remoteSession.aplication.type == SaciEntities.Sessions.Type.Satellite)
            {
                MnuCarga.Visible = false;
                MnuConfig.Visible = false;
            }
            
            // Checked after the menus are set. An invalid login is redirected to the logout page.
            if (!HttpDefault.App_Code.Security.ValidLogin())
            {
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
            }
        }
    }
}
