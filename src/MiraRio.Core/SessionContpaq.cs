/*
 * Login goes through LoginService, which forwards both calls to the ILoginService it was built
 * with. ContpaqLegacySessionProvider can sign in with credentials on a new SDK session, or wrap
 * the session already held by AddOpenCompaniesManager.AddInSession. In both cases IsValid comes
 * from the SDK's conexionActiva, and the SDK object is kept in LegacySession for the company and
 * journal-type providers.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using SDKCONTPAQNGLib;
using ConfigurationManagement;


using System.Web;

namespace MiraRio.Core
{
    public class LoginService: ILoginService
    {
        private readonly ILoginService autProvider;
        /// <summary>
        /// The provider passed in does all the work, so it must not be null.
        /// </summary>
        public LoginService( ILoginService autProvider )
        {
            this.autProvider = autProvider;
        }
        public Session DoLogin(string username, string password)
        {
          return autProvider.DoLogin(username, password);
        }

        public Session GetLogin()
        {
            return autProvider.GetLogin();
        }

    }

    public class ContpaqLegacySessionProvider: ILoginService
    {

        public Session DoLogin(string username, string password)
        {
            Session session = new Session();
            TSdkSesion oSesion = new TSdkSesion();
            // A Session is returned even when sign-in fails. Callers must check IsValid before
            // using LegacySession.
            oSesion.firmaUsuarioParams(username, password);
            session.IsValid = Convert.ToBoolean(oSesion.conexionActiva);
            session.Username = username;
            session.LegacySession = oSesion;
            return session;
        }

        public Session GetLogin()
        {
            Session session = new Session();
            // Reuses the shared add-in session rather than signing in. Username is left unset
            // here.
            TSdkSesion sesion = AddOpenCompaniesManager.AddInSession;
            session.IsValid = Convert.ToBoolean(sesion.conexionActiva);
            session.LegacySession = sesion;
            return session;
        }

    }
}
