/*
 * Sets up the viewer's ASP.NET session from a guidSession value and sends sessions of any other
 * application type to HomeAdd.aspx. When an ObSession exists and the login is valid, only the
 * application type is checked. Otherwise the guid is authorized and the stored ObSession is
 * loaded, or a minimal one is built from the session's user. Company and Rfc are filled from the
 * digital storage index, and the result is written both to the session service and to the ASP.NET
 * session. Without a guid, or when a step throws, the page falls through to the login and company
 * checks.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using SaciEntities.Sessions.Etc;
using SaciReferences.SessionsServices;
using SaciReferences.SecurityService;
using SaciReferences.DigitalStorageServices;
using HttpDefault.App_Code;

namespace HttpDefault.App
{
    public class AddViewer : Page
    {
        private ObSession obSession;
        protected HtmlGenericControl frmVisor;

        protected void Page_Load(object sender, EventArgs e)
        {
            string guidSession = Request["guidSession"] ?? "";
            if (!string.IsNullOrEmpty(guidSession))
            {
                try
                {
                    ISessionServices sessionServices = new SessionServicesClient();
                    SaciEntities.Sessions.Session session;
                    // Fast path: an existing, logged-in ASP.NET session skips authorization and
                    // reloading.
                    if (Session["ObSession"] != null && Security.ValidLogin())
                    {
                        session = sessionServices.GetSession(new SaciEntities.Sessions.Session { guid = guidSession });
                        if (session.aplication.type != SaciEntities.Sessions.Type.Viewer)
                        {
                            Response.Redirect("HomeAdd.aspx");
                        }
                        else
                        {
                            // Returning here also skips the login and company checks at the end of
                            // the method.
                            return;
                        }
                    }

                    SecurityServicesClient securityClient = new SecurityServicesClient();
                    try
                    {
                        securityClient.Authorize(guidSession, new Guid("00000000-0000-0000-0000-000000000000"));
                    }
                    catch
                    {
                        // A failed authorization redirects to Logout.aspx, which ends the request,
                        // so nothing below runs for it.
                        Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
                    }

                    ObSession sessionData;
                    session = sessionServices.GetSession(new SaciEntities.Sessions.Session { guid = guidSession });
                    try
                    {
                        sessionData = sessionServices.GetValueObSession(new SaciEntities.Sessions.Session { guid = guidSession }, "ObSession");
                    }
                    catch
                    {
                        // When no ObSession is stored for the guid, a minimal one is built with
                        // the session's user name, an empty ControlTagSaci and the guid. Later
                        // steps then have non-null objects to work with.
                        sessionData = new ObSession { User = session.user.name, ControlTagSaci = new ControlTagSaci() };
                        sessionData.Guid = guidSession;
                    }

                    Index index = new DigitalStorageClient().GetIndexInfo(sessionData.ControlTagSaci.GuidDSL);
                    // Company and Rfc are copied only when the index has a name and a non-null
                    // first security member. They come from MemberTags positions 0 and 1.
                    if (index != null && !string.IsNullOrEmpty(index.name) && index.securityMembers.Length != 0 && index.securityMembers[0].member != null)
                    {
                        sessionData.Company = index.securityMembers[0].member.MemberTags[0].text;
                        sessionData.ControlTagSaci.Rfc = index.securityMembers[0].member.MemberTags[1].text;
                    }

                    // The updated ObSession is saved to the session service and mirrored in the
                    // ASP.NET session, so the fast path above applies on later requests.
                    sessionServices.SetValueObSession(session, "ObSession", sessionData);
                    Session["ObSession"] = sessionData;
                    if (session.aplication.type != SaciEntities.Sessions.Type.Viewer)
                    {
                        Response.Redirect("HomeAdd.aspx");
                    }
                    else
                    {
                        return;
                    }
                }
                catch
                {
                }
            }

            // Reached without a guid, or after any exception in the block above, which is
            // swallowed. Both cases end in the standard login and company checks.
            if (!Security.ValidLogin())
            {
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
            }
            if (!Security.ValidCompany())
            {
                // With no company, the frame's src is dropped and the company selection dialog is
                // opened on the client.
                frmVisor.Attributes.Remove("src");
                ClientScript.RegisterStartupScript(this.GetType(), "script", "<script type=\"text/javascript\">SACI.Site.OpenCompany(true, 'Seleccionar Empresa',true);</script>");
            }
        }
    }
}
