/*
 * Hosts a page whose form holds an Ext.Net resource manager and an associate window control. The
 * code-behind does nothing on load, so all behaviour comes from the markup and that control.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using UtilsExtensions;
using DSLCommon;
using Ext.Net;
using SaciReferences.DigitalStorageServices;
using SaciReferences.ConfigurationServices;
using SaciEntities.Sessions.Etc;
using SaciReferencesDigitalStorage;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Web.Services;
using System.Web.Script.Serialization;

namespace HttpDefault.Add
{
    public partial class WrapAssociate : System.Web.UI.Page
    {
        
        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
    }
}
