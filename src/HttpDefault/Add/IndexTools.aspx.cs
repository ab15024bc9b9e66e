/*
 * Lets client script start a reindex of one digital storage item and then poll its status.
 * Page_Load sends visitors without a valid login to the root page. The static page methods check
 * the login themselves, because page methods are called without running Page_Load.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml.Serialization;
using System.Web.Services;
using System.Runtime.Serialization.Json;

using SaciReferences.DigitalStorageServices;

namespace HttpDefault.Add
{
    public partial class IndexTools : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!HttpDefault.App_Code.Security.ValidLogin())
                Response.Redirect(this.Page.ResolveUrl("~/Default.aspx"));
        }

        [WebMethod]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static void ReIndex(string guid)
        {
            if (!HttpDefault.App_Code.Security.ValidLogin())
                throw new HttpException("Su sesion ha caducado.");
            try
            {
                // An empty identifier returns without contacting storage. A null identifier fails
                // this test and continues to the client.
                if (guid == string.Empty)
                {
                    return;
                }

                DigitalStorageClient storageClient = new DigitalStorageClient();
                storageClient.Reindex(guid);

            }
            catch (Exception ex)
            {
                // Any failure, including the storage call, reaches the caller as an HttpException
                // that carries only the original message.
                throw new HttpException(ex.Message);
            }
        }

        [WebMethod]
        [System.Web.Script.Services.ScriptMethod(ResponseFormat = System.Web.Script.Services.ResponseFormat.Json)]
        public static string getReIndexStatus()
        {
            if (!HttpDefault.App_Code.Security.ValidLogin())
                throw new HttpException("Su sesion ha caducado.");
            DigitalStorageClient storageClient = new DigitalStorageClient();
            return storageClient.getReindexStatus();
        }
    }
}
