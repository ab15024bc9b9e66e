/*
 * Runs a popup window that edits one application metadata field for one or more stored documents
 * through the digital storage service. A parent calls SetDetails, which stores the metadata type
 * and document ids in session state and fills the window, and then calls Show. The later save and
 * delete handlers read those session entries back, so they only work after SetDetails has run in
 * the same session. The field appears as a free text box or as a combo box, depending on the
 * metadata type and on whether one or several documents are selected. After a save or delete, the
 * reloadgrid event is raised so the parent can refresh its grid.
 */
using DSLCommon;
using Ext.Net;
using SaciEntities.Sessions.Etc;
using SaciReferences.ConfigurationServices;
using SaciReferences.DigitalStorageServices;
using SaciReferencesDigitalStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MetadataAppType = DSLCommon.MetadataAppType;

namespace HttpDefault.Add
{
    public partial class windowReferenceApp : System.Web.UI.UserControl
    {
        /// <summary>
        /// Signature of the callback the parent page attaches through reloadgrid so it can refresh
        /// its grid after this window changes metadata.
        /// </summary>
        public delegate void ReloadGridFromParent();

        /// <summary>
        /// Session key holding the metadata type chosen in SetDetails; SaveDetail,
        /// btnDeleteDetail_Click and InitValues unbox it, so a missing entry makes those casts
        /// throw.
        /// </summary>
        private const string APP_TYPE = "windowReferenceApp._appType";
        /// <summary>
        /// Session key holding the list of document ids from SetDetails; every save or delete loops
        /// over this list, one service call per id.
        /// </summary>
        private const string GUID_DOCUMENTS = "windowReferenceApp._guidDocuments";

        /// <summary>
        /// Cached session object; each handler re-reads it from Session["ObSession"] rather than
        /// trusting the value set in Page_Load.
        /// </summary>
        private ObSession obSession;

        /// <summary>
        /// Raised through ReloadGridParent after a save or delete has finished its service calls.
        /// </summary>
        public event ReloadGridFromParent reloadgrid;


        /// <summary>
        /// Sends the user to the session error page whenever the shared ObSession entry is absent,
        /// before any direct event handler runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ObSession"] == null)
            {
                Response.Redirect("../sessionError.html");
                return;
            }

            this.obSession = (ObSession)Session["ObSession"];
        }

        protected void ReloadGridParent()
        {
            // Invokes the parent's subscribed handler directly.
            reloadgrid();
        }

        public void Show()
        {
            this.window_ReferenceApp.Show();
        }

        /// <summary>
        /// Entry point for the parent: records the type and ids in session so the direct events of
        /// later requests can see them, then builds the controls for this type.
        /// </summary>
        public void SetDetails(List<string> guidDocuments, MetadataAppType metadataType)
        {
            Session[APP_TYPE] = metadataType;

            obSession = (ObSession)Session["ObSession"];
            // Stored before InitValues runs, because InitValues reads the type back from
            // Session[APP_TYPE] rather than from its parameter.
            Session[GUID_DOCUMENTS] = guidDocuments;

            if (obSession != null)
            {
                InitValues(metadataType, guidDocuments, obSession);
            }
            else
            {
                Response.Redirect("../sessionError.html");
                return;
            }
        }

        protected void SaveDetail(object sender, DirectEventArgs e)
        {
            DigitalStorageClient digitalClient = new DigitalStorageClient();
            obSession = (ObSession)Session["ObSession"];
            // Converts the local enum to the service enum by member name; Enum.Parse throws if the
            // service enum has no member with that name.
            SaciReferences.DigitalStorageServices.MetadataAppType appType = (SaciReferences.DigitalStorageServices.MetadataAppType)Enum.Parse(typeof(SaciReferences.DigitalStorageServices.MetadataAppType), ((MetadataAppType)Session[APP_TYPE]).ToString());

            string txtMetadataApp;
            if (obSession != null)
            {
                List<string> guidDocuments = (List<string>)Session[GUID_DOCUMENTS];

                // Picks where the new value comes from: combo-based types post it as the
                // NoPaymentStatus extra parameter, a responsible user picked from the list
                // (txt_AddResp "0") is read from the combo, and any other case, including a new
                // responsible typed after AddResponsable, comes from the ReferenceApp parameter.
                if ((MetadataAppType)Session[APP_TYPE] == MetadataAppType.NoPaymentReason
                    || (MetadataAppType)Session[APP_TYPE] == MetadataAppType.Procesos)
                {
                    txtMetadataApp = e.ExtraParams["NoPaymentStatus"];
                }
                else if ((MetadataAppType)Session[APP_TYPE] == MetadataAppType.UsuarioResponsable && txt_AddResp.Text == "0")
                {
                    txtMetadataApp = cmb_NoPaymentStatus.Value.ToString();
                }
                else
                {
                    txtMetadataApp = e.ExtraParams["ReferenceApp"];
                }

                // An empty value means clear: the metadata is removed from every selected document
                // instead of being set to an empty string.
                if (txtMetadataApp != string.Empty)
                {
                    foreach (string guidDocument in guidDocuments)
                    {
                        digitalClient.SetMetadataApp(obSession.Guid, guidDocument, appType, txtMetadataApp);
                    }
                }
                else
                {
                    foreach (string guidDocument in guidDocuments)
                    {
                        digitalClient.RemoveMetadataApp(obSession.Guid, guidDocument, appType);
                    }
                }

                // The grid refresh happens before the window is hidden, and only when the session
                // was present.
                ReloadGridParent();
            }
            else
            {
                Response.Redirect("../sessionError.html");
                return;
            }

            this.window_ReferenceApp.Hide();
        }

        /// <summary>
        /// Switches the window from choosing an existing responsible user to typing a new one, and
        /// sets txt_AddResp to "1" so SaveDetail reads the ReferenceApp parameter instead of the
        /// combo.
        /// </summary>
        protected void AddResponsable(object sender, DirectEventArgs e)
        {
            cmb_NoPaymentStatus.Hidden = true;
            txt_ReferenceApp.Hidden = false;
            txt_ReferenceApp.Text = "";
            lnkBtn_AddResponsable.Hidden = true;
            // Save and delete start disabled in this mode; nothing in this class enables them
            // again.
            this.SaveButton.Enabled = false;
            this.btn_delete_ReferenceApp.Enabled = false;
            txt_AddResp.Text = "1";
            lblNota.Hidden = true;
        }

        /// <summary>
        /// Removes the metadata of the session's type from every document in the session list,
        /// whatever the current field value is.
        /// </summary>
        protected void btnDeleteDetail_Click(object sender, DirectEventArgs e)
        {
            DigitalStorageClient digitalClient = new DigitalStorageClient();

            int metadataAppType;
            int.TryParse(e.ExtraParams["metadataAppType"], out metadataAppType);

            // The type comes from session state, not from the posted metadataAppType parameter
            // parsed just above.
            SaciReferences.DigitalStorageServices.MetadataAppType appType = (SaciReferences.DigitalStorageServices.MetadataAppType)Enum.Parse(typeof(SaciReferences.DigitalStorageServices.MetadataAppType), ((MetadataAppType)Session[APP_TYPE]).ToString());
            
            obSession = (ObSession)Session["ObSession"];

            if (obSession != null)
            {
                List<string> guidDocuments = (List<string>)Session[GUID_DOCUMENTS];

                foreach (string guidDocument in guidDocuments)
                {
                    digitalClient.RemoveMetadataApp(obSession.Guid, guidDocument, appType);
                }

                ReloadGridParent();

            }
            else
            {
                Response.Redirect("../sessionError.html");
                return;
            }

            this.window_ReferenceApp.Hide();
        }

        /// <summary>
        /// Builds the window for the stored type. Its title, field label and button captions all
        /// use the SiteResource global resource whose key is the enum name, for example "Guardar X"
        /// and "Eliminar X" when the resource text is X.
        /// </summary>
        protected void InitValues(MetadataAppType appType, List<string> guidDocuments, ObSession obSession)
        {
            DigitalStorageClient client = new DigitalStorageClient();
            Type type = typeof(SaciReferences.DigitalStorageServices.MetadataAppType);
            SaciReferences.DigitalStorageServices.MetadataAppType appTypeRef = (SaciReferences.DigitalStorageServices.MetadataAppType)Enum.Parse(type, ((MetadataAppType)Session[APP_TYPE]).ToString());
            string txtReferenceAppLabel = (string)HttpContext.GetGlobalResourceObject("SiteResource", ((MetadataAppType)Session[APP_TYPE]).ToString());

            this.window_ReferenceApp.Title = txtReferenceAppLabel;
            this.txt_ReferenceApp.FieldLabel = txtReferenceAppLabel;

            // Resets the add-responsible link and the txt_AddResp flag on every call, so a mode
            // switched on by AddResponsable earlier does not carry over.
            lnkBtn_AddResponsable.Hidden = true;
            txt_AddResp.Text = "0";

            lblNota.Hidden = true;

            // With exactly one document, the stored value is fetched and preselected. With
            // several, nothing is preselected because the documents may hold different values.
            if (guidDocuments.Count == 1)
            {

                this.SaveButton.Text = "Guardar " + txtReferenceAppLabel;
                this.btn_delete_ReferenceApp.Text = "Eliminar " + txtReferenceAppLabel;

                string metadataValue = client.GetMetadataApp(obSession.Guid, guidDocuments.First(), appTypeRef);

                if ((MetadataAppType)Session[APP_TYPE] == MetadataAppType.NoPaymentReason)
                {
                    cmb_NoPaymentStatus.Editable = false;
                    cmb_NoPaymentStatus.Hidden = false;
                    txt_ReferenceApp.Hidden = true;
                    // Each store row is a one-element object array, so the store receives a
                    // single-column list of enum names.
                    List<object> array = new List<object>();
                    foreach (var item in Enum.GetNames(typeof(NoPaymentStatus)))
                    {
                        array.Add(new object[] { item });
                    }

                    StoreNoPayment.DataSource = array;
                    StoreNoPayment.DataBind();
                    
                    cmb_NoPaymentStatus.SelectedItem.Value = metadataValue;
                }
                else if ((MetadataAppType)Session[APP_TYPE] == MetadataAppType.Procesos)
                {
                    // Process names come from the DigitalStorage/AppSettings/Procesos
                    // configuration value, separated by '|'. For example, "A||B|" gives rows "",
                    // "A", "B", since empty pieces are skipped and a blank first row is always
                    // added. If the setting is empty, three built-in names are used instead.
                    var param = (string)(new ConfigurationClient().GetValue("DigitalStorage", "AppSettings", "Procesos"));

                    cmb_NoPaymentStatus.EmptyText = "";
                    cmb_NoPaymentStatus.Hidden = false;
                    txt_ReferenceApp.Hidden = true;
                    this.cmb_NoPaymentStatus.Items.Clear();
                    this.cmb_NoPaymentStatus.FieldLabel = "Proceso";
                    cmb_NoPaymentStatus.Editable = false;
                    List<object> array = new List<object>();
                    // The leading blank row lets the user select an empty value, which SaveDetail
                    // treats as removal.
                    array.Add(new object[] { "" });
                    if (string.IsNullOrEmpty(param))
                    {
                        array.Add(new object[] { "Compras" });
                        array.Add(new object[] { "Gastos" });
                        array.Add(new object[] { "Gastos fijos" });
                    }
                    else
                    {
                        var procesos = param.Split('|');
                        foreach (var proc in procesos)
                        {
                            if (!string.IsNullOrEmpty(proc))
                            {
                                array.Add(new object[] { proc });
                            }
                        }
                    }

                    StoreNoPayment.DataSource = array;
                    StoreNoPayment.DataBind();

                    cmb_NoPaymentStatus.SelectedItem.Value = metadataValue;
                }
                else if ((MetadataAppType)Session[APP_TYPE] == MetadataAppType.UsuarioResponsable)
                {
                    // Responsible users are offered from the service list for this session, and
                    // the combo is editable. The note and the add link are shown only in this
                    // case.
                    lblNota.Hidden = false;
                    cmb_NoPaymentStatus.EmptyText = "";
                    cmb_NoPaymentStatus.Hidden = false;                    
                    txt_ReferenceApp.Hidden = true;                   
                    this.cmb_NoPaymentStatus.Items.Clear();
                    this.cmb_NoPaymentStatus.FieldLabel = "Usuario Responsable";
                    cmb_NoPaymentStatus.EmptyText = "";

                    lnkBtn_AddResponsable.Hidden = false;
                    cmb_NoPaymentStatus.Editable = true;
                    string[] arrayResponsables = client.GetUsuariosResponsables(obSession.Guid, 0);
                    List<object> array = new List<object>();
                    array.Add(new object[] { "" });
                    foreach (var item in arrayResponsables)
                    {
                        if (!string.IsNullOrEmpty(item) && !string.IsNullOrEmpty(item))
                        {
                            array.Add(new object[] { item });
                        }
                    }
                   
                    StoreNoPayment.DataSource = array;
                    StoreNoPayment.DataBind();

                    cmb_NoPaymentStatus.SelectedItem.Value = metadataValue;
                }
                else
                {
                    // Any other type uses the plain text box, filled with the document's current
                    // value.
                    cmb_NoPaymentStatus.Hidden = true;
                    txt_ReferenceApp.Hidden = false;
                    this.txt_ReferenceApp.Text = metadataValue;
                }
            }
            else
            {
                this.SaveButton.Text = "Guardar " + txtReferenceAppLabel;
                this.btn_delete_ReferenceApp.Text = "Eliminar " + txtReferenceAppLabel;


                // For several documents, the Normal status is left out of the choices and the
                // selection starts blank.
                if ((MetadataAppType)Session[APP_TYPE] == MetadataAppType.NoPaymentReason)
                {
                    cmb_NoPaymentStatus.Hidden = false;
                    txt_ReferenceApp.Hidden = true;
                    List<object> array = new List<object>();
                    foreach (var item in Enum.GetNames(typeof(NoPaymentStatus)))
                    {
                        if (item != NoPaymentStatus.Normal.ToString())
                        {
                            array.Add(new object[] { item });
                        }
                    }

                    StoreNoPayment.DataSource = array;
                    StoreNoPayment.DataBind();
                    cmb_NoPaymentStatus.SelectedItem.Value = "";
                }
                else if((MetadataAppType)Session[APP_TYPE] == MetadataAppType.Procesos)
                {
                    var param = (string)(new ConfigurationClient().GetValue("DigitalStorage", "AppSettings", "Procesos"));

                    cmb_NoPaymentStatus.EmptyText = "";
                    cmb_NoPaymentStatus.Hidden = false;
                    txt_ReferenceApp.Hidden = true;
                    this.cmb_NoPaymentStatus.Items.Clear();
                    this.cmb_NoPaymentStatus.FieldLabel = "Proceso";
                    List<object> array = new List<object>();
                    array.Add(new object[] { "" });
                    if (string.IsNullOrEmpty(param))
                    {
                        array.Add(new object[] { "Compras" });
                        array.Add(new object[] { "Gastos" });
                        array.Add(new object[] { "Gastos fijos" });
                    }
                    else
                    {
                        var procesos = param.Split('|');
                        foreach (var proc in procesos)
                        {
                            if (!string.IsNullOrEmpty(proc))
                            {
                                array.Add(new object[] { proc });
                            }
                        }
                    }

                    StoreNoPayment.DataSource = array;
                    StoreNoPayment.DataBind();
                }
                else if ((MetadataAppType)Session[APP_TYPE] == MetadataAppType.UsuarioResponsable)
                {
                    cmb_NoPaymentStatus.EmptyText = "";
                    cmb_NoPaymentStatus.Hidden = false;
                    txt_ReferenceApp.Hidden = true;
                    this.cmb_NoPaymentStatus.Items.Clear();
                    this.cmb_NoPaymentStatus.FieldLabel = "Usuario Responsable";
                    cmb_NoPaymentStatus.EmptyText = "";
                    lnkBtn_AddResponsable.Hidden = false;

                    // Asks the service for usuarioresponsable values found in documents whose
                    // timeStamp lies between the ticks of today's date one month ago and the ticks
                    // of now, so the list is built from recent documents rather than from
                    // GetUsuariosResponsables.
                    string query = "\"timeStamp:[{0} TO {1}]\" ";
                    var today = DateTime.Today;
                    query = string.Format(query, today.AddMonths(-1).Ticks, DateTime.Now.Ticks)+ "\"usuarioresponsable:[0 TO z{]*\"";
                    var arrayResponsables = client.GetDocFieldsInPeriod(obSession.Guid, "usuarioresponsable", query,0,100);
                    List<object> array = new List<object>();
                    array.Add(new object[] { "" });
                    foreach (var item in arrayResponsables)
                    {
                        if (!string.IsNullOrEmpty(item) && !string.IsNullOrEmpty(item))
                        {
                            array.Add(new object[] { item });
                        }
                    }

                    StoreNoPayment.DataSource = array;
                    StoreNoPayment.DataBind();
                }
                else
                {
                    // Several documents of a text-based type start with an empty box, so saving
                    // without typing removes the value from all of them.
                    cmb_NoPaymentStatus.Hidden = true;
                    txt_ReferenceApp.Hidden = false;
                    this.txt_ReferenceApp.Text = "";
                }
            }
        }
    }
}
