/*
 * Shows a window where the user picks stored documents from a paged grid and attaches a typed,
 * described reference to a parent document, or removes that reference. A parent calls SetDetails,
 * which saves the window settings in session, uses SetActiveControls to choose the active grid and
 * query prefilter, and shows the window. Page_Load restores both the settings and the
 * ActiveControls from session on every later request, because instance fields do not carry over
 * between requests. The grid refresh handler builds a text query from dates, column filters, the
 * prefilter and the search box, then asks the digital storage service for one page. The save and
 * remove handlers call the service once per selected row, then raise reloadgrid so the parent can
 * refresh.
 */
using DSLCommon.Add;
using HttpDefault.App_Code;
using Newtonsoft.Json;
using Ext.Net;
using SaciEntities.Sessions.Etc;
using SaciReferences.DigitalStorageServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace HttpDefault.Add
{
    public partial class windowAssociate_Received : System.Web.UI.UserControl
    {
        /// <summary>
        /// Holds the window settings that SetDetails writes. Because this is a struct, putting it
        /// in Session boxes a copy, so later field changes are only seen on the next request if the
        /// struct is stored again.
        /// </summary>
        public struct WindowAssociate_ReceivedData
        {
            public string description;
            public DSLCommon.MetadataDocumentRefApplicationType refApplicationType;
            public DSLCommon.Add.ViewType viewType;
            public DSLCommon.Add.PreFilter preFilter;
            /// <summary>
            /// Guid of the parent document that selected documents are associated with; when it is
            /// empty, save and remove show an error instead of calling the service.
            /// </summary>
            public string guidReference;
            /// <summary>
            /// Localized display name looked up in the SiteResource resources, using the
            /// refApplicationType enum name as the key.
            /// </summary>
            public string namedRefApplicationType;
        }
        /// <summary>
        /// Holds the grid, view type, prefilter and column filters of the current preview. It is
        /// null until SetActiveControls has run in this session, and Show and the grid refresh do
        /// nothing while it is null.
        /// </summary>
        public ActiveControls active;
        private ObSession obSession;
        private const string DATA_WINDOW_ASSOCIATE_RECEIVED = "DataOfWindowAssociate_Received";
        public WindowAssociate_ReceivedData DataOfWindowAssociate_Received;
        private const string DATA_ACTIVE = "windowAssociate_Received.active";
        /// <summary>
        /// Number of rows asked for per page; the refresh handler passes start plus this value to
        /// the service as the end index.
        /// </summary>
        private static int pageSize = 25;
        public delegate void ReloadGridFromParent();

        /// <summary>
        /// Raised after references are saved or removed so that the hosting page can reload its own
        /// grid.
        /// </summary>
        public event ReloadGridFromParent reloadgrid;

        /// <summary>
        /// Restores the session object, the active controls and the window settings on each
        /// request, before any event handler reads them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                if (Session["ObSession"] == null)
                {
                    if (obSession == null)
                    {
                        Response.Redirect("~/sessionError.html");
                    }
                }
                else
                {
                    obSession = (ObSession)Session["ObSession"];
                }
            }
            catch (Exception)
            {
            }

            // Casting a missing session entry gives null here, which leaves active null until
            // SetDetails runs.
            this.active = (ActiveControls)Session[DATA_ACTIVE];

            // The null check is needed because unboxing null into a struct throws, unlike the
            // class cast above.
            if (Session[DATA_WINDOW_ASSOCIATE_RECEIVED] != null)
            {
                this.DataOfWindowAssociate_Received = (WindowAssociate_ReceivedData)Session[DATA_WINDOW_ASSOCIATE_RECEIVED];
            }
        }

        protected void ReloadGridParent()
        {
            // Invokes whatever handlers the hosting page attached to reloadgrid.
            reloadgrid();
        }

        private void SetDefaultView()
        {
            // Default preview: received documents in table view, filtered by the
            // AlmacenadosValidado_Recibido prefilter, with no description or reference.
            SetDetails(DSLCommon.MetadataDocumentRefApplicationType.Recibidos,
                DSLCommon.Add.ViewType.Table,
                DSLCommon.Add.PreFilter.AlmacenadosValidado_Recibido,
                "",
                "");
        }

        //Called from parent form to define details like type of preview and codes
        public void SetDetails(DSLCommon.MetadataDocumentRefApplicationType app,
            DSLCommon.Add.ViewType view,
            DSLCommon.Add.PreFilter filter,
            string descrip,
            string reference)
        {
            this.DataOfWindowAssociate_Received.guidReference = reference;
            this.DataOfWindowAssociate_Received.description = descrip;
            this.DataOfWindowAssociate_Received.refApplicationType = app;
            // The enum name is the resource key, so refApplicationType Recibidos looks up the
            // SiteResource entry named Recibidos.
            this.DataOfWindowAssociate_Received.namedRefApplicationType = (string)HttpContext.GetGlobalResourceObject("SiteResource", this.DataOfWindowAssociate_Received.refApplicationType.ToString());

            this.DataOfWindowAssociate_Received.viewType = view;
            this.DataOfWindowAssociate_Received.preFilter = filter;

            var defaultUin = "";
            var title = "Asociación" + defaultUin;

            // The window and the description field share the same caption.
            this.windowAssociate_Received_Window.Title = title;
            windowAssociate_Received_txt_Description.FieldLabel = title;

            // Each store row is a pair of enum name and translation. The combo value is therefore
            // the enum name, which SaveDetail later parses with Enum.Parse into the service's enum
            // of the same name.
            List<object> dataValues = new List<object>();
            foreach (string s in Enum.GetNames(typeof(DSLCommon.MetadataDocumentRefApplicationType)))
            {
                string translation = (string)HttpContext.GetGlobalResourceObject("SiteResource", s);
                dataValues.Add(new Object[] { s, translation });
            }
            this.windowAssociate_Received_StoreAppType.DataSource = dataValues;
            this.windowAssociate_Received_StoreAppType.DataBind();

            // Selects the combo item by enum name, matching the value column of the store bound
            // above.
            this.windowAssociate_Received_cmb_ApplicationType.SelectedItem.Value = this.DataOfWindowAssociate_Received.refApplicationType.ToString();
            this.windowAssociate_Received_txt_Description.Text = this.DataOfWindowAssociate_Received.description;

            // Replaces active and stores it in session, so it must run before the active check
            // below.
            SetActiveControls(this.DataOfWindowAssociate_Received.preFilter,
                this.DataOfWindowAssociate_Received.viewType, this.DataOfWindowAssociate_Received.guidReference);

            // Stored only after every field is set, so that Page_Load on later requests restores
            // the complete settings.
            this.Session[DATA_WINDOW_ASSOCIATE_RECEIVED] = this.DataOfWindowAssociate_Received;

            // active is non-null whenever SetActiveControls got past its first statement.
            if (active != null)
            {
                windowAssociate_Received_Window.Reload();
                windowAssociate_Received_Window.Show();
            }
        }

        public void ReloadGridFromUc()
        {
            // Queues the client-side remoteLoad function, which runs in the browser after this
            // response.
            ExtNet.AddScript("remoteLoad();");
        }

        public void Show()
        {
            if (active != null)
            {
                windowAssociate_Received_Window.Show();
            }
        }

        /// <summary>
        /// Serves one page of the active grid. It combines the date range, the column filters, the
        /// prefilter and the search term into one query string, maps the sort and view type, and
        /// binds the JSON rows returned by SearchDocumentDSL.
        /// </summary>
        protected void windowAssociate_Received_grid_RefreshData(object sender, StoreRefreshDataEventArgs e)
        {
            if (active != null)
            {
                string columnFilter = e.Parameters["columnFilter"];
                // Converts the client's column filter parameter into query text, using the
                // prefilter as context.
                active.columnFilters = SearchExtensions.GetFilters(columnFilter, active.prefilter);

                // A negative start is clamped to 0; a start of 50 asks for rows 50 up to end 75.
                int start = e.Start < 0 ? 0 : e.Start;
                int end = start + pageSize;

                // For example, sort Total with direction ASC is stored as "Total asc".
                active.sortColumn = e.Sort + " " +
                                    (e.Dir.ToString().ToLower());

                StringBuilder Query = new StringBuilder();
                int totalCount = 0;

                try
                {
                    Store source = ((GridPanel)ExtNet.GetCmp(active.rgv.ID)).GetStore();
                    DigitalStorageClient digitalStorageService = new DigitalStorageClient();
                    DateTime dFrom, dTo;
                    // If a picker is empty or its value does not parse, TryParse leaves
                    // DateTime.MinValue in the out variable.
                    DateTime.TryParse(windowAssociate_Received_dtFrom.Value != null ? windowAssociate_Received_dtFrom.Value.ToString() : "", out dFrom);
                    DateTime.TryParse(windowAssociate_Received_dtTo.Value != null ? windowAssociate_Received_dtTo.Value.ToString() : "", out dTo);


                    if (active.ViewType != DSLCommon.Add.ViewType.AdministrationDocumentsTemp)
                    {
                        Query.Append(SearchExtensions.GetFilterDates(dFrom, dTo));
                    }
                    else
                    {
                        // The temporary-documents view filters on timeStamp, so the date terms are
                        // rewritten from the fecha field to timeStamp.
                        Query.Append(SearchExtensions.GetFilterDates(dFrom, dTo).Replace("\"fecha:", "\"timeStamp:"));
                    }

                    string sortColumnName = string.Empty;
                    bool isDescending = true;

                    // Maps the grid column name to the storage field name; its field type is
                    // derived from that name.
                    sortColumnName = SearchExtensions.GetFilterNameByString(e.Sort, active.prefilter);

                    SortFieldType sft = SearchExtensions.GetSortFieldType(sortColumnName);

                    if (!string.IsNullOrEmpty(e.Dir.ToString()))
                    {
                        // Any direction text other than asc gives a descending sort.
                        isDescending = e.Dir.ToString().ToLower() == "asc" ? false : true;
                    }

                    if (!string.IsNullOrEmpty(active.columnFilters))
                    {
                        Query.Append(" " + active.columnFilters);
                    }

                    if (!string.IsNullOrEmpty(active.prefilter))
                    {
                        Query.Append(" " + active.prefilter);
                    }

                    // The search term is quoted as one phrase; with approximations checked, a
                    // tilde is added inside the quotes, turning factura into "factura~".
                    if (!String.IsNullOrEmpty(windowAssociate_Received_txtSearchTerm.Text))
                    {
                        if (windowAssociate_Received_chkAproximaciones.Checked)
                        {
                            Query.Append(" \"" + windowAssociate_Received_txtSearchTerm.Text + "~\"");
                        }
                        else
                        {
                            Query.Append(" \"" + windowAssociate_Received_txtSearchTerm.Text + "\"");
                        }
                    }

                    // Converts the view type by name from the DSLCommon enum to the service enum;
                    // a name missing from the service enum throws and is caught below.
                    SaciReferences.DigitalStorageServices.ViewType vt = (SaciReferences.DigitalStorageServices.ViewType)Enum.Parse(typeof(SaciReferences.DigitalStorageServices.ViewType), active.ViewType.ToString());

                    if (string.IsNullOrEmpty(sortColumnName))
                    {
                        // Sorts by timeStamp when the column has no mapped field.
                        sortColumnName = "timeStamp";
                    }

                    PVResultHeader result = digitalStorageService.SearchDocumentDSL(obSession.Guid, Query.ToString(),
                                                                          start, end, sortColumnName,
                                                                          isDescending, sft, vt);

                    // Binds only non-empty JSON; otherwise the store is left untouched and the
                    // total stays 0.
                    if (result != null && !string.IsNullOrEmpty(result.PVResultsJSON))
                    {
                        object jsonObject = JsonConvert.DeserializeObject(result.PVResultsJSON);
                        source.DataSource = jsonObject;
                        source.DataBind();
                        totalCount = result.TotalRows;
                    }
                }
                catch (Exception)
                {

                }

                // Tells the paging toolbar how many rows exist in total; it is 0 after an
                // exception or an empty result.
                e.Total = totalCount;
            }
        }

        /// <summary>
        /// Sets the date pickers. Without allDocuments the range runs from the first day of the
        /// previous month to the last day of the current month; in January, AddMonths(-1) moves the
        /// start into December of the prior year.
        /// </summary>
        private void InitAdvancedFilters(bool allDocuments)
        {

            int yearInv, monthInv;

            DateTime date = DateTime.Now;

            yearInv = date.Year;
            monthInv = date.Month;

            if (!allDocuments)
            {
                DateTime previousDate = DateTime.Now.AddMonths(-1);
                int previousMonth = previousDate.Month;
                int previousYear = previousDate.Year;

                // The upper bound uses the current month's length, so it correctly lands on day
                // 28, 29, 30 or 31.
                int lastDayOfMonth = DateTime.DaysInMonth(yearInv, monthInv);

                DateTime dtMaxMonth = new DateTime(yearInv, monthInv, lastDayOfMonth);

                DateTime dtMinMonth = new DateTime(previousYear, previousMonth, 1);

                windowAssociate_Received_dtFrom.Value = dtMinMonth;
                windowAssociate_Received_dtTo.Value = dtMaxMonth;
            }
            else
            {
                int lastDayOfMonth = DateTime.DaysInMonth(yearInv, monthInv);

                DateTime dtMaxMonth = new DateTime(yearInv, monthInv, lastDayOfMonth);

                // With allDocuments the lower bound is a fixed early date, so the range reaches
                // back across every stored date.
                DateTime dtMinMonth = new DateTime(1800, 1, 1);

                windowAssociate_Received_dtFrom.Value = dtMinMonth;
                windowAssociate_Received_dtTo.Value = dtMaxMonth;
            }

        }

        //Builds up the controls depending on the preview being shown
        private void SetActiveControls(DSLCommon.Add.PreFilter type, DSLCommon.Add.ViewType viewType, string guidReference)
        {
            try
            {
                // Each call builds a new ActiveControls, discarding the grid and filters of the
                // previous preview.
                active = new ActiveControls();

                active.ViewType = viewType;

                switch(type)
                {
                    case PreFilter.Recibidos:
                        active.rgv = windowAssociate_Received_gridAlmacenados;
                        // Limits results to the issuer RFC of the logged-in session; the trailing
                        // space keeps the term apart from text appended later.
                        active.prefilter = "\"emisor rfc:" + obSession.ControlTagSaci.Rfc + "\" ";

                        InitAdvancedFilters(false);

                        windowAssociate_Received_pnlAlmacenados.Disabled = false;
                        windowAssociate_Received_pnlOtrosDocumentos.Disabled = true;

                        // Client script switches to the tab of the panel enabled just above, so
                        // the visible tab matches the active grid.
                        ExtNet.AddScript("windowAssociate_Received_setActiveTab(\'WindowAssociate_Recived_windowAssociate_Received_pnlAlmacenados\');");
                        break;
                    case PreFilter.AlmacenadosValidado_Recibido:
                        active.rgv = windowAssociate_Received_gridAlmacenados;
                        active.prefilter = "\"appStatus:Recibido\" ";
                        InitAdvancedFilters(false);

                        windowAssociate_Received_pnlAlmacenados.Disabled = false;
                        windowAssociate_Received_pnlOtrosDocumentos.Disabled = true;

                        ExtNet.AddScript("windowAssociate_Received_setActiveTab(\'WindowAssociate_Recived_windowAssociate_Received_pnlAlmacenados\');");
                        break;
                    case PreFilter.OtrosDocumentos:
                        active.rgv = windowAssociate_Received_gridOtrosDocumentos;
                        active.prefilter = "\"type:Other\" ";
                        InitAdvancedFilters(true);

                        windowAssociate_Received_pnlAlmacenados.Disabled = true;
                        windowAssociate_Received_pnlOtrosDocumentos.Disabled = false;

                        ExtNet.AddScript("windowAssociate_Received_setActiveTab(\'WindowAssociate_Recived_windowAssociate_Received_pnlOtrosDocumentos\');");
                        break;
                    // Other prefilters only reset the dates; they leave the grid and prefilter of
                    // the new ActiveControls unset.
                    default:
                        InitAdvancedFilters(false);
                        break;
                }

                // Saved so that Page_Load can restore the active grid on the following
                // grid-refresh and save requests.
                Session[DATA_ACTIVE] = active;
                windowAssociate_Received_Window.Reload();
                windowAssociate_Received_Window.DoLayout();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collects the record IDs of the selected rows, builds one MetadataDocumentRef from the
        /// client's Description and ApplicationType parameters and the parent guid, and sends it
        /// through SetReference for each document.
        /// </summary>
        protected void windowAssociate_Received_SaveDetail(object sender, DirectEventArgs e)
        {
            try
            {
                DigitalStorageClient digitalStorageService = new DigitalStorageClient();
                RowSelectionModel sm = ((GridPanel)ExtNet.GetCmp(active.rgv.ID)).SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> uids = new List<string>();

                    foreach (SelectedRow row in sm.SelectedRows)
                    {
                        uids.Add(row.RecordID);
                    }

                    // Reads the session again so the save uses the current session object rather
                    // than the one loaded at page load.
                    obSession = (ObSession)Session["ObSession"];

                    if (obSession != null)
                    {
                        if (!string.IsNullOrEmpty(this.DataOfWindowAssociate_Received.guidReference))
                        {
                            string reference = e.ExtraParams["Description"];
                            string typeRef = e.ExtraParams["ApplicationType"];

                            // ApplicationType is the enum name posted from the combo, which is
                            // parsed into the service's enum of the same name.
                            SaciReferences.DigitalStorageServices.MetadataDocumentRefApplicationType mdpType =
                (SaciReferences.DigitalStorageServices.MetadataDocumentRefApplicationType)Enum.Parse(typeof(SaciReferences.DigitalStorageServices.MetadataDocumentRefApplicationType), typeRef);

                            MetadataDocumentRef metadataDocumentRef = new MetadataDocumentRef();
                            metadataDocumentRef.ApplicationType = mdpType;
                            metadataDocumentRef.Comment = reference;
                            metadataDocumentRef.Guid = this.DataOfWindowAssociate_Received.guidReference;

                            // Both branches call SetReference once per selected ID; with a single
                            // selection, First takes that one ID.
                            if (uids.Count() > 1)
                            {
                                foreach (string documentGuid in uids)
                                {
                                    digitalStorageService.SetReference(obSession.Guid, documentGuid, metadataDocumentRef);
                                }
                            }
                            else
                            {
                                digitalStorageService.SetReference(obSession.Guid, uids.First(), metadataDocumentRef);
                            }

                            // The parent grid is reloaded before the success message is shown.
                            ReloadGridParent();
                        }
                        else
                        {
                            ExtNet.Msg.Show(new MessageBoxConfig
                            {
                                Title = "Error",
                                Message = "Sin documento Referencia Seleccionado.",
                                Buttons = MessageBox.Button.OK,
                                Icon = MessageBox.Icon.ERROR
                            });
                            // Returns early so that the success message below is not shown.
                            return;
                        }
                    }
                    else
                    {
                        Response.Redirect("~/sessionError.html");
                        return;
                    }

                    ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Información",
                        Message = "Guardado Correctamente",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.INFO
                    });
                }
                else
                {
                    ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception)
            {
                // Rethrows the exception with its original stack, so the client sees the failure.
                throw;
            }
        }

        /// <summary>
        /// Called from client script. It removes the parent reference from each selected document,
        /// reloads this window's grid on the client and the parent grid through the event, and then
        /// reports success.
        /// </summary>
        [Ext.Net.DirectMethod]
        public void windowAssociate_Received_RemoveAssociated()
        {
            try
            {
                // As in SaveDetail, the selection is read from this request's grid through
                // ExtNet.GetCmp, not from the session-held grid instance.
                RowSelectionModel sm = ((GridPanel)ExtNet.GetCmp(active.rgv.ID)).SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(this.DataOfWindowAssociate_Received.guidReference))
                    {
                        foreach (SelectedRow row in sm.SelectedRows)
                        {
                            DigitalStorageClient digitalStorageService = new DigitalStorageClient();
                            // One service call per selected row; each call removes the link
                            // between that document and the parent guid.
                            digitalStorageService.RemoveReference(obSession.Guid, row.RecordID, this.DataOfWindowAssociate_Received.guidReference);
                        }
                        ReloadGridFromUc();
                        ReloadGridParent();
                        ExtNet.Msg.Show(new MessageBoxConfig
                        {
                            Title = "Información",
                            Message = "Guardado Correctamente",
                            Buttons = MessageBox.Button.OK,
                            Icon = MessageBox.Icon.INFO
                        });
                    }
                    else
                    {
                        ExtNet.Msg.Show(new MessageBoxConfig
                        {
                            Title = "Error",
                            Message = "Sin documento Referencia Seleccionado.",
                            Buttons = MessageBox.Button.OK,
                            Icon = MessageBox.Icon.ERROR
                        });
                    }
                }
                else
                {
                    ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.ERROR
                    });
                }
                return;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on every exit path, including exceptions, so the client's loading mask is
                // always cleared.
                ExtNet.Mask.Hide();
            }
        }

        /// <summary>
        /// Called from client script; returns whatever ViewFileExplorer gives for the document
        /// under the current session's guid, reading the session directly instead of using the
        /// field set in Page_Load.
        /// </summary>
        [Ext.Net.DirectMethod]
        public string GetDocumentOther(string aGuidDocument)
        {
            SaciReferences.DeliveryServices.DeliveryClient deliveryClient = new SaciReferences.DeliveryServices.DeliveryClient();
            SaciEntities.Sessions.Etc.ObSession obSession = (SaciEntities.Sessions.Etc.ObSession)HttpContext.Current.Session["ObSession"];
            
            return deliveryClient.ViewFileExplorer(obSession.Guid, aGuidDocument);
        }
    }
}
