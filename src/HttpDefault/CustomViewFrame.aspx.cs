/*
 * Serves an Ext.Net page that lists stored documents in a grid, narrowed by a preset chosen from
 * query-string parameters, and lets the user open detail, association and export actions on the
 * selected rows. On the first request Page_Load reads the parameters into CustomViewFrameData, and
 * SetActiveControls builds an ActiveControls holding the grid, a prefilter query and the default
 * date range. Both are kept in Session under fixed keys and restored on later postbacks and direct
 * methods. grid_RefreshData and GetExportedDocument build the same search string from the dates,
 * column filters, prefilter and search box, and send it to the storage service either one page at
 * a time or all at once. Row actions collect the selected record IDs and hand them to child
 * windows or remote services, and those windows call back through ReloadGridFromUc to refresh the
 * grid.
 */
using DSLCommon;
using DSLCommon.Add;
using HttpDefault.App_Code;
using Newtonsoft.Json;
using SaciEntities.Sessions.Etc;
using SaciReferences.DeliveryServices;
using SaciReferences.DigitalStorageServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace HttpDefault
{
    public partial class CustomViewFrame : System.Web.UI.Page
    {
        /// <summary>
        /// Fixed page length used to compute the end index of every grid request; the client's own
        /// limit does not change it.
        /// </summary>
        private static int pageSize = 25;
        /// <summary>
        /// Session key holding the boxed CustomViewFrameData written on the first load and read
        /// back on every postback.
        /// </summary>
        private const string DATA_CUSTOM_VIEW_FRAME = "dataOfCustomViewFrame";
        /// <summary>
        /// Session key holding the ActiveControls object; several methods reload it from here
        /// before using it.
        /// </summary>
        private const string DATA_ACTIVE = "CustomViewFrame.active";

        /// <summary>
        /// Per-request copy of the grid, prefilter, sort and view settings restored from Session in
        /// Page_Load.
        /// </summary>
        private ActiveControls active;
        private ObSession obSession;
        /// <summary>
        /// Query-string settings for this frame, filled on the first GET and then restored from
        /// Session, so later requests do not need the parameters again.
        /// </summary>
        public CustomViewFrameData dataOfCustomViewFrame;

        /// <summary>
        /// Values taken from the query string: the reference document's GUID and description, the
        /// application type and its localized name, the view and prefilter presets, and the bit
        /// flags that control un-associating.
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
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                //Trae los datos del Session Object para poder hacer la carga con las credenciales correctas.
                
                Window_ReferenceApp.reloadgrid += new Add.windowReferenceApp.ReloadGridFromParent(ReloadGridFromUc);
                // Handlers are attached on every request, including postbacks and direct methods,
                // because event subscriptions are not kept between page instances.
                Window_Associated.reloadgrid += new Add.windowAssociated.ReloadGridFromParent(ReloadGridFromUc);
                Window_AssociatedDetail.reloadgrid += new Add.windowAssociatedDetail.ReloadGridFromParent(ReloadGridFromUc);

                // Only the initial GET parses the query string; postbacks reuse what was stored in
                // Session below.
                if (!Page.IsPostBack)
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
                    int iRefApplicationType;

                    // A missing or non-numeric parameter leaves 0, and the IsDefined checks below
                    // then decide whether the value can be used at all.
                    int.TryParse(Request["refApplicationType"], out iRefApplicationType);

                    int iViewType;
                    int.TryParse(Request["viewType"], out iViewType);

                    int iPreFilter;
                    int.TryParse(Request["preFilter"], out iPreFilter);

                    dataOfCustomViewFrame.description = Request["description"] == null ? "" : Request["description"];
                    dataOfCustomViewFrame.guidReference = Request["guidReference"] == null ? "" : Request["guidReference"];

                    // The cast only happens for defined enum values; otherwise the field keeps its
                    // default value, which still decides which resource string is looked up next.
                    if (Enum.IsDefined(typeof(DSLCommon.MetadataDocumentRefApplicationType), iRefApplicationType))
                    {
                        dataOfCustomViewFrame.refApplicationType = (DSLCommon.MetadataDocumentRefApplicationType)iRefApplicationType;
                    }

                    // Looks up the display name in the SiteResource global resources, using the
                    // enum member's name as the key.
                    dataOfCustomViewFrame.namedRefApplicationType = (string)GetGlobalResourceObject("SiteResource", dataOfCustomViewFrame.refApplicationType.ToString());

                    if (Enum.IsDefined(typeof(DSLCommon.Add.ViewType), iViewType))
                    {
                        dataOfCustomViewFrame.viewType = (DSLCommon.Add.ViewType)iViewType;
                    }

                    if (Enum.IsDefined(typeof(DSLCommon.Add.PreFilter), iPreFilter))
                    {
                        dataOfCustomViewFrame.preFilter = (DSLCommon.Add.PreFilter)iPreFilter;
                    }

                    // The default is 1 only when the parameter is absent; if it is present but not
                    // numeric, TryParse overwrites it with 0, which clears every flag.
                    int ienableRemoveAsoc = 1;
                    if (Request["enableRemoveAsoc"] != null)
                        int.TryParse(Request["enableRemoveAsoc"], out ienableRemoveAsoc);

                    // No IsDefined check here, so any integer is kept as a bit mask;
                    // getEnableDesAsoc tests its bits one by one.
                    dataOfCustomViewFrame.enableRemoveAsoc = (DSLCommon.Add.EnableRemoveAsoc)ienableRemoveAsoc;

                    // Must run after dataOfCustomViewFrame is filled, because the Reference preset
                    // calls getEnableDesAsoc, which reads refApplicationType and enableRemoveAsoc.
                    SetActiveControls(dataOfCustomViewFrame.preFilter, dataOfCustomViewFrame.viewType, dataOfCustomViewFrame.guidReference);

                    // Stores a boxed copy of the struct; later changes to the field are not
                    // written back unless it is saved again.
                    Session[DATA_CUSTOM_VIEW_FRAME] = dataOfCustomViewFrame;
                }
                else
                {
                    obSession = (ObSession)Session["ObSession"];

                    dataOfCustomViewFrame = (CustomViewFrameData)Session[DATA_CUSTOM_VIEW_FRAME];

                    if (obSession == null)
                    {
                        Response.Redirect("~/sessionError.html");
                    }
                }
                // Runs on every request, whichever branch above was taken, so ActiveControls must
                // already have been saved by SetActiveControls on the first load.
                active = (ActiveControls)Session[DATA_ACTIVE];
                // The stored grid reference came from an earlier page instance, so it is looked up
                // again by ID to get this request's control.
                active.rgv = (Ext.Net.GridPanel)Page.FindControl(active.rgv.ID);
            }
            catch (Exception ex)
            {

            }
        }

        public void ReloadGridFromUc()
        {
            // Queues client script for the current response, so the browser calls its remoteLoad()
            // function after the direct call or event returns.
            Ext.Net.X.AddScript("remoteLoad();");
        }

        /// <summary>
        /// Sets the date pickers. With false, the range runs from the first day of the previous
        /// month to the last day of the current month. With true, it runs from 1800-01-01, which in
        /// effect drops the lower bound.
        /// </summary>
        private void InitAdvancedFilters(bool allDocuments)
        {
            int iLastYear;
            int iLastMonth;
            iLastMonth = System.DateTime.Now.Month;
            iLastYear = System.DateTime.Now.Year;

            if (!allDocuments)
            {
                // AddMonths handles the year change: in January the start month becomes December
                // and the start year becomes the previous year.
                int iFirstMonth = System.DateTime.Now.AddMonths(-1).Month;
                int iFirstYear = System.DateTime.Now.AddMonths(-1).Year;
                // DaysInMonth accounts for leap years, so in February the end day is 28 or 29.
                int maxD = DateTime.DaysInMonth(iLastYear, iLastMonth);

                System.DateTime dtLastDay = new System.DateTime(iLastYear, iLastMonth, maxD);
                System.DateTime dtFirstDay = new System.DateTime(iFirstYear, iFirstMonth, 1);

                dtFrom.Value = dtFirstDay;
                dtTo.Value = dtLastDay;
            }
            else
            {
                int maxD = DateTime.DaysInMonth(iLastYear, iLastMonth);

                System.DateTime dtLastDay = new System.DateTime(iLastYear, iLastMonth, maxD);
                System.DateTime dtFirstDay = new System.DateTime(1800, 1, 1);

                dtFrom.Value = dtFirstDay;
                dtTo.Value = dtLastDay;
            }
        }

        /// <summary>
        /// Store refresh handler for the grid: builds the search string, asks the storage service
        /// for one page, binds the JSON result and reports the total row count for paging.
        /// </summary>
        protected void grid_RefreshData(object sender, Ext.Net.StoreRefreshDataEventArgs e)
        {
            int startRemote = int.Parse(e.Parameters["startRemote"]);
            int limitRemote = int.Parse(e.Parameters["limitRemote"]);
            string columnFilter = e.Parameters["columnFilter"];

            // Column filters are built with the current prefilter passed in, and are stored on
            // active so the same filter text is reused when the query is assembled below.
            active.columnFilters = SearchExtensions.GetFilters(columnFilter, active.prefilter);

            // A negative start is clamped to 0. The end is start plus pageSize, so for example
            // start 50 requests rows up to index 75.
            int newstart = e.Start < 0 ? 0 : e.Start;
            int newend = newstart + pageSize;
            active.sortColumn = e.Sort + " " + e.Dir.ToString().ToLower();

            StringBuilder sbFilter = new StringBuilder();
            int iCount = 0;

            Ext.Net.Store store = ((Ext.Net.GridPanel)Page.FindControl(active.rgv.ID)).GetStore();
       
            DigitalStorageClient client = new DigitalStorageClient();
            active = (ActiveControls)Session[DATA_ACTIVE];

            try
            {
                System.DateTime dtFrom;
                System.DateTime.TryParse(this.dtFrom.Value != null ? this.dtFrom.Value.ToString() : "", out dtFrom);
                System.DateTime dtTo;
                System.DateTime.TryParse(this.dtTo.Value != null ? this.dtTo.Value.ToString() : "", out dtTo);

                // For the timestamp view, the same date range is aimed at the timeStamp field by
                // rewriting every quoted term that begins with fecha:.
                if (active.ViewType != DSLCommon.Add.ViewType.ListDateForTimestamp)
                {
                    sbFilter.Append(SearchExtensions.GetFilterDates(dtFrom, dtTo));
                }
                else
                {
                    sbFilter.Append(SearchExtensions.GetFilterDates(dtFrom, dtTo).Replace("\"fecha:", "\"timeStamp:"));
                }
               

                string columnFilterName = string.Empty;
                bool sortDescending = false;

                // Maps the sort column name coming from the grid to a search field name, and the
                // field type decides how the service orders values.
                columnFilterName = SearchExtensions.GetFilterNameByString(e.Sort, active.prefilter);
                SortFieldType _sortFieldType = SearchExtensions.GetSortFieldType(columnFilterName);

                if (!string.IsNullOrEmpty(e.Dir.ToString()))
                {
                    // Only "desc", in any letter case, sorts descending; any other direction sorts
                    // ascending.
                    sortDescending = e.Dir.ToString().ToLower() == "desc" ? true : false;
                }


                // Query parts are joined with single spaces in this order: dates, column filters,
                // prefilter, and then the free-text term.
                if (!string.IsNullOrEmpty(active.columnFilters))
                {
                    sbFilter.Append(" " + active.columnFilters);
                }

                if (!string.IsNullOrEmpty(active.prefilter))
                {
                    sbFilter.Append(" " + active.prefilter);
                }

                if (!string.IsNullOrEmpty(txtSearchTerm.Text))
                {
                    // When approximations are checked, a trailing ~ is added inside the quotes, so
                    // "factura" becomes "factura~".
                    if (chkAproximaciones.Checked)
                    {
                        sbFilter.Append(" \"" + txtSearchTerm.Text + "~\"");
                    }
                    else
                    {
                        sbFilter.Append(" \"" + txtSearchTerm.Text + "\"");
                    }
                }

                // Converts between the two ViewType enums by member name, so both must have a
                // member with the same name or Enum.Parse throws.
                SaciReferences.DigitalStorageServices.ViewType vViewType = (SaciReferences.DigitalStorageServices.ViewType)Enum.Parse(typeof(SaciReferences.DigitalStorageServices.ViewType), active.ViewType.ToString());

                if (string.IsNullOrEmpty(columnFilterName))
                {
                    // With no usable sort column, results are ordered by the fecha field.
                    columnFilterName = "fecha";
                }

                PVResultHeader result = client.SearchDocumentDSL(obSession.Guid, sbFilter.ToString(), newstart, newend, columnFilterName, sortDescending, _sortFieldType, vViewType);

                if (result != null)
                {
                    if (!string.IsNullOrEmpty(result.PVResultsJSON))
                    {
                        store.DataSource = JsonConvert.DeserializeObject(result.PVResultsJSON);
                        store.DataBind();

                        // TotalRows is the full match count, not the page size, so the grid pager
                        // can show every page.
                        iCount = result.TotalRows;
                    }
                }
            }
            catch (Exception ex)
            {
                Session[DATA_ACTIVE] = active;
            }

            // Stays 0 when the service returns nothing or the call fails, which leaves the grid
            // with no pages.
            e.Total = iCount;
        }

        /// <summary>
        /// Writes the current ActiveControls back to Session so later requests see any changes.
        /// </summary>
        private void ClearTab()
        {
            Session[DATA_ACTIVE] = active;
        }

        /// <summary>
        /// Builds a fresh ActiveControls for a preset. It picks the grid, sets a prefilter query
        /// clause, toggles the associate and un-associate menu items and buttons, and sets the date
        /// range, then stores the result in Session.
        /// </summary>
        private void SetActiveControls(DSLCommon.Add.PreFilter type, DSLCommon.Add.ViewType viewType, string guidReference)
        {
            try
            {                
                active = new ActiveControls();
                active.ViewType = viewType;

                // Status clause shared by several presets; the trailing space keeps it apart from
                // any clause added after it.
                String appStatus = "\"appStatus:Recibido\" ";
                switch (type)
                {
                    case DSLCommon.Add.PreFilter.PaymentComplements:
                        active.rgv = gridAlmacenados;
                        // Limits results to documents whose issuer RFC is the session's own RFC.
                        active.prefilter = "\"emisor rfc:" + obSession.ControlTagSaci.Rfc + "\" ";
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.AppStatus:
                        active.rgv = gridAlmacenados;
                        active.prefilter = appStatus;
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.TypeReferenceOmitComercial:
                        active.rgv = gridAlmacenados;
                        // Combines the status clause with an exclusion of the Comercial reference
                        // type.
                        active.prefilter = appStatus + "\"appTypeReference:NOT Comercial\" ";
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.TypeReferenceViatico:
                        active.rgv = gridAlmacenados;
                        active.prefilter = appStatus;
                        // This preset swaps the normal associate menu item for the alternative
                        // one.
                        MnuiAsociarDoc.Hidden = true;
                        MenuItemAsoc2.Hidden = false;
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.PaymentProject:
                        active.rgv = gridAlmacenados;
                        // The clauses are joined in one string, including an explicit OR, so how
                        // they group depends on the search service's query parser.
                        active.prefilter = appStatus + "\"appNoPaymentStatus:Proyectado\" OR " + "\"appNoPaymentStatus:NOT Pagado\" ";
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.Coi:
                        active.rgv = gridAlmacenados;
                        active.prefilter = appStatus;
                        InitAdvancedFilters(false);
                        break;
                    case DSLCommon.Add.PreFilter.Reference:
                        active.rgv = gridAlmacenados;
                        // Shows only the documents already linked to the given reference GUID. The
                        // un-associate controls replace the associate ones, and the date range is
                        // opened fully so older linked documents are not hidden.
                        active.prefilter = "\"DocumentReference:" + guidReference + "\" ";
                        MnuiDesasociarDoc.Hidden = false;
                        MnuiAsociarDoc.Hidden = true;
                        
                        btnDesasociarDoc.Hidden = false;
                        btnAsociarDoc.Hidden = true;

                        // getEnableDesAsoc returns the value for Disabled, so false means the
                        // control is usable.
                        MnuiDesasociarDoc.Disabled = getEnableDesAsoc();
                        btnDesasociarDoc.Disabled = getEnableDesAsoc();
                        InitAdvancedFilters(true);
                        break;
                    default:
                        // Other presets only set the default date range; the grid and prefilter
                        // keep their initial values.
                        InitAdvancedFilters(false);
                        break;
                }

                Session[DATA_ACTIVE] = active;
            }
            catch (System.Exception ex)
            {

            }
        }

        /// <summary>
        /// Returns false, meaning un-associating is allowed, when the bit for the current
        /// application type is set: 1 Contabilidad, 2 Banco, 4 Viatico, 8 Comercial. For example, a
        /// mask of 5 enables it for Contabilidad and Viatico and disables it for Banco and
        /// Comercial.
        /// </summary>
        private bool getEnableDesAsoc()
        {
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Contabilidad && ((int)dataOfCustomViewFrame.enableRemoveAsoc & 1) == 1)
            {
                return false;
            }
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Banco && ((int)dataOfCustomViewFrame.enableRemoveAsoc & 2) == 2)
            {
                return false;
            }
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Viatico && ((int)dataOfCustomViewFrame.enableRemoveAsoc & 4) == 4)
            {
                return false;
            }
            if (dataOfCustomViewFrame.refApplicationType == DSLCommon.MetadataDocumentRefApplicationType.Comercial && ((int)dataOfCustomViewFrame.enableRemoveAsoc & 8) == 8)
            {
                return false;
            }

            return true;
        }

        [Ext.Net.DirectMethod()]
        public void ShowDetails(int type)
        {
            try
            {
                // Reloads ActiveControls from Session before reading the grid's selection.
                active = (ActiveControls)Session[DATA_ACTIVE];

                Ext.Net.RowSelectionModel sm = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;
                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> lSelectedArr = new List<string>();
                    DSLCommon.MetadataAppType _MetadataAppType;
                    foreach (Ext.Net.SelectedRow row in sm.SelectedRows)
                    {
                        // RecordID is the row's store record ID, which later calls pass on as the
                        // document identifier.
                        lSelectedArr.Add(row.RecordID);
                    }

                    _MetadataAppType = DSLCommon.MetadataAppType.Unknown;

                    if (Enum.IsDefined(typeof(DSLCommon.MetadataAppType), type))
                    {
                        _MetadataAppType = (DSLCommon.MetadataAppType)type;
                    }

                    Window_ReferenceApp.SetDetails(lSelectedArr, _MetadataAppType);

                    Window_ReferenceApp.Show();
                }
                else
                {
                    Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is shown to the user as a message box with the exception text
                // instead of being returned to the client.
                Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                {
                    Title = "Error",
                    Message = ex.Message,
                    Buttons = Ext.Net.MessageBox.Button.OK,
                    Icon = Ext.Net.MessageBox.Icon.ERROR
                });
            }
        }

        [Ext.Net.DirectMethod()]
        public void Associated( )
        {
            // Unlike ShowDetails, this uses the active object restored in Page_Load and rethrows
            // errors to the direct-method caller.
            try
            {
               
                Ext.Net.RowSelectionModel sm = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> lSelectedArr = new List<string>();

                    foreach (Ext.Net.SelectedRow row in sm.SelectedRows)
                    {
                        lSelectedArr.Add(row.RecordID);
                    }
                    
                    Window_Associated.SetDetails(lSelectedArr, dataOfCustomViewFrame.description, dataOfCustomViewFrame.guidReference, dataOfCustomViewFrame.refApplicationType.ToString());

                    Window_Associated.Show();
                    
                }
                else
                {
                    Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        [Ext.Net.DirectMethod()]
        public void RemoveAssociated()
        {
            try
            {


                Ext.Net.RowSelectionModel sm = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    // Without a reference GUID there is nothing to unlink from, so the user gets
                    // an error message instead.
                    if (!string.IsNullOrEmpty(dataOfCustomViewFrame.guidReference))
                    {
                        DigitalStorageClient _DigitalStorageClient = new DigitalStorageClient();

                        foreach (Ext.Net.SelectedRow row in sm.SelectedRows)
                        {
                            // One service call per selected row; if one throws, the rows before it
                            // have already been unlinked and the rest are skipped.
                            _DigitalStorageClient.RemoveReference(obSession.Guid, row.RecordID, dataOfCustomViewFrame.guidReference);
                        }

                        ReloadGridFromUc();

                        Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                        {
                            Title = "Información",
                            Message = "Guardado Correctamente",
                            Buttons = Ext.Net.MessageBox.Button.OK,
                            Icon = Ext.Net.MessageBox.Icon.INFO
                        });
                    }
                    else
                    {
                        Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                        {
                            Title = "Error",
                            Message = "Sin documento Referencia Seleccionado.",
                            Buttons = Ext.Net.MessageBox.Button.OK,
                            Icon = Ext.Net.MessageBox.Icon.ERROR
                        });

                    }
                }
                else
                {
                    Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (System.Exception ex)
            {
                throw;
            }
            finally
            {
                // Hides the client's loading mask in every outcome, including when an exception is
                // rethrown.
                Ext.Net.X.Mask.Hide();
            }
        }

        [Ext.Net.DirectMethod()]
        public void AssociatedDetail()
        {
            try
            {
                Ext.Net.RowSelectionModel sm = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> lSelectedArr = new List<string>();

                    foreach (Ext.Net.SelectedRow row in sm.SelectedRows)
                    {
                        lSelectedArr.Add(row.RecordID);
                    }

                    Window_AssociatedDetail.SetDetails(lSelectedArr, dataOfCustomViewFrame.enableRemoveAsoc);

                    Window_AssociatedDetail.Show();

                }
                else
                {
                    Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        [Ext.Net.DirectMethod(Timeout=(180*1000))]
        public string GetPDF(string aGuidDocument)
        {
            DeliveryClient _DeliveryClient = new DeliveryClient();
            // Reads the session through HttpContext.Current rather than the obSession field.
            ObSession _ObSession = (ObSession)System.Web.HttpContext.Current.Session["ObSession"];
            return _DeliveryClient.GetPDF(_ObSession.Guid, aGuidDocument);
        }

        [Ext.Net.DirectMethod(Timeout = (180 * 1000))]
        public string GetDocuments(string columnFilter, string sortColumn, string sortDir, string file)
        {
            // IsDefined compares names exactly, so the uppercased text must equal a member name;
            // anything else is sent as Unknown.
            file = file.ToUpper();
            ExportDocumentDSLDocumentType documentType = ExportDocumentDSLDocumentType.Unknown;
            if (Enum.IsDefined(typeof(ExportDocumentDSLDocumentType), file))
            {
                documentType = (ExportDocumentDSLDocumentType)Enum.Parse(typeof(ExportDocumentDSLDocumentType), file, true);
            }
            return GetExportedDocument(columnFilter, sortColumn, sortDir, documentType);
        }

        /// <summary>
        /// Builds the same search string as grid_RefreshData from the given filter and sort values,
        /// but requests rows 0 to 99999999 so the export covers all matches in one call. It returns
        /// an empty string if the call fails.
        /// </summary>
        private string GetExportedDocument(string columnFilter, string sortColumn, string sortDir, ExportDocumentDSLDocumentType documentType)
        {
            string documents = "";
            string columnFilters = SearchExtensions.GetFilters(columnFilter, active.prefilter);
            int start = 0;
            int limit = 99999999;
            string sortColumnDir = sortColumn + " " + sortDir.ToLower();
            StringBuilder sbFilter = new StringBuilder();
            DigitalStorageClient dsclient = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
            active = (ActiveControls)this.Session[DATA_ACTIVE];
            try
            {
                System.DateTime dtFrom;
                System.DateTime.TryParse(this.dtFrom.Value != null ? this.dtFrom.Value.ToString() : "", out dtFrom);
                System.DateTime dtTo;
                System.DateTime.TryParse(this.dtTo.Value != null ? this.dtTo.Value.ToString() : "", out dtTo);


                if (active.ViewType != DSLCommon.Add.ViewType.ListDateForTimestamp)
                {
                    sbFilter.Append(SearchExtensions.GetFilterDates(dtFrom, dtTo));
                }
                else
                {
                    sbFilter.Append(SearchExtensions.GetFilterDates(dtFrom, dtTo).Replace("\"fecha:", "\"timeStamp:"));
                }

               
                string columnFilterName = string.Empty;
                bool sortDescending = false;


                columnFilterName = SearchExtensions.GetFilterNameByString(sortColumn, active.prefilter);
                SortFieldType _sortFieldType = SearchExtensions.GetSortFieldType(columnFilterName);
                if (!string.IsNullOrEmpty(sortDir))
                {
                    sortDescending = sortDir.ToLower() == "desc" ? true : false;
                }
                if (!string.IsNullOrEmpty(columnFilters))
                {
                    sbFilter.Append(" " + columnFilters);
                }
                if (!string.IsNullOrEmpty(active.prefilter))
                {
                    sbFilter.Append(" " + active.prefilter);
                }

                if (!string.IsNullOrEmpty(txtSearchTerm.Text))
                {
                    if(chkAproximaciones.Checked)
                    {
                        sbFilter.Append(" \"" + txtSearchTerm.Text + "~\"");
                    }
                    else
                    {
                        sbFilter.Append(" \"" + txtSearchTerm.Text + "\"");
                    }
                }

                SaciReferences.DigitalStorageServices.ViewType vViewType = (SaciReferences.DigitalStorageServices.ViewType)Enum.Parse(typeof(SaciReferences.DigitalStorageServices.ViewType), active.ViewType.ToString());

                if(string.IsNullOrEmpty(columnFilterName))
                {
                    columnFilterName = "fecha";
                }
                    documents = dsclient.ExportDocumentDSL(obSession.Guid, sbFilter.ToString(), start, limit, columnFilterName, sortDescending, _sortFieldType, vViewType, documentType);
                
            }
            catch (System.Exception ex)
            {
                // On failure the current ActiveControls is saved back to Session and the empty
                // result is returned.
                this.Session[DATA_ACTIVE] = this.active;
            }

            return documents;
        }

        [Ext.Net.DirectMethod(Timeout = (180 * 1000))]
        public string GetDocumentsSelected()
        {
            string documents = "";
            DeliveryClient dclient = new DeliveryClient();
            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                Ext.Net.RowSelectionModel sm = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (sm != null && sm.SelectedRows.Count > 0)
                {
                    List<string> lSelectedArr = new List<string>();

                    foreach (Ext.Net.SelectedRow row in sm.SelectedRows)
                    {
                        lSelectedArr.Add(row.RecordID);
                    }

                    // ToArray is called with an explicit type argument because the service takes a
                    // string array rather than a list.
                    documents = dclient.ExportDocuments(obSession.Guid, lSelectedArr.ToArray<string>());
                }
                else
                {
                    Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (System.Exception ex)
            {
                Ext.Net.X.Msg.Show(new Ext.Net.MessageBoxConfig
                {
                    Title = "Ocurrió un problema",
                    Message = "No fue posible exportar los documentos. " + ex.Message,
                    Buttons = Ext.Net.MessageBox.Button.OK,
                    Icon = Ext.Net.MessageBox.Icon.ERROR
                });
            }
            return documents;
        }
    }
}
