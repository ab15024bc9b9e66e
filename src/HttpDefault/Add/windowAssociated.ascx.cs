/*
 * User control whose window links a set of documents to one reference document in digital storage,
 * then asks its host to refresh a grid. SetDetails records the reference identifier, application
 * type and document identifiers in dataOfWindowAssociated and fills the window's controls. It then
 * stores the struct in the HTTP session under DATA_WINDOW_ASSOCIATED and saves at once through
 * SaveDetailDirect. SaveDetail, a direct event handler, repeats the save using the description and
 * type sent with the event. Both save paths read the struct back from the session, so SetDetails
 * must run first. Both raise reloadgrid, so the host must subscribe to it.
 */
using Ext.Net;
using SaciEntities.Sessions.Etc;
using SaciReferences.DigitalStorageServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace HttpDefault.Add
{
    public partial class windowAssociated : System.Web.UI.UserControl
    {
        #region Declaracion de variables

        /// <summary>
        /// Re-read from the HTTP session at each entry point, since a user control instance lives
        /// for a single request.
        /// </summary>
        private ObSession obSession;
        /// <summary>
        /// Field values do not survive between requests. SetDetails copies the struct into the
        /// session, and the save methods read it back.
        /// </summary>
        public WindowAssociatedData dataOfWindowAssociated;
        /// <summary>
        /// Session key that holds the struct between SetDetails and a later save.
        /// </summary>
        private const string DATA_WINDOW_ASSOCIATED = "dataOfWindowAssociated";

        #endregion

        #region methods

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session object the control redirects to the session error page before any
            // control is used.
            if (Session["ObSession"] == null)
            {
                Response.Redirect("~/sessionError.html");
                return;
            }

            obSession = (ObSession)Session["ObSession"];
        }

        /// <summary>
        /// A value type, so the session holds a boxed copy. Later changes to the field are not seen
        /// through the session until the struct is stored again.
        /// </summary>
        public struct WindowAssociatedData
        {
            public string _guidReference;
            public List<string> _guidDocuments;
            public MetadataDocumentRefApplicationType _refApplicationType;

        }

        /// <summary>
        /// Raises reloadgrid so the host reloads its grid. The host must subscribe before any save,
        /// because invoking an event that has no handlers throws.
        /// </summary>
        protected void ReloadGridParent()
        {
            reloadgrid();
        }

        public void Show()
        { }

        /// <summary>
        /// refApplicationType must parse as a MetadataDocumentRefApplicationType, since Enum.Parse
        /// throws otherwise. The same string is parsed again in SaveDetailDirect.
        /// </summary>
        public void SetDetails(List<string> guidDocuments, string description, string guidReference, string refApplicationType)
        {
            dataOfWindowAssociated._guidReference = guidReference;
            obSession = (ObSession)Session["ObSession"];
            dataOfWindowAssociated._refApplicationType =  (MetadataDocumentRefApplicationType)Enum.Parse(typeof(MetadataDocumentRefApplicationType), refApplicationType);
            dataOfWindowAssociated._guidDocuments = guidDocuments;

            // The window is filled only when a session exists. Otherwise the user goes to the
            // session error page, and nothing is stored or saved.
            if (obSession != null)
            {
                InitValues(description, dataOfWindowAssociated._refApplicationType, guidDocuments, obSession);
            }
            else
            {
                Response.Redirect("~/sessionError.html");
                return;
            }
            

            // Stored before saving, because SaveDetailDirect reads the struct back from the
            // session rather than from the field.
            Session[DATA_WINDOW_ASSOCIATED] = dataOfWindowAssociated;

            SaveDetailDirect(description, refApplicationType);
        }

        protected void SaveDetailDirect(string adescription, string arefApplicationType)
        {

            DigitalStorageClient tiDigitalStorageClient = new DigitalStorageClient();
            obSession = (ObSession)Session["ObSession"];

            if (obSession != null)
            {
                // The unboxing cast throws if SetDetails has not stored the struct in this
                // session.
                dataOfWindowAssociated = (WindowAssociatedData)Session[DATA_WINDOW_ASSOCIATED];

                // Without a reference identifier there is nothing to link to, so an info box is
                // shown and no service call is made.
                if (!string.IsNullOrEmpty(dataOfWindowAssociated._guidReference))
                {
                    string description = adescription;
                    string refApplicationType = arefApplicationType;

                    MetadataDocumentRefApplicationType applicationType = (MetadataDocumentRefApplicationType)Enum.Parse(
                        typeof(MetadataDocumentRefApplicationType), refApplicationType);

                    // One reference object is shared by every link built below. All documents
                    // therefore get the same comment, type and reference identifier.
                    MetadataDocumentRef reference = new MetadataDocumentRef();
                    reference.ApplicationType = applicationType;
                    reference.Comment = description;
                    reference.Guid = dataOfWindowAssociated._guidReference;

                    List<MetadataDocumentRefs> refs = new List<MetadataDocumentRefs>();
                    // An empty document list sends an empty array to the service.
                    foreach (string guidTmp in dataOfWindowAssociated._guidDocuments)
                    {
                        refs.Add(new MetadataDocumentRefs { Guid = guidTmp, Reference = reference });
                    }

                    // All links are sent in one call under the caller's session identifier, and
                    // the grid is reloaded only after the call returns.
                    tiDigitalStorageClient.SetReferences(obSession.Guid, refs.ToArray());

                    ReloadGridParent();
                }
                else
                {
                    Ext.Net.ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "Sin documento Referencia Seleccionado.",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.INFO
                    });
                }
            }
            else
            {
                Response.Redirect("~/sessionError.html");
                return;
            }
        }
        
        /// <summary>
        /// Performs the same save as SaveDetailDirect, but the description and type come from the
        /// event's extra parameters. The window is hidden only after a successful save.
        /// </summary>
        protected void SaveDetail(object sender, DirectEventArgs e) 
        {

            DigitalStorageClient tiDigitalStorageClient = new DigitalStorageClient();
            obSession = (ObSession)Session["ObSession"];

            if (obSession != null)
            {
                dataOfWindowAssociated = (WindowAssociatedData)Session[DATA_WINDOW_ASSOCIATED];

                if (!string.IsNullOrEmpty(dataOfWindowAssociated._guidReference))
                {
                    // The client must send both parameters with the event. A missing
                    // ApplicationType reaches Enum.Parse as null and throws.
                    string description = e.ExtraParams["Description"];
                    string refApplicationType = e.ExtraParams["ApplicationType"];

                    MetadataDocumentRefApplicationType applicationType = (MetadataDocumentRefApplicationType)Enum.Parse(
                        typeof(MetadataDocumentRefApplicationType), refApplicationType);

                    MetadataDocumentRef reference = new MetadataDocumentRef();
                    reference.ApplicationType = applicationType;
                    reference.Comment = description;
                    reference.Guid = dataOfWindowAssociated._guidReference;

                    List<MetadataDocumentRefs> refs = new List<MetadataDocumentRefs>();
                    foreach (string guidTmp in dataOfWindowAssociated._guidDocuments)
                    {
                        refs.Add(new MetadataDocumentRefs { Guid = guidTmp, Reference = reference });
                    }

                    tiDigitalStorageClient.SetReferences(obSession.Guid, refs.ToArray());

                    ReloadGridParent();
                }
                else
                {
                    Ext.Net.ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "Sin documento Referencia Seleccionado.",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.INFO
                    });
                    // Returning here keeps the window open while the message is shown.
                    return;
                }
            }
            else
            {
                Response.Redirect("~/sessionError.html");
                return;
            }

            window_Associated.Hide();
        }


        /// <summary>
        /// Fills the type combo with one row per enum member, pairing the member name with its
        /// SiteResource text. It then preselects the current type and sets the description and the
        /// save button caption.
        /// </summary>
        protected void InitValues(string description, MetadataDocumentRefApplicationType refApplicationType, List<string> guidDocuments, ObSession obSession)
        {
             string title = "Asociación"; 
             txt_Description.FieldLabel = title;

             List<Object> dataRefApps = new List<Object>();
             foreach (string nameRefApp in Enum.GetNames(typeof(DSLCommon.MetadataDocumentRefApplicationType)))
             {
                 // When SiteResource has no entry for the name this is null, and the row is still
                 // added with that null text.
                 string nameRefAppTmp = (string)HttpContext.GetGlobalResourceObject("SiteResource", nameRefApp);
                 dataRefApps.Add(new object[] { nameRefApp, nameRefAppTmp });
             }
             StoreAppType.DataSource = dataRefApps;
             StoreAppType.DataBind();

             // Selected by member name, which matches the first column of each store row.
             cmb_ApplicationType.SelectedItem.Value = refApplicationType.ToString(); 

             txt_Description.Text = description;
             SaveButton.Text = "Guardar " + title;
        }



        #endregion

        #region events 

        #region delegates
        public delegate void ReloadGridFromParent();
        #endregion //delegates

        public event ReloadGridFromParent reloadgrid;
       
        #endregion
    }
}
