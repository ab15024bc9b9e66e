/*
 * Gathers the references of a set of documents from a digital storage service into a grid, lets
 * the user open one referenced file or remove selected references, and then tells the hosting page
 * to reload. The host calls SetDetails with the document guids and a flag value; both are kept in
 * Session under keys owned by this control, so the later direct events (refresh, view, delete) can
 * read them back on separate requests. InitValues empties the grid and fills a small store from
 * the flags, and the grid's refresh event then queries every stored guid and merges the results.
 * Each server handler re-reads ObSession from Session and sends the browser to the session error
 * page when it is absent.
 */
namespace HttpDefault.Add
{
    using System;
    using System.Linq;
    using System.Web.UI;

    using DSLCommon;
    using SaciEntities.Sessions.Etc;
    using Ext.Net;
    using Newtonsoft.Json;

    using System.Collections.Generic;
    using DSLCommon.Add;
    /// <summary>
    /// User Control that shows the documents associated to a set of documents.
    /// </summary>
    public class windowAssociatedDetail : System.Web.UI.UserControl
    {
        #region Members

        // Session properties
        private ObSession obSession;
        /// <summary>
        /// Session keys under which SetDetails keeps its arguments between requests; both carry the
        /// control's name as a prefix.
        /// </summary>
        private const string GUID_DOCUMENTS = "windowAssociatedDetail._guidDocuments";
        private const string ENABLE_REMOVE_ASOC = "windowAssociatedDetail.enableRemoveAsoc";

        protected Ext.Net.Store StoreAppType;
        /// <summary>
        /// Store of the flag options built by InitValues; it has the same name as the flag enum,
        /// which is why InitValues writes the enum members with their full namespace.
        /// </summary>
        protected Ext.Net.Store EnableRemoveAsoc;
        protected Ext.Net.Window window_AssociatedDetail;
        protected Ext.Net.Toolbar Toolbar1;
        protected Ext.Net.Button btn_delete_AssociatedDetail;
        protected Ext.Net.Button windowAssociatedDetail_btnViewDocument;
        protected Ext.Net.Button CancelButton;
        protected Ext.Net.TabPanel tbl_AssociatedDetail;
        protected Ext.Net.FormPanel pnl_AssociatedDetail;
        protected Ext.Net.GridPanel gridAssociatedDetail;
        protected Ext.Net.Store Store1;
        protected Ext.Net.RowSelectionModel RowSelectionModel1;
        protected Ext.Net.PagingToolbar PagingToolbar1;
        protected Ext.Net.Label Label1;
        protected Ext.Net.ToolbarSpacer ToolbarSpacer1;
        protected Ext.Net.ComboBox ComboBox1;
        #endregion

        #region Events

        /// <summary>
        /// Server event for Page_Load, used to check that the user session exists.
        /// </summary>
        /// <param name="sender">Allows sender the specific control that calls this event.</param>
        /// <param name="e">Arguments sent with this event.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user session, the request goes to the error page instead of running the
            // control.
            if (Session["ObSession"] == null)
            {
                Response.Redirect("~/sessionError.html");
                return;
            }

            // Session["ObSession"] can't be null to pass easily
            this.obSession = (ObSession)Session["ObSession"];
        }
        /// <summary>
        /// Raised by ReloadGridParent after a removal; it is invoked without a null check, so the
        /// host must subscribe before any removal is made.
        /// </summary>
        public delegate void ReloadGridFromParent();
        public event ReloadGridFromParent reloadgrid;
        #endregion

        #region Methods
        /// <summary>
        /// Entry point for the host: the guids and flags are stored in Session before the session
        /// check, then InitValues resets the window. The grid itself stays empty until its store
        /// asks for data through gridAssociatedDetail_RefreshData.
        /// </summary>
        public void SetDetails(List<string> guidDocuments, EnableRemoveAsoc enableRemoveAsoc)
        {
            this.obSession = (ObSession)Session["ObSession"];
            Session[GUID_DOCUMENTS] = guidDocuments;
            Session[ENABLE_REMOVE_ASOC] = enableRemoveAsoc;
            if (obSession != null)
            {
                this.InitValues();
            }
            else
            {
                Response.Redirect("~/sessionError.html");
            }
        }

        /// <summary>
        /// Method that reload grid in parent window.
        /// </summary>
        protected void ReloadGridParent()
        {
            // Queues the client-side reload of this grid first, then notifies the host so its own
            // grid reflects the removed references too.
            RemoteLoad();
            reloadgrid();
        }

        /// <summary>
        /// Method to show window.
        /// </summary>
        public void Show()
        {
            this.window_AssociatedDetail.Show();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The Values extra parameter is a JSON array of the selected rows. Each row's reference is
        /// removed through the storage service in turn; there is no rollback, so if one call fails,
        /// the earlier removals stay done and the error box is shown. An empty selection only shows
        /// an information message.
        /// </summary>
        protected void btnDeleteAssociatedDetail_Click(object sender, DirectEventArgs e)
        {
            SaciReferences.DigitalStorageServices.DigitalStorageClient digitalStorage = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
            this.obSession = (ObSession)Session["ObSession"];
            if (this.obSession != null)
            {
                try
                {
                    var associatedDocuments = JsonConvert.DeserializeObject<List<AssociatedDocument>>(e.ExtraParams["Values"]);
                    if (associatedDocuments.Count() > 0)
                    {
                        foreach (var associatedDocument in associatedDocuments)
                        {
                            digitalStorage.RemoveReference(
                                this.obSession.Guid,
                                associatedDocument.GuidDocument,
                                associatedDocument.GuidReference);
                        }

                        this.ReloadGridParent();
                    }
                    else
                    {
                        X.Msg.Show(new MessageBoxConfig
                        {
                            Title = "Información",
                            Message = "Es necesario seleccionar al menos un registro.",
                            Buttons = MessageBox.Button.OK,
                            Icon = MessageBox.Icon.INFO
                        });
                    }
                }
                catch (Exception ex)
                {
                    X.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = @"Tuvimos un problema. " + ex.Message,
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.ERROR
                    });
                }
            }
            else
            {
                Response.Redirect("~/sessionError.html");
            }
        }

        /// <summary>
        /// Opens a file for the first selected row only, even when several rows are selected. The
        /// file's local path comes from the delivery service and is handed to a client-side
        /// function.
        /// </summary>
        protected void GetDocumentOther(object sender, DirectEventArgs e)
        {
            SaciReferences.DigitalStorageServices.DigitalStorageClient digitalStorage = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
            this.obSession = (ObSession)Session["ObSession"];
            if (this.obSession != null)
            {
                try
                {
                    var associatedDocuments = JsonConvert.DeserializeObject<List<AssociatedDocument>>(e.ExtraParams["Values"]);
                    if (associatedDocuments.Count() > 0)
                    {
                        var deliveryServices = new SaciReferences.DeliveryServices.DeliveryClient();
                        var _guidDocuments = (List<string>)Session[GUID_DOCUMENTS];
                        var _guidDocument = associatedDocuments.First().GuidDocument;

                        // Picks which guid to open. Example: SetDetails received ["A"]; the
                        // selected row has GuidDocument "A", GuidReference "B" and the Operations
                        // type name, so "B" is opened. A row with GuidDocument "C", or with
                        // another type, opens its own GuidDocument.
                        if (associatedDocuments.First().ApplicationType ==
                            Enum.GetName(typeof(MetadataDocumentRefApplicationType), MetadataDocumentRefApplicationType.Operations) &&
                            _guidDocuments.Contains(associatedDocuments.First().GuidDocument))
                        {
                            _guidDocument = associatedDocuments.First().GuidReference;
                        }

                        var pathLocalTemp = deliveryServices.ViewFileExplorer(
                            this.obSession.Guid,
                            _guidDocument);

                        // The path is serialized with Json.NET so it arrives in the script as a
                        // quoted, escaped JavaScript string literal.
                        X.AddScript("windowAssociatedDetail_openFile(" + JsonConvert.SerializeObject(pathLocalTemp) + ");");
                    }
                    else
                    {
                        X.Msg.Show(new MessageBoxConfig
                        {
                            Title = "Información",
                            Message = "Es necesario seleccionar al menos un registro.",
                            Buttons = MessageBox.Button.OK,
                            Icon = MessageBox.Icon.INFO
                        });
                    }
                }
                catch (Exception ex)
                {
                    X.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = @"Tuvimos un problema. " + ex.Message,
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.ERROR
                    });
                }
            }
            else
            {
                Response.Redirect("~/sessionError.html");
            }
        }


        /// <summary>
        /// Store refresh handler: for each guid saved by SetDetails, it fetches the reference view
        /// JSON and appends its rows, keeping the order of the guids. The combined array is bound
        /// as one data set. SetDetails must have run first, since a missing guid list makes the
        /// foreach throw, and the catch rethrows unchanged.
        /// </summary>
        protected void gridAssociatedDetail_RefreshData(object sender, StoreRefreshDataEventArgs e)
        {
            try
            {
                SaciReferences.DigitalStorageServices.DigitalStorageClient digitalStorage = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
                List<object> all = new List<object>();
                this.obSession = (ObSession)Session["ObSession"];
                if (obSession != null)
                {
                    foreach (string _guidDocument in ((List<string>)Session[GUID_DOCUMENTS]))
                    {
                        List<object> data = JsonConvert.DeserializeObject<List<object>>(
                            digitalStorage.GetDocumentRefsView(obSession.Guid, _guidDocument).PVResultsJSON);

                        // Guids whose view is null or empty add nothing to the combined list.
                        if (data != null && data.Count() > 0)
                        {
                            all.AddRange(data.ToList());
                        }
                    }

                    this.Store1.DataSource = all.ToArray();
                    this.Store1.DataBind();
                }
                else
                {
                    Response.Redirect("~/sessionError.html");
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Only queues client script; the grid reload then reaches the server through the store's
        /// refresh event.
        /// </summary>
        public void RemoteLoad()
        {
            X.AddScript("remoteLoadAssociatedDetail();");
        }

        #endregion

        #region Auxiliar Methods

        /// <summary>
        /// Init all view values.
        /// </summary>
        protected void InitValues()
        {
            // Sets the window title and button text, builds the flag options, and empties the
            // grid.
            string title = "Expediente del Documento ";
            this.window_AssociatedDetail.Title = title;
            btn_delete_AssociatedDetail.Text = "Remover Asociación";

            List<object> optionsEnableRemoveAsoc = new List<object>();

            // Each set flag adds one row, in the order Add, Banks, Accounting. Example: a value of
            // Add|Accounting gives ("false","ADD") and ("false","Accounting"); a value with none
            // of these bits leaves the store empty.
            if (((EnableRemoveAsoc)Session[ENABLE_REMOVE_ASOC] & DSLCommon.Add.EnableRemoveAsoc.Add) == DSLCommon.Add.EnableRemoveAsoc.Add)
            {
                optionsEnableRemoveAsoc.Add(new object[] { "false", "ADD" });
            }

            if (((EnableRemoveAsoc)Session[ENABLE_REMOVE_ASOC] & DSLCommon.Add.EnableRemoveAsoc.Banks) == DSLCommon.Add.EnableRemoveAsoc.Banks)
            {
                optionsEnableRemoveAsoc.Add(new object[] { "false", "Banks" });
            }

            if (((EnableRemoveAsoc)Session[ENABLE_REMOVE_ASOC] & DSLCommon.Add.EnableRemoveAsoc.Accounting) == DSLCommon.Add.EnableRemoveAsoc.Accounting)
            {
                optionsEnableRemoveAsoc.Add(new object[] { "false", "Accounting" });
            }

            this.EnableRemoveAsoc.DataSource = optionsEnableRemoveAsoc;
            this.EnableRemoveAsoc.DataBind();

            // Binding an empty list makes the grid show no rows until its refresh event loads the
            // current guid set.
            this.Store1.DataSource = new List<object>();
            this.Store1.DataBind();
        }

        #endregion
    }

    /// <summary>
    /// Shape of one selected grid row as posted in the Values JSON; Json.NET maps the row fields
    /// onto these properties by name.
    /// </summary>
    public class AssociatedDocument
    {

        public string GuidDocument { get; set; }
        public string GuidReference { get; set; }
        public string ApplicationType { get; set; }

        public string Comment { get; set; }
    }
}
