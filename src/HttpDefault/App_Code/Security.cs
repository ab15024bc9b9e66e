using System;
using System.Web.UI;
using System.Net.Mail;

#region DSL Namespaces
using SaciEntities.Sessions;
using SaciReferences.SecurityService;
using SaciReferences.SessionsServices;
using DSLCommon.Utilities;
using SaciEntities.Sessions.Etc;
using System.Web;
#endregion

namespace HttpDefault.App_Code
{
    /// <summary>
    /// Class for security manage
    /// </summary>
    public class Security
    {
        public const string ADMIN_FEATURE = "C4E75A8F-A559-43B7-B3DF-D01D7D928D6D";
        public const string SACI_FEATURE = "1C9B43D0-2F2E-42CA-A6A1-E48FD9ABD41B";

        /// <summary>
        /// Method for validate the login in security services
        /// </summary>
        /// <returns>true if the login is correct or false</returns>
        public static bool ValidLogin()
        {
            bool result = false;
            try
            {
                ObSession session = (ObSession)HttpContext.Current.Session["ObSession"];
                if (session != null && !string.IsNullOrEmpty(session.Guid))
                {
                    SecurityServicesClient security = new SecurityServicesClient();
                    result = security.Authorize(session.Guid, new Guid(Security.SACI_FEATURE));
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Method for validate the login and company in security services and session services
        /// </summary>
        /// <returns>true if the login is correct or false</returns>
        public static bool ValidCompany()
        {
            bool result = false;
            try
            {
                ObSession session = (ObSession)HttpContext.Current.Session["ObSession"];
                if (session != null && session.ControlTagSaci != null && !string.IsNullOrEmpty(session.ControlTagSaci.GuidDSL))
                {
                    SessionServicesClient sessionClient = new SessionServicesClient();
                    var sessionResult = new SessionHandler().GetSession(sessionClient.GetValueObSession(new SaciEntities.Sessions.Session { guid = session.Guid }, "ObSession"));

                    if (sessionResult != null && sessionResult.ControlTagSaci != null && !string.IsNullOrEmpty(sessionResult.ControlTagSaci.GuidDSL))
                    {
                        result = true;
                        if (sessionResult.ControlTagSaci.Rfc != null)
                        {
                            sessionResult.ControlTagSaci.Rfc = sessionResult.ControlTagSaci.Rfc.Trim();
                        }
                        HttpContext.Current.Session["ObSession"] = sessionResult;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Method for validate the login and feature in security services
        /// </summary>
        /// <param name="idFeature">Feature a validate in security services</param>
        /// <returns>true if the feature is valid or false</returns>
        public static bool ValidLogin(string idFeature)
        {
            bool result = false;
            try
            {
                ObSession session = (ObSession)HttpContext.Current.Session["ObSession"];
                if (session != null && !string.IsNullOrEmpty(session.Guid))
                {
                    SecurityServicesClient security = new SecurityServicesClient();
                    try
                    {
                        result = security.Authorize(session.Guid, new Guid(idFeature));
                    }
                    catch (Exception)
                    {
                        result = false;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Method for validate if an user is admin
        /// </summary>
        /// <param name="session">Object session with user info</param>
        /// <returns>true if the is a user admin or false</returns>
        public static bool IsAdmin(ObSession session)
        {
            bool result = false;
            try
            {
                if (session != null && !string.IsNullOrEmpty(session.Guid))
                {
                    SecurityServicesClient security = new SecurityServicesClient();
                    try
                    {
                        result = security.Authorize(session.Guid, new Guid(Security.ADMIN_FEATURE));
                    }
                    catch (Exception)
                    {
                        result = false;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Method for validate if an user is admin
        /// </summary>
        /// <returns>true if the is a user admin or false</returns>
        public static bool IsAdmin()
        {
            bool result = false;
            try
            {
                ObSession session = (ObSession)HttpContext.Current.Session["ObSession"];
                if (session != null && !string.IsNullOrEmpty(session.Guid))
                {
                    SecurityServicesClient security = new SecurityServicesClient();
                    try
                    {
                        result = security.Authorize(session.Guid, new Guid(Security.ADMIN_FEATURE));
                    }
                    catch (Exception)
                    {
                        result = false;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Check if an user has Feature to access a Menu
        /// </summary>
        /// <param name="menuName"></param>
        /// <param name="obSession"></param>
        /// <returns>true if the session has the site's feature (the menus check the admin feature item by item) or false</returns>
        public static bool Authorize(string menuName, SaciEntities.Sessions.Etc.ObSession obSession)
        {
            bool result = false;
            if (obSession != null && !string.IsNullOrEmpty(obSession.Guid))
            {
                SecurityServicesClient security = new SecurityServicesClient();
                try
                {
                    result = security.Authorize(obSession.Guid, new Guid(Security.SACI_FEATURE));
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
