/*
 * Code-behind of an Ext.Net page that shows stored documents in tabbed grids and lets the user
 * search, export, associate and unassociate the selected rows. On the first load, Page_Load copies
 * the query parameters into a CustomViewFrameData and reads a digit string to decide which tab
 * panels are shown. It then has SetActiveControls build an ActiveControls record (grid, view type,
 * prefilter) and keeps both objects in session. Each later request restores that record, and
 * OnTabChange replaces its grid, view type and prefilter when the tab changes. grid_RefreshData
 * and GetExportedDocument build a query string from the date range, column filters, prefilter and
 * search box, and send it to the digital storage service. The direct methods read the selected
 * rows of the active grid and open child windows or call the storage, delivery and fiscal
 * services.
 */
using System;
using System.Web.UI;
using Ext.Net;
using System.Globalization;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Threading;
using System.Text;
using System.Runtime.Serialization.Json;
using System.Web;
using HttpDefault.App_Code;
using System.Linq;

namespace HttpDefault
{
    public partial class CustomViewFrameSelect : System.Web.UI.Page
    {
        /// <summary>
        /// Working copy of the grid, view type, prefilter, column filters and sort for this
        /// request. Page_Load restores it from Session[DATA_ACTIVE], and methods that change it
        /// write it back, because page fields do not survive between requests.
        /// </summary>
        private ActiveControls active;
        /// <summary>
        /// Filled only by OnTabChange, which unboxes the session copy to read the reference guid
        /// and prefilter.
        /// </summary>
        public CustomViewFrameData dataOfCustomViewFrameTmp;
        /// <summary>
        /// Taken from Session["ObSession"] in Page_Load. Its Guid is passed to every storage and
        /// delivery call made through this field.
        /// </summary>
        private SaciEntities.Sessions.Etc.ObSession obSession;
        /// <summary>
        /// A struct, so the session holds a boxed copy. Changes to this field after it is stored at
        /// the end of the first load do not reach the session unless it is assigned to the session
        /// again.
        /// </summary>
        public CustomViewFrameData dataOfCustomViewFrame;
        private const string DATA_CUSTOM_VIEW_FRAME = "dataOfCustomViewFrame";
        /// <summary>
        /// The remove-association mask is also kept under its own key so AssociatedDetail can pass
        /// it on without unboxing the whole view data.
        /// </summary>
        private const string ENABLE_REMOVE_ASOC = "CustomViewFrameSelect.enableRemoveAsoc";
        private const string DATA_ACTIVE = "CustomViewFrameSelect.active";

        /// <summary>
        /// Runs on every request, direct-method calls included, and restores the active record that
        /// the grid and selection methods rely on.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // The four child windows get their reload handlers on every request, postbacks
                // included. A reload raised by any of them only queues the client-side
                // remoteLoad() script.
                Window_Associated.reloadgrid += new Add.windowAssociated.ReloadGridFromParent(ReloadGridFromUc);
                Window_ReferenceApp.reloadgrid += new Add.windowReferenceApp.ReloadGridFromParent(ReloadGridFromUc);
                Window_AssociatedDetail.reloadgrid += new Add.windowAssociatedDetail.ReloadGridFromParent(ReloadGridFromUc);
                WindowAssociate_Recived.reloadgrid += new Add.windowAssociate_Received.ReloadGridFromParent(ReloadGridFromUc);

                string QServerName;
                string QUserName;
                string QPassword;

                // Everything in this branch runs only on the first GET and fills the session state
                // that later requests read.
                if (!Page.IsPostBack)
                {
                    if (Session["ObSession"] == null)
                    {
                        Response.Redirect("Logout.aspx");
                    }
                    else
                    {
                        obSession = (SaciEntities.Sessions.Etc.ObSession)Session["ObSession"];
                    }
                    int refApplicationType;
                    // TryParse leaves 0 when a parameter is missing or not numeric. The enum
                    // checks further down then keep the struct default unless 0 is a defined
                    // member.
                    int.TryParse(Request["refApplicationType"], out refApplicationType);
                    int viewType;
                    int.TryParse(Request["viewType"], out viewType);
                    int preFilter;
                    int.TryParse(Request["preFilter"], out preFilter);
                    // Missing text parameters become empty strings, so extraeRFC and the tab
                    // checks never receive null. enableTabs alone defaults to "110100".
                    dataOfCustomViewFrame.description = (Request["description"] == null ? "" : Request["description"]);
                    dataOfCustomViewFrame.guidReference = (Request["guidReference"] == null ? "" : Request["guidReference"]);
                    dataOfCustomViewFrame.enableTabs = (Request["enableTabs"] == null ? "110100" : Request["enableTabs"]);
                    dataOfCustomViewFrame.f1 = (Request["f1"] == null ? "" : Request["f1"]);
                    dataOfCustomViewFrame.f2 = (Request["f2"] == null ? "" : Request["f2"]);
                    dataOfCustomViewFrame.f3 = (Request["f3"] == null ? "" : Request["f3"]);
                    dataOfCustomViewFrame.f4 = (Request["f4"] == null ? "" : Request["f4"]);
                    dataOfCustomViewFrame.f5 = (Request["f5"] == null ? "" : Request["f5"]);
                    dataOfCustomViewFrame.f6 = (Request["f6"] == null ? "" : Request["f6"]);
                    dataOfCustomViewFrame.f7 = (Request["f7"] == null ? "" : Request["f7"]);
                    dataOfCustomViewFrame.f8 = (Request["f8"] == null ? "" : Request["f8"]);
                    dataOfCustomViewFrame.f9 = (Request["f9"] == null ? "" : Request["f9"]);
                    // Defaults to 1 only when the parameter is absent. A present but non-numeric
                    // value becomes 0, because TryParse writes 0 when it fails.
                    int enableRemoveAsoc = 1;
                    if (Request["enableRemoveAsoc"] != null)
                    {
                        int.TryParse(Request["enableRemoveAsoc"], out enableRemoveAsoc);
                    }
                    SaciReferences.SessionsServices.ISessionServices sSvc = new SaciReferences.SessionsServices.SessionServicesClient();
                    sSvc.GetSession(new SaciEntities.Sessions.Session() { guid = obSession.Guid });
                    string tabsMode = "";
                    tabsMode = dataOfCustomViewFrame.enableTabs;
                    // An empty or all-zero flag string falls back to a fixed layout: stored,
                    // issued and other documents are shown. tabsMode is also rewritten to nine
                    // digits so the index checks further down stay in range.
                    if (tabsMode == "" || tabsMode == null || tabsMode == "0000" || tabsMode == "0000000" || tabsMode == "000000000")
                    {
                        pnlAlmacenados.Hidden = false;//0
                        pnlEmitidos.Hidden = false;//1
                        pnlReciboNomina.Hidden = true;//2
                        pnlOtrosDocumentos.Hidden = false;//3
                        pnlRetencionesRecibidas.Hidden = true;//4
                        pnlRetencionesEmitidas.Hidden = true;//5
                        pnlDoctosContaBan.Hidden = true;//6
                        pnlPagosRecibidos.Hidden = true;//7
                        pnlPagosEmitidos.Hidden = true;//8
                        tabsMode = "110100000";
                    }
                    else
                    {
                        // Appending nine zeros guarantees that positions 0 to 8 exist. For example
                        // "1101" becomes "1101000000000", so panels 4 to 8 read '0' and are
                        // hidden. Any character other than '0' shows a panel.
                        tabsMode = tabsMode + "000000000";
                        if (tabsMode[0] == '0') { pnlAlmacenados.Hidden = true; } else { pnlAlmacenados.Hidden = false; }
                        if (tabsMode[1] == '0') { pnlEmitidos.Hidden = true; } else { pnlEmitidos.Hidden = false; }
                        if (tabsMode[2] == '0') { pnlReciboNomina.Hidden = true; } else { pnlReciboNomina.Hidden = false; }
                        if (tabsMode[3] == '0') { pnlOtrosDocumentos.Hidden = true; } else { pnlOtrosDocumentos.Hidden = false; }
                        if (tabsMode[4] == '0') { pnlRetencionesRecibidas.Hidden = true; } else { pnlRetencionesRecibidas.Hidden = false; }
                        if (tabsMode[5] == '0') { pnlRetencionesEmitidas.Hidden = true; } else { pnlRetencionesEmitidas.Hidden = false; }
                        if (tabsMode[6] == '0') { pnlDoctosContaBan.Hidden = true; } else { pnlDoctosContaBan.Hidden = false; }
                        pnlPagosRecibidos.Hidden = (tabsMode[7] == '0');
                        pnlPagosEmitidos.Hidden = (tabsMode[8] == '0');
                    }

                    string f1 = dataOfCustomViewFrame.f1;
                    string f2 = dataOfCustomViewFrame.f2;
                    string f3 = dataOfCustomViewFrame.f3;
                    string f8 = dataOfCustomViewFrame.f8;
                    string f9 = dataOfCustomViewFrame.f9;
                    // The numeric parameters are copied into the enum fields only when they name a
                    // defined member. Otherwise the field keeps its default.
                    if (Enum.IsDefined(typeof(DSLCommon.MetadataDocumentRefApplicationType), refApplicationType))
                    {
                        dataOfCustomViewFrame.refApplicationType = (DSLCommon.MetadataDocumentRefApplicationType)refApplicationType;
                    }
                    // The display name is looked up in the SiteResource global resources under the
                    // enum member's name.
                    dataOfCustomViewFrame.namedRefApplicationType = (string)HttpContext.GetGlobalResourceObject("SiteResource", dataOfCustomViewFrame.refApplicationType.ToString());
                    if (Enum.IsDefined(typeof(DSLCommon.Add.ViewType), viewType))
                    {
                        dataOfCustomViewFrame.viewType = (DSLCommon.Add.ViewType)viewType;
                    }
                    if (Enum.IsDefined(typeof(DSLCommon.Add.PreFilter), preFilter))
                    {
                        dataOfCustomViewFrame.preFilter = (DSLCommon.Add.PreFilter)preFilter;
                    }
                    //enableRemoveAsoc
                    dataOfCustomViewFrame.enableRemoveAsoc = (DSLCommon.Add.EnableRemoveAsoc)enableRemoveAsoc;
                    // preFilter is assigned here without the IsDefined guard, so any parsed number
                    // ends up in the struct and in SetActiveControls.
                    dataOfCustomViewFrame.preFilter = (DSLCommon.Add.PreFilter)preFilter;
                    // Must run after the struct is filled, because the Referenciados branch reads
                    // guidReference and, through getEnableDesAsoc, refApplicationType and
                    // enableRemoveAsoc. The padded tabsMode keeps its Mode[1] check in range.
                    SetActiveControls(dataOfCustomViewFrame.preFilter, dataOfCustomViewFrame.viewType, dataOfCustomViewFrame.guidReference, tabsMode, "", "", "", "", "", "", "", "", "");
                    // Boxes the filled struct into session for OnTabChange and the association
                    // methods.
                    Session[DATA_CUSTOM_VIEW_FRAME] = dataOfCustomViewFrame;
                    Session[ENABLE_REMOVE_ASOC] = (DSLCommon.Add.EnableRemoveAsoc)enableRemoveAsoc;
                    // For each enabled tab, an RFC taken from the matching filter parameter fills
                    // that tab's field and queues remoteLoad(). Stored documents and received
                    // withholdings both read f1, and issued documents and issued withholdings both
                    // read f2. Tabs 3 and 6 have no RFC field.
                    if (tabsMode[0] == '1')
                    {
                        rfc_Almacenados.Value = extraeRFC(f1);
                        ReloadGridFromUc();
                    }
                    if (tabsMode[1] == '1')
                    {
                        rfc_Emitidos.Value = extraeRFC(f2);
                        ReloadGridFromUc();
                    }
                    if (tabsMode[2] == '1')
                    {
                        rfc_ReciboNomina.Value = extraeRFC(f3);
                        ReloadGridFromUc();
                    }
                    if (tabsMode[4] == '1')
                    {
                        rfc_RetencionesRecibidas.Value = extraeRFC(f1);
                        ReloadGridFromUc();
                    }
                    if (tabsMode[5] == '1')
                    {
                        rfc_RetencionesEmitidas.Value = extraeRFC(f2);
                        ReloadGridFromUc();
                    }
                    if (tabsMode[7] == '1')
                    {
                        rfc_PagosRecibidos.Value = extraeRFC(f8);
                        ReloadGridFromUc();
                    }
                    if (tabsMode[8] == '1')
                    {
                        rfc_PagosEmitidos.Value = extraeRFC(f9);
                        ReloadGridFromUc();
                    }

                    txtSearchTerm.Focus();
                }
                else
                {
                    // Postbacks only re-read the session object. If it has expired, the user is
                    // sent to Logout.aspx.
                    obSession = (SaciEntities.Sessions.Etc.ObSession)Session["ObSession"];
                    if (obSession == null) { Response.Redirect("Logout.aspx"); }
                }
                // The stored grid reference belongs to the page instance that saved it. Looking
                // the grid up again by ID binds active.rgv to this request's control tree.
                active = (ActiveControls)Session[DATA_ACTIVE];
                active.rgv = (GridPanel)this.Page.FindControl(active.rgv.ID);
                // The database connection values come from the configuration service and are
                // decoded. They are used here only to ask which storage backend serves the
                // session's DSL.
                SaciReferences.ConfigurationServices.ConfigurationClient cfS = new SaciReferences.ConfigurationServices.ConfigurationClient();
                QServerName = DSLCommon.Util.DecodeValue((string)cfS.GetValue("Saci.exe", "AppSettings", "DBServerName"));
                QUserName = DSLCommon.Util.DecodeValue((string)cfS.GetValue("Saci.exe", "AppSettings", "DBUserName"));
                QPassword = DSLCommon.Util.decryptSaciPDBValue((string)cfS.GetValue("Saci.exe", "AppSettings", "DBPassword"), "");
                // With the "SQL" backend the free-text search box, the approximation checkbox and
                // their two labels are hidden, so only column filters and dates narrow the grid.
                if (DSLCommon.SQLStorage.SqlConnector.getStorageName(obSession.ControlTagSaci.GuidDSL, QServerName, QUserName, QPassword).Equals("SQL"))
                {
                    DisplayField2.Visible = false;
                    txtSearchTerm.Visible = false;
                    chkAproximaciones.Visible = false;
                    DisplayField3.Visible = false;
                }
            }
            catch (Exception) { }
        }

        #region Public Methods
        /// <summary>
        /// Returns the value after "rfc:" in lower case, or an empty string when the marker is
        /// absent. The 16 padding spaces keep the 14-character Substring inside the string.
        /// Replacing quotes one character for one keeps posini valid. Example: "\"emisor
        /// rfc:ABC123456XYZ\"" has "rfc:" at 8, so Substring(12, 14) gives "abc123456xyz  ", which
        /// trims to "abc123456xyz". A null filter throws.
        /// </summary>
        public string extraeRFC(string filter)
        {
            String buffer = filter.ToLower() + "                ";
            int posini = 0;
            posini = buffer.IndexOf("rfc:");
            if (posini >= 0)
            {
                buffer = buffer.Replace('"', ' ');
                buffer = buffer.Substring(posini + 4, 14);
                buffer = buffer.Trim();
            }
            else
            {
                buffer = "";
            }

            return buffer;
        }

        /// <summary>
        /// The reload happens in the browser: this only queues remoteLoad(), which the page script
        /// is expected to define.
        /// </summary>
        public void ReloadGridFromUc()
        {
            ExtNet.AddScript("remoteLoad();");
        }
        #endregion

        /// <summary>
        /// Sets the dtFrom/dtTo pickers. With allDocuments false, the range runs from the first day
        /// of the previous month to the last day of the current month. AddMonths(-1) carries the
        /// year back, so in January it starts on the first of the previous December. With true, the
        /// lower bound is 1 January 1800, which in effect removes it.
        /// </summary>
        private void InitAdvancedFilters(bool allDocuments = true)
        {           
            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;

            if (!allDocuments)
            {
                int  mes = DateTime.Now.AddMonths(-1).Month;
                int anio = DateTime.Now.AddMonths(-1).Year;
                int days = DateTime.DaysInMonth(year, month);
                DateTime dateTo = new DateTime(year, month, days);
                DateTime dateFrom = new DateTime(anio, mes, 1);

                dtFrom.Value = dateFrom;
                dtTo.Value = dateTo;
              
            }
            else
            {
                //reset date range
                int days = DateTime.DaysInMonth(year, month);
                DateTime toDateTo = new DateTime(year, month, days);
                DateTime toDateFrom = new DateTime(1800, 1, 1);
                dtFrom.Value = toDateFrom;
                dtTo.Value = toDateTo;

            }
        }

        /// <summary>
        /// Store refresh handler for the active grid. It turns the grid's paging and sort request
        /// into one storage search, binds the returned JSON rows, and reports the total row count
        /// through e.Total.
        /// </summary>
        protected void grid_RefreshData(object sender, StoreRefreshDataEventArgs e)
        {
            System.DateTime toDateFrom;
            System.DateTime toDateTo;
            string columnFilter = e.Parameters["columnFilter"];
            object pageSizeValue = 0;
            bool refApp = false;
            // Column filters arrive as a request parameter and are combined with the current
            // prefilter by SearchExtensions. The result is kept on active so totals and prefilters
            // can be compared.
            active.columnFilters = SearchExtensions.GetFilters(columnFilter, active.prefilter);
            
            // A negative start from the client is clamped to 0.
            int startPage = e.Start < 0 ? 0 : e.Start;
            int endPage = 0;
            pageSizeValue = 0;
            // The page size comes from the page-size combo of the current view. refApp marks the
            // two views (other documents and bank accounting documents) whose money totals are
            // cleared instead of summed.
            if (active.ViewType == DSLCommon.Add.ViewType.OtrosDocumentos)
            {
                pageSizeValue = ComboBox4.Value;
                refApp = true;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.Emitidos)
            {
                pageSizeValue = ComboBox2.Value;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.Almacenados)
            {
                pageSizeValue = ComboBox1.Value;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.NominaComplemento)
            {
                pageSizeValue = ComboBox3.Value;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.RetencionesRecibidos)
            {
                pageSizeValue = ComboRetRecibidas.Value;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.RetencionesEmitidos)
            {
                pageSizeValue = ComboRetEmitidas.Value;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.DoctosContaBancarios)
            {
                pageSizeValue = ComboDoctosContaBan.Value;
                refApp = true;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.PagosRecibidos)
            {
                pageSizeValue = ComboPagosRecibidos.Value;
            }
            if (active.ViewType == DSLCommon.Add.ViewType.PagosEmitidos)
            {
                pageSizeValue = ComboPagosEmitidos.Value;
            }

            // The grid's own limit wins, and the combo value applies only when the limit is 0. The
            // end index is start plus size, e.g. start 50 and limit 50 give 100. A null combo
            // value converts to 0.
            if (e.Limit > 0) { endPage = startPage + e.Limit; }
            else { endPage = startPage + System.Convert.ToInt32(pageSizeValue); }
            active.sortColumn = e.Sort + " " + e.Dir.ToString().ToLower();
            StringBuilder filter = new StringBuilder();
            int totalRows = 0;

            Store store = ((GridPanel)this.Page.FindControl(active.rgv.ID)).GetStore();
            SaciReferences.DigitalStorageServices.DigitalStorageClient client = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                // A missing or unparsable picker value leaves DateTime.MinValue in the out
                // parameter.
                System.DateTime.TryParse(dtFrom.Value != null ? dtFrom.Value.ToString() : "", out toDateFrom);
                System.DateTime.TryParse(dtTo.Value != null ? dtTo.Value.ToString() : "", out toDateTo);

                // The date clause is built on the "fecha" field. Other documents and bank
                // accounting documents rename it to timeStamp and EmisionDate, matching the
                // default sort columns further down.
                switch (active.ViewType)
                {
                    case DSLCommon.Add.ViewType.OtrosDocumentos:
                        filter.Append(SearchExtensions.GetFilterDates(toDateFrom, toDateTo).Replace("\"fecha:", "\"timeStamp:"));
                        break;
                    case DSLCommon.Add.ViewType.DoctosContaBancarios:
                        filter.Append(SearchExtensions.GetFilterDates(toDateFrom, toDateTo).Replace("\"fecha:", "\"EmisionDate:"));
                        break;
                    default:
                        filter.Append(SearchExtensions.GetFilterDates(toDateFrom, toDateTo));
                        break;
                }
                string sortColumn = string.Empty;
                bool descendingOrder = true;
                // The grid's sort name is translated to a storage field name in the context of the
                // prefilter, and the sort field type is derived from that name.
                sortColumn = SearchExtensions.GetFilterNameByString(e.Sort, active.prefilter);
                SaciReferences.DigitalStorageServices.SortFieldType sortFieldType = SearchExtensions.GetSortFieldType(sortColumn);
                // Order is descending unless the direction text is "asc". With no direction at all
                // it stays descending.
                if (!string.IsNullOrEmpty(e.Dir.ToString()))
                {
                    descendingOrder  = e.Dir.ToString().ToLower() != "asc" ? true : false ;
                }
                // Clauses are joined with single spaces in a fixed order: dates, column filters,
                // prefilter, search term.
                if (!string.IsNullOrEmpty(active.columnFilters))
                {
                    filter.Append(" " + active.columnFilters);
                }
                if (!string.IsNullOrEmpty(active.prefilter))
                {
                    filter.Append(" " + active.prefilter);
                }
                if (!string.IsNullOrEmpty(txtSearchTerm.Text))
                {
                    string textSearch = txtSearchTerm.Text;
                    DateTime fecha;

                    // A term that reads as a date in yyyy-MM-dd or dd/MM/yyyy is rewritten to
                    // yyyy-MM-dd with a trailing *, so both typed forms search the same stored
                    // text. Other terms pass through unchanged. The approximation box adds ~
                    // inside the quotes.
                    if (DateTime.TryParseExact(textSearch, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha) ||
                        DateTime.TryParseExact(textSearch, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha))
                    {
                        textSearch = fecha.ToString("yyyy-MM-dd");
                        textSearch += "*";
                    }

                    if (chkAproximaciones.Checked)
                    {
                        filter.Append(" \"" + textSearch + "~\"");
                    }
                    else
                    {
                        filter.Append(" \"" + textSearch + "\"");
                    }
                }
                // The view type is mapped by member name onto the service's enum. A name the
                // service enum lacks throws, and the catch below then leaves the total at 0.
                SaciReferences.DigitalStorageServices.ViewType viewType = (SaciReferences.DigitalStorageServices.ViewType)
                                                                            Enum.Parse(typeof(SaciReferences.DigitalStorageServices.ViewType), active.ViewType.ToString());
                // With no usable sort column, the view's date field is used: timeStamp,
                // EmisionDate or fecha.
                if (string.IsNullOrEmpty(sortColumn))
                {
                    switch (active.ViewType)
                    {
                        case DSLCommon.Add.ViewType.OtrosDocumentos:
                            sortColumn = "timeStamp";
                            break;
                        case DSLCommon.Add.ViewType.DoctosContaBancarios:
                            sortColumn = "EmisionDate";
                            break;
                        default:
                            sortColumn = "fecha";
                            break;
                    }
                }
                SaciReferences.DigitalStorageServices.PVResultHeader prResult = client.SearchDocumentDSL(
                                                                                obSession.Guid, 
                                                                                filter.ToString(), 
                                                                                startPage, 
                                                                                endPage, 
                                                                                sortColumn,
                                                                                descendingOrder,
                                                                                sortFieldType, 
                                                                                viewType);
                JArray data = (JArray)JsonConvert.DeserializeObject(prResult.PVResultsJSON);
                // When the filter holds "folio#", a second search runs with "folio" and the folios
                // sort type, and its rows are appended to the first page. totalRows still comes
                // only from the first search, so the appended rows do not change the pager's
                // total.
                if (filter.ToString().Contains("folio#"))
                {
                    SaciReferences.DigitalStorageServices.PVResultHeader prResultByField = client.SearchDocumentDSL(
                                                                                    obSession.Guid, 
                                                                                    filter.ToString().Replace("folio#", "folio"), 
                                                                                    startPage, 
                                                                                    endPage, 
                                                                                    sortColumn,
                                                                                    descendingOrder,
                                                                                    SaciReferences.DigitalStorageServices.SortFieldType.folios, 
                                                                                    viewType);
                    JArray dataByField = (JArray)JsonConvert.DeserializeObject(prResultByField.PVResultsJSON);
                    if (dataByField.Count > 0)
                    {
                        for (int i = 0; i < dataByField.Count; i++)
                        {
                            data.Add(dataByField[i]);
                        }
                    }

                }
                // For refApp views the labels are cleared. For the others, the sum is requested
                // only when a column filter or search text is present, over rows 0 to 1000000 with
                // no sort column. Otherwise TotalSum stays at its initial 0 and SetTotales gets an
                // empty string.
                if (refApp)
                {
                    SetTotales("");
                }
                else
                {
                    if (!string.IsNullOrEmpty(active.columnFilters) || !string.IsNullOrEmpty(txtSearchTerm.Text))
                    {
                        TotalSum = client.GetSumTotalField(obSession.Guid, filter.ToString(), 0, 1000000, null, descendingOrder, sortFieldType, viewType);
                    }
                    SetTotales(active.columnFilters + txtSearchTerm.Text);
                }

                // Rows are bound and the total is taken only when the service returned JSON.
                // Otherwise the store keeps its previous data.
                if (prResult != null && !string.IsNullOrEmpty(prResult.PVResultsJSON))
                {
                    store.DataSource = data;
                    store.DataBind();
                    totalRows = prResult.TotalRows;
                }
            }
            catch (Exception) { Session[DATA_ACTIVE] = active; }
            finally
            {
                // Runs on success and failure alike, so a failed search reports 0 rows to the
                // pager.
                e.Total = totalRows;
            }
        }

        /// <summary>
        /// Formats TotalSum as currency in the current request culture, framed by tabs.
        /// </summary>
        private string GetTotal()
        {
            return "\t Total: " + TotalSum.ToString("C",CultureInfo.CurrentCulture) + "\t";
        }

        /// <summary>
        /// Every total label gets the same text whatever tab is visible. An empty filter clears the
        /// five numbered labels and resets the two payment labels to a bare "Total:".
        /// </summary>
        private void SetTotales(string Filtro)
        {
            if (string.IsNullOrEmpty(Filtro))
            {
                lblTotal01.Text = "";
                lblTotal02.Text = "";
                lblTotal03.Text = "";
                lblTotal04.Text = "";
                lblTotal05.Text = "";
                lblTotalPagosRecibidos.Text = "Total:";
                lblTotalPagosEmitidos.Text = "Total:";
            }
            else
            {
                lblTotal01.Text = GetTotal();
                lblTotal02.Text = GetTotal();
                lblTotal03.Text = GetTotal();
                lblTotal04.Text = GetTotal();
                lblTotal05.Text = GetTotal();
                lblTotalPagosRecibidos.Text = GetTotal();
                lblTotalPagosEmitidos.Text = GetTotal();
            }
        }

        #region DirectMethod

        private void ClearTab()
        {
            Session[DATA_ACTIVE] = active;
        }

        /// <summary>
        /// Builds a fresh active record for the initial prefilter, picks its grid, query prefilter
        /// and date range, and saves it to session. Only Mode is read among the optional text
        /// arguments. xfilterEnabled stays empty here, so most prefilters reduce to the
        /// received-status clause. If anything throws, session keeps its previous record.
        /// </summary>
        private void SetActiveControls(DSLCommon.Add.PreFilter type, DSLCommon.Add.ViewType viewType, string guidReference, string Mode = "", string f1 = "", string f2 = "", string f3 = "", string f4 = "", string f5 = "", string f6 = "", string f7 = "", string f8 = "", string f9 = "")
        {
            try
            {
                active = new ActiveControls();
                active.ViewType = viewType;
                string xfilter = "\"appStatus:Recibido\" ";
                string xfilterEnabled = "";
                switch (type)
                {
                    case DSLCommon.Add.PreFilter.Almancenados:
                        active.rgv = gridAlmacenados;
                        // Restricts the grid to documents whose issuer RFC matches the RFC on the
                        // session's control tag.
                        active.prefilter = "\"emisor rfc:" + obSession.ControlTagSaci.Rfc + "\" ";
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.OnlyRecived:
                        active.rgv = gridAlmacenados;
                        active.prefilter = xfilter+ xfilterEnabled;
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.PaymentsPending:
                        active.rgv = gridAlmacenados;
                        active.prefilter = xfilter + xfilterEnabled + "\"appTypeReference:NOT Comercial\" ";
                        InitAdvancedFilters(false);
                        break;
                    // Mode[1] is the issued-documents tab flag, so with that tab enabled the
                    // issued grid is active. Mode must therefore have at least two characters.
                    // This mode swaps the menu and button so the select-and-associate controls are
                    // visible instead of the plain associate ones.
                    case DSLCommon.Add.PreFilter.HideSelect:
                        if (Mode[1] == '1')
                        {
                            active.rgv = gridEmitidos;
                        }
                        else
                        {
                            active.rgv = gridAlmacenados;
                        }
                        active.prefilter = xfilter + xfilterEnabled;
                        MnuiAsociarDoc.Hidden = false;
                        MenuItemAsoc.Hidden = true;
                        btnAsociarDoc.Hidden = true;
                        btnAsocciateDoc.Hidden = false;
                        InitAdvancedFilters(false);
                        break;
                    // Adds an OR pair on appNoPaymentStatus after the received-status clause.
                    case DSLCommon.Add.PreFilter.Asociados:
                        active.rgv = gridAlmacenados;
                        active.prefilter = xfilter + xfilterEnabled + "\"appNoPaymentStatus:Proyectado\" OR \"appNoPaymentStatus:NOT Pagado\" ";
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.AlmancenadosPreview:
                        active.rgv = gridAlmacenados;
                        active.prefilter = xfilter + xfilterEnabled;
                        InitAdvancedFilters(false);
                        break;
                    // Shows only documents referencing guidReference, over the whole date range.
                    // The unassociate controls are disabled unless the mask allows removal for
                    // this reference type.
                    case DSLCommon.Add.PreFilter.Referenciados:
                        active.rgv = gridAlmacenados;
                        active.prefilter = xfilterEnabled + "\"DocumentReferences:" + guidReference + "\" ";
                        MnuiDesasociarDoc.Hidden = false;
                        MnuiAsociarDoc.Hidden = true;
                        MenuItemAsoc.Hidden = true;
                        btnDesasociarDoc.Hidden = false;
                        btnAsociarDoc.Hidden = true;
                        btnAsocciateDoc.Hidden = true;
                        MnuiDesasociarDoc.Disabled = getEnableDesAsoc();
                        btnDesasociarDoc.Disabled = getEnableDesAsoc();
                        InitAdvancedFilters(true);
                        break;
                    default:
                        active.rgv = gridAlmacenados;
                        active.prefilter = xfilterEnabled;
                        InitAdvancedFilters(false);
                        break;
                }
                Session[DATA_ACTIVE] = active;
            }
            catch (Exception) { }
            txtSearchTerm.Focus();
        }

        /// <summary>
        /// Returns the Disabled flag for the unassociate controls. It returns false, meaning
        /// enabled, when the mask bit for the current type is set: CFDI_R 1, Expediente 2, Proceso
        /// 4, Responsable 8. Example: a mask of 5 enables CFDI_R and Proceso, so an Expediente
        /// reference returns true. The default mask 1 enables only CFDI_R.
        /// </summary>
        private bool getEnableDesAsoc()
        {
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.CFDI_R &&
                ((1 & (int)dataOfCustomViewFrame.enableRemoveAsoc) == 1)) { return false; }
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Expediente &&
                ((2 & (int)dataOfCustomViewFrame.enableRemoveAsoc) == 2)) { return false; }
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Proceso &&
                ((4 & (int)dataOfCustomViewFrame.enableRemoveAsoc) == 4)) { return false; }
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Responsable &&
                ((8 & (int)dataOfCustomViewFrame.enableRemoveAsoc) == 8)) { return false; }
            return true;
        }

        /// <summary>
        /// Called from the browser when a tab is activated, to switch the grid, view type and
        /// prefilter of the active record restored by Page_Load. Column filters and the date range
        /// are not touched. In reference mode with a guid, every tab's prefilter is prefixed by the
        /// DocumentReferences clause. The tabs differ by the appStatus Recibido or NOT Recibido
        /// clause and by range clauses on fields such as ClaveDescripcion, formadepagop, Nom
        /// NumEmpleado and Mes.
        /// </summary>
        [DirectMethod]
        public void OnTabChange(string stype)
        {
            try
            {
                dataOfCustomViewFrameTmp = (CustomViewFrameData)Session[DATA_CUSTOM_VIEW_FRAME];
                string xfilterEnabled = "";
                if (dataOfCustomViewFrameTmp.guidReference != "" && dataOfCustomViewFrameTmp.preFilter == DSLCommon.Add.PreFilter.Referenciados)
                {
                    xfilterEnabled = "\"DocumentReferences:" + dataOfCustomViewFrameTmp.guidReference + "\" ";
                }
                TabType tab = TabType.NA;
                // IsDefined matches the name exactly, so an unknown or differently cased name
                // leaves NA. NA changes nothing except saving active again.
                if (Enum.IsDefined(typeof(TabType), stype)) { tab = (TabType)Enum.Parse(typeof(TabType), stype, true); }
                if (tab == TabType.pnlAlmacenados)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:Recibido\" \"ClaveDescripcion:NOT [0 TO z{]*\" \"formadepagop:NOT [0 TO z{]*\" ";
                    active.rgv = gridAlmacenados;
                    active.ViewType = DSLCommon.Add.ViewType.Almacenados;
                }
                else if (tab == TabType.pnlEmitidos)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:NOT Recibido\" \"Nom NumEmpleado:NOT [0 TO z{]*\" \"ClaveDescripcion:NOT [0 TO z{]*\" \"Mes:NOT [0 TO z{]*\" \"formadepagop:NOT [0 TO z{]*\" ";
                    active.rgv = gridEmitidos;
                    active.ViewType = DSLCommon.Add.ViewType.Emitidos;
                }
                else if (tab == TabType.pnlReciboNomina)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:NOT Recibido\" \"Nom NumEmpleado:[0 TO z{]*\"";
                    active.rgv = gridReciboNomina;
                    active.ViewType = DSLCommon.Add.ViewType.NominaComplemento;
                }
                else if (tab == TabType.pnlOtrosDocumentos)
                {
                    active.prefilter = xfilterEnabled + "\"type:Other\" ";
                    active.rgv = gridOtrosDocumentos;
                    active.ViewType = DSLCommon.Add.ViewType.OtrosDocumentos;
                }
                else if (tab == TabType.pnlRetencionesRecibidas)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:Recibido\" \"ClaveDescripcion:[0 TO z{]*\"";
                    active.rgv = gridRetencionesRecibidas;
                    active.ViewType = DSLCommon.Add.ViewType.RetencionesRecibidos;
                }
                else if (tab == TabType.pnlRetencionesEmitidas)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:NOT Recibido\" \"ClaveDescripcion:[0 TO z{]*\"";
                    active.rgv = gridRetencionesEmitidas;
                    active.ViewType = DSLCommon.Add.ViewType.RetencionesEmitidos;
                }
                else if (tab == TabType.pnlDoctosContaBan)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:NOT Recibido\" \"Mes:[0 TO z{]*\" ";
                    active.rgv = gridDoctosContaBan;
                    active.ViewType = DSLCommon.Add.ViewType.DoctosContaBancarios;
                }
                else if (tab == TabType.pnlPagosRecibidos)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:Recibido\" \"formadepagop:[0 TO z{]*\" ";
                    active.rgv = gridPagosRecibidos;
                    active.ViewType = DSLCommon.Add.ViewType.PagosRecibidos;
                }
                else if (tab == TabType.pnlPagosEmitidos)
                {
                    active.prefilter = xfilterEnabled + "\"appStatus:NOT Recibido\" \"formadepagop:[0 TO z{]*\" ";
                    active.rgv = gridPagosEmitidos;
                    active.ViewType = DSLCommon.Add.ViewType.PagosEmitidos;
                }
                else
                {
                    // A defined tab name without its own branch switches to the stored view type
                    // with only the reference clause, and keeps the current grid.
                    if (tab != TabType.NA)
                    {
                        active.ViewType = DSLCommon.Add.ViewType.Almacenados;
                        active.prefilter = xfilterEnabled;
                    }
                }
                Session[DATA_ACTIVE] = active;
            }
            catch (Exception) { };
        }

        /// <summary>
        /// Direct Method que obtiene los valores de los registems seleccionados del grid.
        /// </summary>
        [DirectMethod]
        public void ShowDetails(int type)
        {
            try
            {
                active = (ActiveControls)Session[DATA_ACTIVE];
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> selectedResult = new List<string>();
                    foreach (SelectedRow row in sm.SelectedRows)
                    {
                        selectedResult.Add(row.RecordID);
                    }
                    DSLCommon.MetadataAppType _type = DSLCommon.MetadataAppType.Referencia;
                    if (Enum.IsDefined(typeof(DSLCommon.MetadataAppType), type))
                    {
                        _type = (DSLCommon.MetadataAppType)type;
                    }
                    Window_ReferenceApp.SetDetails(selectedResult, _type);
                    Window_ReferenceApp.Show();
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
            catch (Exception ex)
            {
                ExtNet.Msg.Show(new MessageBoxConfig
                {
                    Title = "Error",
                    Message = ex.Message,
                    Buttons = MessageBox.Button.OK,
                    Icon = MessageBox.Icon.ERROR
                });
            }
        }

        /// <summary>
        /// Direct Method que obtiene los valores de los registems seleccionados del grid.
        /// </summary>
        [DirectMethod]
        public void AssociatedDetail()
        {
            try
            {
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> selectedResult = new List<string>();
                    foreach (SelectedRow row in sm.SelectedRows)
                    {
                        selectedResult.Add(row.RecordID);
                    }
                    Window_AssociatedDetail.SetDetails(selectedResult, (DSLCommon.Add.EnableRemoveAsoc)Session[ENABLE_REMOVE_ASOC]);
                    Window_AssociatedDetail.Show();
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
            catch (Exception) { throw; }
        }

        /// <summary>
        /// When search text is present and the associate button is visible, the first grid row
        /// (index 0) is forced into the selection and saved. A later association call then has a
        /// row to work on.
        /// </summary>
        [DirectMethod]
        public void DoSelectServer()
        {
            if (!string.IsNullOrEmpty(txtSearchTerm.Text) && !btnAsocciateDoc.Hidden)
            {
                active = (ActiveControls)Session[DATA_ACTIVE];
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                sm.SelectedRow = new SelectedRow(0);
                sm.SelectedRows.Add(new SelectedRow(0));
                Session[DATA_ACTIVE] = active;
            }
        }

        [DirectMethod]
        public void AssociatedNoQuestion()
        {
            try
            {
                active = (ActiveControls)Session[DATA_ACTIVE];
                dataOfCustomViewFrame = (CustomViewFrameData)Session[DATA_CUSTOM_VIEW_FRAME];
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> selectedResult = new List<string>();
                    foreach (SelectedRow row in sm.SelectedRows)
                    {
                        selectedResult.Add(row.RecordID);
                    }
                    Window_Associated.SetDetails(selectedResult, 
                                                dataOfCustomViewFrame.description,
                                                dataOfCustomViewFrame.guidReference,
                                                dataOfCustomViewFrame.refApplicationType.ToString());
                    Window_Associated.Show();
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
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Runs under an exclusive bulk lock keyed by the session's DSL guid and a fresh block
        /// guid, for up to 480000 ms. setAsyncProcess releases it on the selection path, the
        /// empty-selection path and in the catch. If taking the lock itself throws, the catch still
        /// calls the release with the same guid.
        /// </summary>
        [DirectMethod(Timeout = 480000)]
        public void Associated()
        {
            Guid blockGuid = Guid.NewGuid();
            try
            {
                DSLCommon.semaphore.ProviderLock.canProcessExclusive(this.obSession.ControlTagSaci.GuidDSL,
                                DSLCommon.semaphore.ProviderProcess.bulk, blockGuid.ToString());
                dataOfCustomViewFrame = (CustomViewFrameData)Session[DATA_CUSTOM_VIEW_FRAME];
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    SaciReferences.DigitalStorageServices.DigitalStorageClient client = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
                    int isAssociated = 0;
                    SaciReferences.DigitalStorageServices.MetadataDocumentRef[] refs = null;
                    List<string> selectedResult = new List<string>();
                    foreach (SelectedRow row in sm.SelectedRows)
                    {
                        // Only the first reference of each document is compared. A row counts as
                        // already associated when that reference has the same application type,
                        // and only for Responsable and Expediente.
                        refs = client.GetDocumentRefs(obSession.Guid, row.RecordID);
                        if (refs.Count() > 0)
                        {
                            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Responsable &&
                                refs[0].ApplicationType == SaciReferences.DigitalStorageServices.MetadataDocumentRefApplicationType.responsable)
                            {
                                isAssociated = isAssociated + 1;
                            }
                            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Expediente &&
                                refs[0].ApplicationType == SaciReferences.DigitalStorageServices.MetadataDocumentRefApplicationType.expediente)
                            {
                                isAssociated = isAssociated + 1;
                            }
                        }
                        selectedResult.Add(row.RecordID);
                    }
                    if (isAssociated > 0)
                    {
                        string msg = "Los CFDIs seleccionados ya tienen asociación a otros documentos. ¿Desea continuar con la asociación de los documentos?";
                        // The singular message applies only when exactly one row is selected and
                        // it was counted. Three rows with one already associated get the plural
                        // message.
                        if (isAssociated == 1 && sm.SelectedRows.Count == 1)
                        {
                            msg = "El CFDI seleccionado ya se asoció anteriormente a otro documento. ¿Desea asociarlo otra vez?";
                        }
                        // The confirmation is shown in the browser and the window is not opened
                        // here. The lock is released right after, before the user answers.
                        DoConfirm(msg);
                    }
                    else
                    {
                        Window_Associated.SetDetails(selectedResult, 
                                                    dataOfCustomViewFrame.description,
                                                    dataOfCustomViewFrame.guidReference,
                                                    dataOfCustomViewFrame.refApplicationType.ToString());
                        Window_Associated.Show();
                   }
                    DSLCommon.semaphore.ProviderLock.setAsyncProcess(
                                    this.obSession.ControlTagSaci.GuidDSL,
                                    DSLCommon.semaphore.ProviderProcess.bulk,
                                    blockGuid.ToString());
                }
                else
                {
                    DSLCommon.semaphore.ProviderLock.setAsyncProcess(
                                    this.obSession.ControlTagSaci.GuidDSL,
                                    DSLCommon.semaphore.ProviderProcess.bulk,
                                    blockGuid.ToString());
                    ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception er)
            {
                DSLCommon.semaphore.ProviderLock.setAsyncProcess(
                                this.obSession.ControlTagSaci.GuidDSL,
                                DSLCommon.semaphore.ProviderProcess.bulk,
                                blockGuid.ToString());
                // Exception messages containing the "160610|" marker unmask the page and are shown
                // as a warning. Any other exception is rethrown to the caller.
                if (er.Message.Contains("160610|"))
                {
                    Ext.Net.ExtNet.AddScript("bodyunmask();");
                    ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Alerta",
                        Message = er.Message,
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.WARNING
                    });
                }
                else { throw; }
            }
        }

        /// <summary>
        /// Shows a yes/no box whose buttons call the client functions DoYes() and DoNo(). The
        /// server does not wait for the answer.
        /// </summary>
        public void DoConfirm(string lmensaje)
        {
            Ext.Net.ExtNet.Msg.Confirm("Mensaje", lmensaje, new MessageBoxButtonsConfig
            {
                Yes = new MessageBoxButtonConfig
                {
                    Handler = "DoYes()",
                    Text = "Sí"
                },
                No = new MessageBoxButtonConfig
                {
                    Handler = "DoNo()",
                    Text = "No"
                }
            }).Show();
        }

        /// <summary>
        /// Removes the link between each selected document and guidReference, one service call per
        /// row, then queues a grid reload. The finally hides the page mask in every outcome,
        /// including rethrown errors.
        /// </summary>
        [DirectMethod]
        public void RemoveAssociated()
        {
            try
            {
                dataOfCustomViewFrame = (CustomViewFrameData)Session[DATA_CUSTOM_VIEW_FRAME];
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    if (!string.IsNullOrEmpty(dataOfCustomViewFrame.guidReference))
                    {
                        SaciReferences.DigitalStorageServices.DigitalStorageClient client = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
                        foreach (SelectedRow row in sm.SelectedRows)
                        {
                            client.RemoveReference(obSession.Guid, row.RecordID, dataOfCustomViewFrame.guidReference);
                        }
                        ReloadGridFromUc();
                        Ext.Net.ExtNet.Msg.Show(new MessageBoxConfig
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
            }
            catch (Exception) { throw; }
            finally
            {
                ExtNet.Mask.Hide();
            }
        }

        /// <summary>
        /// Requires exactly one selected row. It hands the received-association window the CFDI_R
        /// type, the view and prefilter from the mappings below, and the row's record ID. Without a
        /// session object it throws "Sesión Inválida".
        /// </summary>
        [DirectMethod]
        public void Associate()
        {
            try
            {
                if (System.Web.HttpContext.Current.Session["ObSession"] != null)
                {
                    RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                    if (sm != null && sm.SelectedRows.Count == 1)
                    {
                        WindowAssociate_Recived.SetDetails(DSLCommon.MetadataDocumentRefApplicationType.CFDI_R,
                                                            GetViewTypeAssociate(active.ViewType), GetPrefilterAssociate(active.ViewType), "",
                                                            sm.SelectedRows.FirstOrDefault().RecordID);
                    }
                    else if (sm != null && sm.SelectedRows.Count > 1)
                    {
                        ExtNet.Msg.Show(new MessageBoxConfig
                        {
                            Title = "Alerta",
                            Message = "Solo se puede seleccionar un registro para esta operación.",
                            Buttons = MessageBox.Button.OK,
                            Icon = MessageBox.Icon.WARNING
                        });
                    }
                    else
                    {
                        ExtNet.Msg.Show(new MessageBoxConfig
                        {
                            Title = "Alerta",
                            Message = "No se seleccionó ningún registro",
                            Buttons = MessageBox.Button.OK,
                            Icon = MessageBox.Icon.WARNING
                        });
                    }
                }
                else throw new Exception("Sesión Inválida");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the fiscal stamp service whether the document has a validation. Any failure,
        /// including a missing session, is rethrown as a new Exception carrying only the message
        /// text.
        /// </summary>
        [DirectMethod]
        public bool HasValidationDocument(String guidDocument)
        {
            Boolean validation = false;
            try
            {
                SaciEntities.Sessions.Etc.ObSession oSession = (SaciEntities.Sessions.Etc.ObSession)(System.Web.HttpContext.Current.Session["ObSession"]);
                if (oSession != null)
                {
                    SaciReferences.FiscalServices.StampServiceClient client = new SaciReferences.FiscalServices.StampServiceClient();
                    validation = client.HasValidationDocument(oSession.Guid, guidDocument);
                }
                else { throw new Exception("Sesión Inválida"); }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return validation;
        }

        /// <summary>
        /// Returns the delivery service's PDF result for one document, with a 180000 ms call
        /// timeout.
        /// </summary>
        [DirectMethod(Timeout = 180000)]
        public string GetPDF(string aGuidDocument)
        {
            SaciReferences.DeliveryServices.DeliveryClient client = new SaciReferences.DeliveryServices.DeliveryClient();
            SaciEntities.Sessions.Etc.ObSession oSession = (SaciEntities.Sessions.Etc.ObSession)(System.Web.HttpContext.Current.Session["ObSession"]);
            return client.GetPDF(oSession.Guid, aGuidDocument);
        }

        /// <summary>
        /// The file kind is upper-cased and matched against the export enum by name. An unmatched
        /// value becomes isNA, and the export is still requested with it.
        /// </summary>
        [DirectMethod(Timeout = 480000)]
        public string GetDocuments(string columnFilter, string sortColumn, string sortDir, string file)
        {
            file = file.ToUpper();
            SaciReferences.DigitalStorageServices.ExportDocumentDSLDocumentType requestedFile = SaciReferences.DigitalStorageServices.ExportDocumentDSLDocumentType.isNA;
            if (Enum.IsDefined(typeof(SaciReferences.DigitalStorageServices.ExportDocumentDSLDocumentType), file))
            {
                requestedFile = (SaciReferences.DigitalStorageServices.ExportDocumentDSLDocumentType)
                                Enum.Parse(typeof(SaciReferences.DigitalStorageServices.ExportDocumentDSLDocumentType), file, true);
            }
            return GetExportedDocument(columnFilter, sortColumn, sortDir, requestedFile);
        }

        /// <summary>
        /// Exports the selected rows through the delivery service and returns its result. The
        /// return is an empty string when nothing is selected or the call fails; the user sees a
        /// message box in both cases.
        /// </summary>
        [DirectMethod(Timeout = 480000)]
        public string GetDocumentsSelected()
        {
            string getURLFile = "";
            SaciReferences.DeliveryServices.DeliveryClient client = new SaciReferences.DeliveryServices.DeliveryClient();
            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> selectedResult = new List<string>();
                    foreach (SelectedRow row in sm.SelectedRows)
                    {
                        selectedResult.Add(row.RecordID);
                    }
                    getURLFile = client.ExportDocuments(obSession.Guid, selectedResult.ToArray());
                }
                else
                {
                    ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = "No se seleccionó ningún registro",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception ex)
            {
                ExtNet.Msg.Show(new MessageBoxConfig
                {
                    Title = "Ocurrió un problema",
                    Message = "No fue posible exportar los documentos. " + ex.Message,
                    Buttons = MessageBox.Button.OK,
                    Icon = MessageBox.Icon.ERROR
                });
            }
            return getURLFile;
        }

        /// <summary>
        /// Same selection flow as GetDocumentsSelected, with option passed through unchanged to the
        /// delivery service.
        /// </summary>
        [DirectMethod(Timeout = 480000)]
        public string GetDocumentsSelectedDoctosDigitales(int option)
        {
            string getURLFile = "";
            SaciReferences.DeliveryServices.DeliveryClient client = new SaciReferences.DeliveryServices.DeliveryClient();
            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                RowSelectionModel sm = active.rgv.SelectionModel.Primary as RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> selectedResult = new List<string>();
                    foreach (SelectedRow row in sm.SelectedRows)
                    {
                        selectedResult.Add(row.RecordID);
                    }
                    getURLFile = client.GetDocumentsSelectedDoctosDigitales(obSession.Guid, selectedResult.ToArray(), option);
                }
                else
                {
                    ExtNet.Msg.Show(new MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = "No se seleccionó ningún registro",
                        Buttons = MessageBox.Button.OK,
                        Icon = MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception ex)
            {
                ExtNet.Msg.Show(new MessageBoxConfig
                {
                    Title = "Ocurrió un problema",
                    Message = "No fue posible exportar los documentos. " + ex.Message,
                    Buttons = MessageBox.Button.OK,
                    Icon = MessageBox.Icon.ERROR
                });
            }
            return getURLFile;
        }

        /// <summary>
        /// Builds the same query as grid_RefreshData, but for rows 0 to 99999999 and with an export
        /// document type. Unlike the grid, the search text is not date-normalized and no second
        /// "folio#" search runs. Column filters are computed from active before it is reloaded from
        /// session. On failure the result is an empty string.
        /// </summary>
        private string GetExportedDocument(string columnFilter, string sortColumn, string sortDir,
                SaciReferences.DigitalStorageServices.ExportDocumentDSLDocumentType documentType)
        {
            string getURLFile = "";
            string filtro = SearchExtensions.GetFilters(columnFilter, active.prefilter);
            int startPage = 0; int endPage = 99999999;
            StringBuilder filter = new StringBuilder();
            SaciReferences.DigitalStorageServices.DigitalStorageClient client = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                DateTime toDateFrom;
                DateTime toDateTo;
                DateTime.TryParse(dtFrom.Value != null ? dtFrom.Value.ToString() : "", out toDateFrom);
                DateTime.TryParse(dtTo.Value != null ? dtTo.Value.ToString() : "", out toDateTo);

                switch (active.ViewType)
                {
                    case DSLCommon.Add.ViewType.OtrosDocumentos:
                        filter.Append(SearchExtensions.GetFilterDates(toDateFrom, toDateTo).Replace("\"fecha:", "\"timeStamp:"));
                        break;
                    case DSLCommon.Add.ViewType.DoctosContaBancarios:
                        filter.Append(SearchExtensions.GetFilterDates(toDateFrom, toDateTo).Replace("\"fecha:", "\"EmisionDate:"));
                        break;
                    default:
                        filter.Append(SearchExtensions.GetFilterDates(toDateFrom, toDateTo));
                        break;
                }
                string sortColumnExp = string.Empty;
                bool descendingOrder = true;
                sortColumnExp = SearchExtensions.GetFilterNameByString(sortColumn, active.prefilter);
                SaciReferences.DigitalStorageServices.SortFieldType SortFieldType = SearchExtensions.GetSortFieldType(sortColumnExp);
                if (!string.IsNullOrEmpty(sortDir))
                {
                    descendingOrder = sortDir.ToLower() != "asc" ? true : false;
                }
                if (!string.IsNullOrEmpty(filtro))
                {
                    filter.Append(" " + filtro);
                }
                if (!string.IsNullOrEmpty(active.prefilter))
                {
                    filter.Append(" " + active.prefilter);
                }
                if (!string.IsNullOrEmpty(txtSearchTerm.Text))
                {
                    if (chkAproximaciones.Checked)
                    {
                        filter.Append(" \"" + txtSearchTerm.Text + "~\"");
                    }
                    else
                    {
                        filter.Append(" \"" + txtSearchTerm.Text + "\"");
                    }
                }
                SaciReferences.DigitalStorageServices.ViewType viewType = (SaciReferences.DigitalStorageServices.ViewType)
                                                                            Enum.Parse(typeof(SaciReferences.DigitalStorageServices.ViewType), active.ViewType.ToString());
                if (string.IsNullOrEmpty(sortColumnExp))
                {
                    switch (active.ViewType)
                    {
                        case DSLCommon.Add.ViewType.OtrosDocumentos:
                            sortColumnExp = "timeStamp";
                            break;
                        case DSLCommon.Add.ViewType.DoctosContaBancarios:
                            sortColumnExp = "EmisionDate";
                            break;
                        default:
                            sortColumnExp = "fecha";
                            break;
                    }
                }
                getURLFile = client.ExportDocumentDSL(obSession.Guid, filter.ToString(), startPage, endPage, sortColumnExp, descendingOrder, SortFieldType, viewType, documentType);
            }
            catch (Exception) { Session[DATA_ACTIVE] = active; }
            return getURLFile;
        }

        /// <summary>
        /// Returns the delivery service's file-explorer view for a document of the other-documents
        /// kind.
        /// </summary>
        [DirectMethod(Timeout = 480000)]
        public string GetDocumentOther(string aGuidDocument)
        {
            SaciReferences.DeliveryServices.DeliveryClient client = new SaciReferences.DeliveryServices.DeliveryClient();
            SaciEntities.Sessions.Etc.ObSession oSession = (SaciEntities.Sessions.Etc.ObSession)(System.Web.HttpContext.Current.Session["ObSession"]);
            return client.ViewFileExplorer(oSession.Guid, aGuidDocument);
        }

        /// <summary>
        /// Picks the view the association window should show. Other documents map to stored CFDIs,
        /// every other listed view maps to other documents, and any unlisted value falls back to
        /// stored CFDIs.
        /// </summary>
        private DSLCommon.Add.ViewType GetViewTypeAssociate(DSLCommon.Add.ViewType actualView)
        {
            DSLCommon.Add.ViewType result = DSLCommon.Add.ViewType.Almacenados;
            switch (actualView)
            {
                case DSLCommon.Add.ViewType.Emitidos:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
                case DSLCommon.Add.ViewType.Almacenados:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
                case DSLCommon.Add.ViewType.NominaComplemento:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
                case DSLCommon.Add.ViewType.OtrosDocumentos:
                    result = DSLCommon.Add.ViewType.Almacenados;
                    break;
                case DSLCommon.Add.ViewType.RetencionesRecibidos:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
                case DSLCommon.Add.ViewType.RetencionesEmitidos:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
                case DSLCommon.Add.ViewType.DoctosContaBancarios:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
                case DSLCommon.Add.ViewType.PagosRecibidos:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
                case DSLCommon.Add.ViewType.PagosEmitidos:
                    result = DSLCommon.Add.ViewType.OtrosDocumentos;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Pairs with GetViewTypeAssociate. Other documents get OnlyRecived and every other listed
        /// view gets Payments. An unlisted value falls back to OnlyRecived.
        /// </summary>
        private DSLCommon.Add.PreFilter GetPrefilterAssociate(DSLCommon.Add.ViewType actualView)
        {
            DSLCommon.Add.PreFilter result = DSLCommon.Add.PreFilter.OnlyRecived;
            switch (actualView)
            {
                case DSLCommon.Add.ViewType.Emitidos:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
                case DSLCommon.Add.ViewType.Almacenados:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
                case DSLCommon.Add.ViewType.NominaComplemento:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
                case DSLCommon.Add.ViewType.OtrosDocumentos:
                    result = DSLCommon.Add.PreFilter.OnlyRecived;
                    break;
                case DSLCommon.Add.ViewType.RetencionesRecibidos:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
                case DSLCommon.Add.ViewType.RetencionesEmitidos:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
                case DSLCommon.Add.ViewType.DoctosContaBancarios:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
                case DSLCommon.Add.ViewType.PagosRecibidos:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
                case DSLCommon.Add.ViewType.PagosEmitidos:
                    result = DSLCommon.Add.PreFilter.Payments;
                    break;
            }
            return result;
        }
        #endregion

        private static int pageSize = 50;
        /// <summary>
        /// Set by GetSumTotalField in grid_RefreshData and read by GetTotal. Each request starts
        /// from 0 because the page object is new.
        /// </summary>
        private decimal TotalSum = 0;

        /// <summary>
        /// First-load query parameters kept in session. enableTabs holds one '0'/'1' flag per tab
        /// panel in the order of the panel assignments in Page_Load. f1 to f9 are filter strings
        /// from which Page_Load extracts RFCs for the enabled tabs.
        /// </summary>
        public struct CustomViewFrameData
        {
            public string description;
            public DSLCommon.MetadataDocumentRefApplicationType refApplicationType;
            public DSLCommon.Add.ViewType viewType;
            public DSLCommon.Add.PreFilter preFilter;
            public DSLCommon.Add.EnableRemoveAsoc enableRemoveAsoc;
            public string guidReference;
            public string namedRefApplicationType;
            public string enableTabs;
            public string f1;
            public string f2;
            public string f3;
            public string f4;
            public string f5;
            public string f6;
            public string f7;
            public string f8;
            public string f9;
        }
    }
}
