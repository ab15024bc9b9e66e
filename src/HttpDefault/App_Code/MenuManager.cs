/*
 * Builds the list of TopMenu items for a page's top navigation bar from the requested menu name
 * and the current user's session. GetMainMenu reads the ObSession kept in HTTP session state and
 * fetches the matching remote session to learn the application type. It returns an empty list
 * unless the session holds the site feature. Items are appended in a fixed sequence: a brand item,
 * the entries for the named menu, then the right-aligned logout, user and company items. Admin
 * entries are gated again item by item through Security.IsAdmin, and MenuExtraParams only affects
 * the company item's JavaScript call.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;

#region SACI Namespaces
using SaciEntities.Sessions;
using SaciReferences.SessionsServices;
using SaciReferences.SecurityService;
using SaciEntities.Sessions.Etc;
using DSLCommon.Utilities;
using SaciReferences.DigitalStorageServices;
#endregion

namespace HttpDefault.App_Code
{
    /// <summary>
    /// Options for GetMainMenu; when none are passed, SetDefaultParams supplies an instance with
    /// Redirect false.
    /// </summary>
    [DataContract]
    public class MenuExtraParams
    {
        #region Properties
        /// <summary>
        /// Written as the lowercase literal true or false into the first argument of the company
        /// item's OpenCompany JavaScript call.
        /// </summary>
        [DataMember]
        public bool Redirect { get; set; }
        #endregion
    }


    #region MenuManager
    /// <summary>
    /// Keeps no state: every call reads HTTP session state and makes fresh service calls, so the
    /// result reflects permissions at the moment of the call.
    /// </summary>
    public class MenuManager
    {
        #region Public Methods
        /// <summary>
        /// Get Main Menu for the application
        /// </summary>
        /// <param name="menuName">Name of the control of the main menu</param>
        /// <returns>List of menu items</returns>
        public static List<TopMenu> GetMainMenu(string menuName, MenuExtraParams menuExtraParams = null)
        {
            // Stays empty and is returned as is when authorization fails, so the caller gets an
            // empty list rather than null.
            List<TopMenu> ItemList = new List<TopMenu>();

            // Null when no one has logged in. In that case obSession.Guid below throws inside the
            // try and the client is aborted. Authorize then returns false for the null session,
            // which yields an empty menu.
            ObSession obSession = (ObSession)HttpContext.Current.Session["ObSession"];

            //SesionServices
            SessionServicesClient iSS = new SessionServicesClient();

            //Get enum properties of the session
            var remoteSession = new SaciEntities.Sessions.Session() { aplication = new SaciEntities.Sessions.Aplication() };
            // Any failure of the remote lookup aborts the client instead of closing it.
            // remoteSession then keeps the placeholder created above, whose Aplication is
            // non-null.
            try
            { remoteSession = iSS.GetSession(new SaciEntities.Sessions.Session { guid = obSession.Guid }); iSS.Close(); }
            catch { iSS.Abort(); }
            // Security.Authorize checks only the site feature and ignores menuName, so every menu
            // name shares this one gate; admin-only entries are checked again below with IsAdmin.
            if (Security.Authorize(menuName, obSession))
            {
                // Must run before the company items below, which read menuExtraParams.Redirect and
                // would throw on a null parameter.
                SetDefaultParams(ref menuExtraParams);
                //  si no es una externalapp, mostrar logo de saci
                if (menuName != "ExternalApp")
                {
                    // "AdminCustomView" gets no brand item at all; every other name except
                    // "ExternalApp" gets the brand item with its three-link dropdown.
                    if (menuName != "AdminCustomView")
                    {
                        var logoSACIItems = new List<TopMenu>();
                        logoSACIItems.Add(new TopMenu() { Title = "ADD", Url = "HomeAdd.aspx" });
                        logoSACIItems.Add(new TopMenu() { Title = "Admin", Url = "HomeAdmin.aspx" });
                        logoSACIItems.Add(new TopMenu() { Title = "Inicio", Url = "Home.aspx" });
                        ItemList.Add(new TopMenu()
                        {
                            IsActive = true,
                            Title = "CONTPAQ i® ",
                            Url = "Home.aspx",
                            SubMenu = logoSACIItems,
                            IconCls = "icon-th-list"
                        });
                    }
                }
                else if (menuName == "ExternalApp")
                {
                    // External apps get the brand item without a dropdown and with "#" as its
                    // link.
                    ItemList.Add(new TopMenu()
                    {
                        IsActive = true,
                        Title = "CONTPAQ i® ",
                        Url = "#",
                        IconCls = "icon-th-list"
                    });
                }

                try
                {
                    // A name that matches no case adds no section items but still gets the
                    // user-area items below.
                    switch (menuName)
                    {
                        case "Saci":

                            #region SACI
                            //  Home
                            ItemList.Add(new TopMenu() { Title = "Saci", Url = "", IsActive = true });

                            List<TopMenu> pSubItems = new List<TopMenu>();
                            // When the application type is Comercial, the two upload entries and
                            // the reception settings entry are left out. The viewer and
                            // certificate entries are added for every type.
                            if (remoteSession.aplication.type != SaciEntities.Sessions.Type.Comercial)
                            {
                                pSubItems.Add(new TopMenu() { Title = "Cargar docs. Recibidos", Url = "AddUpload.aspx" });
                                pSubItems.Add(new TopMenu() { Title = "Cargar docs. Emitidos", Url = "AddUploadIssued.aspx" });
                            }
                            pSubItems.Add(new TopMenu() { Title = "Visor de Documentos", Url = "AddViewer.aspx" });
                            //  2015_04_04: Agregar sección de Certificado y Folios
                            pSubItems.Add(new TopMenu() { Title = "Certificados y Folios del SAT", Url = "CerList.aspx" });
                            if (remoteSession.aplication.type != SaciEntities.Sessions.Type.Comercial)
                            {
                                pSubItems.Add(new TopMenu() { Title = "Configuración ADD", Url = "ReceptionValidations.aspx" });
                            }
                            // Here the section entries are nested under one dropdown, while the
                            // "Add" case below adds the same entries flat at the top level.
                            ItemList.Add(new TopMenu() { Title = "ADD", Url = "#", SubMenu = pSubItems });

                            // A second feature check on each call; a non-admin simply doesn't get
                            // the administration link.
                            if (Security.IsAdmin(obSession))
                                ItemList.Add(new TopMenu() { Title = "Administración", Url = "HomeAdmin.aspx" });

                            break;
                        #endregion

                        case "Add":

                            #region ADD
                            ItemList.Add(new TopMenu() { Title = "ADD", Url = "", IsActive = true });

                            if (remoteSession.aplication.type != SaciEntities.Sessions.Type.Comercial)
                            {
                                ItemList.Add(new TopMenu() { Title = "Cargar docs. Recibidos", Url = "AddUpload.aspx" });
                                ItemList.Add(new TopMenu() { Title = "Cargar docs. Emitidos", Url = "AddUploadIssued.aspx" });
                            }

                            ItemList.Add(new TopMenu() { Title = "Visor de Documentos", Url = "AddViewer.aspx" });
                            //  2015_04_04: Agregar sección de Certificado y Folios
                            ItemList.Add(new TopMenu() { Title = "Certificados y Folios del SAT", Url = "CerList.aspx" });
                            if (remoteSession.aplication.type != SaciEntities.Sessions.Type.Comercial)
                            {
                                ItemList.Add(new TopMenu() { Title = "Configuración ADD", Url = "ReceptionValidations.aspx" });
                            }

                            break;
                        #endregion

                        case "Admin":

                            #region Administración
                            // Non-admins get no entries for this menu name, only the brand and
                            // user-area items.
                            if (Security.IsAdmin(obSession))
                            {
                                ItemList.Add(new TopMenu() { Title = "Administración", Url = "", IsActive = true });
                                ItemList.Add(new TopMenu() { Title = "Configuración", Url = "Admin.aspx" });
                            }
                            break;
                        #endregion

                        case "Admin-Config":

                            #region Configuración
                            if (Security.IsAdmin(obSession))
                            {
                                var subs = new List<TopMenu>();
                                subs.Add(new TopMenu() { Title = "Configuración", Url = "Admin.aspx" });
                                subs.Add(new TopMenu() { Title = "Sesiones", Url = "#" });
                                subs.Add(new TopMenu() { Title = "Seguridad", Url = "#" });

                                ItemList.Add(new TopMenu() { Title = "Administración", Url = "", IsActive = true, SubMenu = subs });
                                // Each entry opens a configuration panel through JavaScript rather
                                // than a URL. The argument passed to fnLoadConfig is fixed and
                                // does not change when the title is localized below.
                                List<TopMenu> srs = new List<TopMenu>()
                            {
                                { new TopMenu() { Title = "DigitalStorage", JSFunction = "admin.fnLoadConfig('DigitalStorage');"}},
                                { new TopMenu() { Title = "Fiscal", JSFunction = "admin.fnLoadConfig('Fiscal');"}},
                                { new TopMenu() { Title = "Delivery", JSFunction = "admin.fnLoadConfig('Delivery');"}},
                                { new TopMenu() { Title = "Reporting", JSFunction = "admin.fnLoadConfig('Reporting');"}},
                                { new TopMenu() { Title = "Saci", JSFunction = "admin.fnLoadConfig('Saci');"}},
                                { new TopMenu() { Title = "Comercial", JSFunction = "admin.fnLoadConfig('Adminpaq');"}},
                                { new TopMenu() { Title = "Seguridad", JSFunction = "admin.fnLoadConfig('Security');"}}
                            };

                                foreach (var item in srs)
                                {
                                    String localizedString = String.Empty;
                                    // A missing resource or a failed lookup is ignored, so one
                                    // absent key doesn't break the whole menu; the literal title
                                    // is kept instead.
                                    try
                                    {
                                        localizedString = (String)HttpContext.GetGlobalResourceObject("SiteResource", item.Title);
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    // Example: if the resource key "Fiscal" resolves to a
                                    // translated text, that text replaces the title; if it
                                    // resolves to null or empty, "Fiscal" stays.
                                    item.Title = String.IsNullOrEmpty(localizedString) ? item.Title : localizedString;
                                    ItemList.Add(item);
                                }
                            }
                            break;
                        #endregion

                        default:
                            break;
                    }

                    // This is always true here because Authorize already required a non-null
                    // session. The block builds the right-aligned user area: the exit or logout
                    // item, then the user name, then the company, appended in that order.
                    if (obSession != null)
                    {
                        TopMenu topMenuUser = new TopMenu();

                        topMenuUser.ExtraCls = "pull-right";
                        topMenuUser.Title = "";

                        #region Menú de Usuario (Cerrar Sesión)
                        string jsFunction = "";
                        string itemName = "";
                        // Regular pages get an untitled item whose one-entry dropdown calls
                        // site.LogOut(). External apps get a titled item that calls
                        // site.CloseApp() directly.
                        if (menuName != "ExternalApp")
                        {
                            jsFunction = "site.LogOut();";
                            itemName = "Cerrar Sesión";

                            var subsessionitem = new List<TopMenu>();
                            subsessionitem.Add(new TopMenu() { Title = itemName, JSFunction = jsFunction });

                            topMenuUser.SubMenu = subsessionitem;
                            ItemList.Add(topMenuUser);
                        }
                        else if (menuName == "ExternalApp")
                        {
                            jsFunction = "site.CloseApp();";
                            itemName = " Salir ";

                            topMenuUser.ExtraCls = "pull-right";
                            topMenuUser.Title = itemName;
                            topMenuUser.JSFunction = jsFunction;
                            topMenuUser.IconCls = "icon-remove";
                            ItemList.Add(topMenuUser);
                        }
                        #endregion

                        #region Menú de Usuario (Información de Usuario)
                        TopMenu topMenuInfo = new TopMenu();
                        topMenuInfo.ExtraCls = "pull-right";
                        topMenuInfo.IconCls = "icon-user";
                        topMenuInfo.Title = " " + obSession.User;
                        topMenuInfo.IsActive = true;

                        ItemList.Add(topMenuInfo);
                        #endregion

                        //  Lógica de despliegue de la sección de "Empresa"
                        bool licenseExists = true;
                        // licenseExists stays true only when remoteSession or its Aplication is
                        // null or the application type is Admin. For example, a Comercial type
                        // sets it false, which removes the company item's action below. The catch
                        // guards the property reads and leaves the true default on any exception.
                        try { if (remoteSession != null && remoteSession.aplication != null && remoteSession.aplication.type != SaciEntities.Sessions.Type.Admin) licenseExists = false; }
                        catch { }

                        #region 

                        // A non-empty GuidDSL on ControlTagSaci marks a company as already
                        // selected; without it the item offers to open one.
                        if (obSession.ControlTagSaci != null && !string.IsNullOrEmpty(obSession.ControlTagSaci.GuidDSL))
                        {
                            #region Empresa
                            TopMenu miTopMenuCompany = new TopMenu();
                            miTopMenuCompany.ExtraCls = "pull-right";
                            miTopMenuCompany.IconCls = "icon-briefcase";
                            miTopMenuCompany.Title = " " + obSession.Company;
                            miTopMenuCompany.IsActive = false;


                            // Example: an Admin-type session on a regular page passes both tests
                            // and gets a clickable company item. The same session on "ExternalApp"
                            // gets the company title with no action.
                            if ((remoteSession.aplication.type == SaciEntities.Sessions.Type.Comercial ||
                                menuName != "ExternalApp") && licenseExists)
                                miTopMenuCompany.JSFunction = "SACI.Site.OpenCompany(" + menuExtraParams.Redirect.ToString().ToLower() + ",'Cambiar Empresa');";
                            ItemList.Add(miTopMenuCompany);
                            #endregion
                        }
                        else
                        {
                            #region Abrir empresa: Si no se ha seleccionado empresa, aparece un cuadro diciendo que hay que seleccionar una
                            TopMenu miTopMenuCompany = new TopMenu();
                            miTopMenuCompany.ExtraCls = "pull-right";
                            miTopMenuCompany.IconCls = "icon-briefcase";
                            miTopMenuCompany.Title = " Abrir Empresa";
                            miTopMenuCompany.JSFunction = "SACI.Site.OpenCompany(" + menuExtraParams.Redirect.ToString().ToLower() + ",'Seleccionar Empresa');";
                            // With no company selected, external apps and sessions without a
                            // license get a plain notice with an empty action instead of the
                            // open-company call.
                            if (menuName == "ExternalApp" || !licenseExists)
                            {
                                miTopMenuCompany.Title = "Sin Empresa Seleccionada";
                                miTopMenuCompany.JSFunction = "";
                            }
                            miTopMenuCompany.IsActive = true;
                            ItemList.Add(miTopMenuCompany);
                            #endregion
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
            return ItemList;
        }

        /// <summary>
        /// Takes the parameter by ref so the caller's own variable is replaced when it is null; a
        /// non-null instance passes through untouched.
        /// </summary>
        private static void SetDefaultParams(ref MenuExtraParams menuExtraParams)
        {
            if (menuExtraParams == null)
            {
                menuExtraParams = new MenuExtraParams();
                menuExtraParams.Redirect = false;
            }
        }
        #endregion
    }
    #endregion
}
