/*
 * Serves a tabbed page whose grids list stored documents, split across several tab panels, and
 * fetches them page by page from a digital storage search service. On first load, Page_Load reads
 * the SACI session settings to decide which panels are hidden. It also seeds a shared
 * ActiveControls object and the default date range, and keeps the state in the ASP.NET session.
 * OnTabChange then switches the active grid, view type and query prefilter held in ActiveControls.
 * grid_RefreshData joins dates, prefilter, column filters and search text into one filter string
 * for the service. The Direct methods act on the rows selected in the active grid: they show
 * details, associate, export, validate or delete documents.
 */
using DSLCommon.Add;
using HttpDefault.Add;
using HttpDefault.App_Code;
using Newtonsoft.Json.Linq;
using SaciEntities.Sessions.Etc;
using SaciReferences;
using SaciReferences.ConfigurationServices;
using SaciReferences.DeliveryServices;
using SaciReferences.DigitalStorageServices;
using SaciReferences.SessionsServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Globalization;
using System.Text;
using System.Web.UI.WebControls;
using SaciEntities.Sessions;
using DSLCommon;

namespace HttpDefault
{
    public partial class VisorADD : System.Web.UI.Page
    {
        private static int pageSize = 50;
        /// <summary>
        /// Per-request handle to the ActiveControls kept in Session under DATA_ACTIVE, holding the
        /// current grid, view type, prefilter, column filters and sort. Page_Load and several
        /// Direct methods reassign it from the session, so separate requests share one tab state.
        /// </summary>
        private ActiveControls active;
        /// <summary>
        /// Set only in Page_Load from Session["ObSession"], so the Direct methods that read this
        /// field depend on Page_Load having run earlier in the same request.
        /// </summary>
        private ObSession obSession;
        /// <summary>
        /// Session key for the EnableRemoveAsoc value parsed on first load from the
        /// enableRemoveAsoc query parameter and later handed to the associated-detail window.
        /// </summary>
        private const string ENABLE_REMOVE_ASOC = "VisorADD.enableRemoveAsoc";
        /// <summary>
        /// Associate appends a space and the current short date to this text to build the
        /// description it passes to the association window.
        /// </summary>
        private const string DEFAULT_VALUE_ASOC_DESCRIPT = "Documento Asociado";
        /// <summary>
        /// Session key under which the shared ActiveControls instance is stored between requests.
        /// </summary>
        private const string DATA_ACTIVE = "VisorADD.active";
        /// <summary>
        /// Stays 0 unless grid_RefreshData sees a column filter or search term and asks the service
        /// for the sum; GetTotal formats this value for the total labels.
        /// </summary>
        private decimal TotalSum = 0;

        /// <summary>
        /// Runs on every request, including Direct calls. It wires the child windows' reload
        /// events, then does first-load setup or restores the session on postback. It reattaches
        /// the live grid control to the stored ActiveControls and hides the word-search controls
        /// when the storage reports SQL.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Handlers are not kept between requests, so all three windows are rewired on
                // every load; each of their reload events ends in ReloadGridFromUc.
                this.Window_ReferenceApp.reloadgrid += new windowReferenceApp.ReloadGridFromParent(this.ReloadGridFromUc);

                this.Window_AssociatedDetail.reloadgrid += new windowAssociatedDetail.ReloadGridFromParent(this.ReloadGridFromUc);

                this.WindowAssociate_Recived.reloadgrid += new windowAssociate_Received.ReloadGridFromParent(this.ReloadGridFromUc);


                if (!Page.IsPostBack)
                {
                    // Without a stored ObSession the user is sent to Logout.aspx;
                    // Response.Redirect with one argument ends the response, so the setup below is
                    // not reached.
                    if (Session["ObSession"] == null)
                    {
                        Response.Redirect("Logout.aspx");
                    }
                    else
                    {
                        obSession = (ObSession)Session["ObSession"];
                    }

                    // Settings come from the SACI session service for the stored guid, arriving as
                    // strings of the form key=value.
                    ISessionServices saciSvc = new SessionServicesClient();
                    SaciEntities.Sessions.Session session; //Sesión actual en SACI
                    // Setting keys that, when any of them is present, replace the application-type
                    // masks with per-tab visibility read from the settings.
                    string[] pestanasControl = { "PFacturasRecibidas", "PFacturasEmitidas", "PSobreRecibos", "POtrosDocumentos", "PRetencionesRecibidas", "PRetencionesEmitidas", "PContabilidadElectronica", "PPagosRecibidos", "PPagosEmitidos" };
                    session = saciSvc.GetSession(new SaciEntities.Sessions.Session { guid = obSession.Guid });
                    var sessionValues = saciSvc.GetValues(session);
                    Dictionary<string, string> sessionValuesDictionary = new Dictionary<string, string>();
                    int val;
                    foreach (var setting in sessionValues)
                    {
                        // Splits on every '=' but keeps only the first two parts, so a value
                        // containing '=' is cut at that point. A setting with no '=' makes
                        // ElementAt(1) throw, and a repeated key makes Add throw.
                        string[] keyValue = setting.Split(new char[] { '=' });
                        sessionValuesDictionary.Add(keyValue.ElementAt(0), keyValue.ElementAt(1));
                    }

                    // Counts how many tab keys appear among the settings; with none, the visible
                    // tabs depend only on the application type of the session.
                    if (pestanasControl.Where(pestana => sessionValuesDictionary.Any(p => pestana == p.Key)).Count() == 0)
                    {
                        // Each mask hides a different set of panels. For example, NOMINASEXT
                        // leaves only the payroll receipt panel and makes it active, while
                        // CONTASAT hides only that panel.
                        switch (session.aplication.type)
                        {
                            case SaciEntities.Sessions.Type.NOMINASEXT:
                                MascaraNominas();
                                break;
                            case SaciEntities.Sessions.Type.CONTASAT:
                                MascaraContabilidad();
                                break;
                            case SaciEntities.Sessions.Type.IDEAS:
                                MascaraBancos();
                                break;
                            case SaciEntities.Sessions.Type.EXCED:
                            case SaciEntities.Sessions.Type.EXPVEXT:
                            case SaciEntities.Sessions.Type.ADDEXT:
                                MascaraComercial();
                                break;
                            default:
                                MascaraDefault();
                                break;
                        }
                    }
                    else
                    {
                        // With any tab key present, every panel starts hidden and
                        // VistaPersonalizada sets only panels whose key exists, so a tab without
                        // its key stays hidden.
                        pnlAlmacenados.Hidden = true;
                        pnlEmitidos.Hidden = true;
                        pnlReciboNomina.Hidden = true;
                        pnlOtrosDocumentos.Hidden = true;
                        pnlRetencionesRecibidas.Hidden = true;
                        pnlRetencionesEmitidas.Hidden = true;
                        pnlDoctosContaBan.Hidden = true;
                        pnlPagosRecibidos.Hidden = true;
                        pnlPagosEmitidos.Hidden = true;
                        VistaPersonalizada(sessionValuesDictionary);
                    }

                    // Defaults to 1 when the parameter is absent. If it is present but not an
                    // integer, TryParse writes 0 into val, so (EnableRemoveAsoc)0 is stored.
                    val = 1;//1 es habilitado
                    if (Request["enableRemoveAsoc"] != null)
                    {
                        Int32.TryParse(Request["enableRemoveAsoc"], out val);
                    }
                    // The cast does not check the integer against the enum's members, so any
                    // parsed number is stored as is.
                    Session[ENABLE_REMOVE_ASOC] = (EnableRemoveAsoc)val;

                    // A fresh ActiveControls starts on gridAlmacenados with the GridAlamcenados
                    // view type, matching the panel that is open before any OnTabChange call.
                    active = new ActiveControls();
                    Session[DATA_ACTIVE] = active;
                    active.rgv = gridAlmacenados;
                    active.ViewType = DSLCommon.Add.ViewType.GridAlamcenados;
                    // Default dates must be in place before the first store refresh reads dtFrom
                    // and dtTo.
                    InitAdvancedFilters();
                    txtSearchTerm.Focus();
                }
                else
                {
                    // On postbacks only ObSession is restored; the session-setting tab setup and
                    // the enableRemoveAsoc parsing are not redone.
                    obSession = (ObSession)Session["ObSession"];
                    if (obSession == null)
                    {
                        Response.Redirect("Logout.aspx");
                    }
                }

                // On postbacks the grid reference kept in the session belongs to an earlier page
                // instance. It is swapped for this page's control with the same ID, so selection
                // reads in the Direct methods see this request's control.
                active = (ActiveControls)Session[DATA_ACTIVE];
                active.rgv = (Ext.Net.GridPanel)this.Page.FindControl(active.rgv.ID);


                //Se consulta por primera vez la configuración de sql para ocultar la pestaña de busqueda por palabras
                ConfigurationClient client = new ConfigurationClient();
                // Connection settings come from the configuration service, and the stored password
                // value is decoded with Util.decryptSaciPDBValue before use.
                var DBServer = (string)client.GetValue("Saci.exe", "AppSettings", "DBServerName");
                var DBUserName = (string)client.GetValue("Saci.exe", "AppSettings", "DBUserName");
                var DBpass = (string)client.GetValue("Saci.exe", "AppSettings", "DBPassword");
                DBpass = Util.decryptSaciPDBValue(DBpass);
                // Checked on every request. When getStorageName reports "SQL" for this session's
                // storage, the free-text box, its approximation checkbox and the two display
                // fields beside them are hidden.
                if (DSLCommon.SQLStorage.SqlConnector.getStorageName(obSession.ControlTagSaci.GuidDSL, DBServer, DBUserName, DBpass).Equals("SQL"))
                {
                    DisplayField2.Visible = false;

                    txtSearchTerm.Visible = false;
                    chkAproximaciones.Visible = false;
                    DisplayField3.Visible = false;
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Hides eight of the nine panels, leaving only the payroll receipts panel, and makes that
        /// panel the active tab.
        /// </summary>
        private void MascaraNominas()
        {
            pnlAlmacenados.Hidden = true;
            pnlEmitidos.Hidden = true;
            pnlOtrosDocumentos.Hidden = true;
            pnlRetencionesEmitidas.Hidden = true;
            pnlRetencionesRecibidas.Hidden = true;
            pnlDoctosContaBan.Hidden = true;
            tabPanelMain.ActiveTab = pnlReciboNomina;
            pnlPagosRecibidos.Hidden = true;
            pnlPagosEmitidos.Hidden = true;
        }

        /// <summary>
        /// Mask for CONTASAT: hides only the payroll receipts panel.
        /// </summary>
        private void MascaraContabilidad()
        {
            pnlReciboNomina.Hidden = true;
        }

        /// <summary>
        /// Mask for IDEAS: hides the payroll receipts and accounting-documents panels.
        /// </summary>
        private void MascaraBancos()
        {
            pnlReciboNomina.Hidden = true;
            pnlDoctosContaBan.Hidden = true;
        }

        /// <summary>
        /// Mask for application types without their own case: keeps the received, issued and
        /// other-documents panels and hides the remaining six.
        /// </summary>
        private void MascaraDefault()
        {
            pnlReciboNomina.Hidden = true;
            pnlRetencionesEmitidas.Hidden = true;
            pnlRetencionesRecibidas.Hidden = true;
            pnlDoctosContaBan.Hidden = true;
            pnlPagosEmitidos.Hidden = true;
            pnlPagosRecibidos.Hidden = true;
        }

        /// <summary>
        /// Mask for EXCED, EXPVEXT and ADDEXT: like MascaraDefault, except that both payment panels
        /// stay visible.
        /// </summary>
        private void MascaraComercial()
        {
            pnlReciboNomina.Hidden = true;
            pnlRetencionesEmitidas.Hidden = true;
            pnlRetencionesRecibidas.Hidden = true;
            pnlDoctosContaBan.Hidden = true;
        }

        #region Vistas Personalizadas con Web.Config
        /// <summary>
        /// Each present key sets its panel's Hidden flag from the value text, so "true" hides and
        /// "false" shows. Convert.ToBoolean accepts those words in any letter case but throws
        /// FormatException on other text such as "1".
        /// </summary>
        public void VistaPersonalizada(Dictionary<string, string> aPestanas)
        {
            if (aPestanas.ContainsKey("PFacturasRecibidas")) { pnlAlmacenados.Hidden = Convert.ToBoolean(aPestanas["PFacturasRecibidas"]); }
            if (aPestanas.ContainsKey("PFacturasEmitidas")) { pnlEmitidos.Hidden = Convert.ToBoolean(aPestanas["PFacturasEmitidas"]); }
            if (aPestanas.ContainsKey("PSobreRecibos")) { pnlReciboNomina.Hidden = Convert.ToBoolean(aPestanas["PSobreRecibos"]); }
            if (aPestanas.ContainsKey("POtrosDocumentos")) { pnlOtrosDocumentos.Hidden = Convert.ToBoolean(aPestanas["POtrosDocumentos"]); }
            if (aPestanas.ContainsKey("PRetencionesRecibidas")) { pnlRetencionesRecibidas.Hidden = Convert.ToBoolean(aPestanas["PRetencionesRecibidas"]); }
            if (aPestanas.ContainsKey("PRetencionesEmitidas")) { pnlRetencionesEmitidas.Hidden = Convert.ToBoolean(aPestanas["PRetencionesEmitidas"]); }
            if (aPestanas.ContainsKey("PContabilidadElectronica")) { pnlDoctosContaBan.Hidden = Convert.ToBoolean(aPestanas["PContabilidadElectronica"]); }
            if (aPestanas.ContainsKey("PPagosRecibidos")) { pnlPagosRecibidos.Hidden = Convert.ToBoolean(aPestanas["PPagosRecibidos"]); }
            if (aPestanas.ContainsKey("PPagosEmitidos")) { pnlPagosEmitidos.Hidden = Convert.ToBoolean(aPestanas["PPagosEmitidos"]); }
        }
        #endregion

        #region método para volver a consultar a la bd

        /// <summary>
        /// Does not query by itself: it queues the client script remoteLoad() in the current
        /// response. The child windows' reload events and DeleteDocuments both route here.
        /// </summary>
        public void ReloadGridFromUc()
        {
            Ext.Net.ExtNet.AddScript("remoteLoad();");
        }
        #endregion

        #region Functions

        /// <summary>
        /// Default range runs from day 1 of the previous month to the last day of the current
        /// month. In January, AddMonths(-1) rolls the start back to 1 December of the previous
        /// year.
        /// </summary>
        private void InitAdvancedFilters()
        {
            int year = DateTime.Now.Year;
            int mes = DateTime.Now.Month;

            DateTime actualDate = DateTime.Now.AddMonths(-1);
            int periodPeviousMonth = actualDate.Month;
            int periodoPreviousYear = actualDate.Year;

            // DaysInMonth accounts for leap years, so a February range ends on the 28th or 29th.
            int dayMonth = DateTime.DaysInMonth(year, mes);

            DateTime dateTo = new DateTime(year, mes, dayMonth);
            DateTime dateFrom = new DateTime(periodoPreviousYear, periodPeviousMonth, 1);

            dtFrom.Value = dateFrom;
            dtTo.Value = dateTo;
        }

        /// <summary>
        /// Store refresh handler for whichever grid is active. It works out the row window and
        /// builds the filter, calls SearchDocumentDSL, and may merge a second search. It then
        /// updates the total labels and binds the JSON rows, with e.Total giving the row count for
        /// paging.
        /// </summary>
        protected void grid_RefreshData(object sender, Ext.Net.StoreRefreshDataEventArgs e)
        {
            object mpagesize;
            string columnFilter = e.Parameters["columnFilter"];
            bool esOtrosDoctos = false;
            // GetFilters turns the client's columnFilter parameter into query clauses, with the
            // tab prefilter passed in. The result is kept in active so the total check below can
            // see it.
            active.columnFilters = columnFilter.GetFilters(active.prefilter);
            // A negative start from the client is clamped to 0.
            int start = e.Start < 0 ? 0 : e.Start;
            int endPag = 0;

            // Each view type takes its page size from its own combo box. esOtrosDoctos marks
            // GridOtros and GridDoctosContaBan, whose totals are never summed.
            mpagesize = 0;
            if (active.ViewType == DSLCommon.Add.ViewType.GridOtros)
            {
                mpagesize = ComboBox1.Value;
                esOtrosDoctos = true;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridEmitidos)
            {
                mpagesize = ComboBox4.Value;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridAlamcenados)
            {
                mpagesize = ComboBox3.Value;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridReciboNomina)
            {
                mpagesize = ComboBox2.Value;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridRetencionesRecibidas)
            {
                mpagesize = ComboRetRecibidas.Value;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridRetencionesEmitidas)
            {
                mpagesize = ComboRetEmitidas.Value;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridDoctosContaBan)
            {
                mpagesize = ComboDoctosContaBan.Value;
                esOtrosDoctos = true;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridPagosRecibidos)
            {
                mpagesize = ComboPagosRecibidos.Value;
            }

            if (active.ViewType == DSLCommon.Add.ViewType.GridPagosEmitidos)
            {
                mpagesize = ComboPagosEmitidos.Value;
            }

            // endPag is start plus a row count: the client's limit when positive, otherwise the
            // active combo's value. For example, start 50 with limit 50 gives 100; with no
            // matching view type mpagesize stays 0 and endPag equals start.
            if (e.Limit > 0)
            {
                endPag = start + e.Limit;
            }
            else
            {
                endPag = start + Convert.ToInt32(mpagesize);

            }
            // Stores the sort as the column name, a space and the lower-cased direction text.
            active.sortColumn = e.Sort + " " + e.Dir.ToString().ToLower();

            StringBuilder filterBuilder = new StringBuilder();
            int total = 0;

            // Store of the grid that receives the rows of this refresh.
            Ext.Net.Store store = ((Ext.Net.GridPanel)this.Page.FindControl(active.rgv.ID)).GetStore();
            DigitalStorageClient autorityClient = new DigitalStorageClient();

            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                DateTime auxDate;
                // A missing or unparsable date leaves DateTime.MinValue, since TryParse writes the
                // default value on failure; both bounds still go to GetFilterDates.
                DateTime.TryParse(dtFrom.Value != null ? dtFrom.Value.ToString() : "", out auxDate);

                DateTime auxDateTo;
                DateTime.TryParse(dtTo.Value != null ? dtTo.Value.ToString() : "", out auxDateTo);

                // GetFilterDates produces a clause keyed on fecha; the GridOtros view filters on
                // timeStamp and GridDoctosContaBan on EmisionDate, so the key prefix is replaced
                // for those two.
                switch (active.ViewType)
                {
                    case DSLCommon.Add.ViewType.GridOtros:
                        filterBuilder.Append(auxDate.GetFilterDates(auxDateTo).Replace("\"fecha:", "\"timeStamp:"));
                        break;
                    case DSLCommon.Add.ViewType.GridDoctosContaBan:
                        filterBuilder.Append(auxDate.GetFilterDates(auxDateTo).Replace("\"fecha:", "\"EmisionDate:"));
                        break;
                    default:
                        filterBuilder.Append(auxDate.GetFilterDates(auxDateTo));
                        break;
                }

                string keySort = string.Empty;
                bool asc = true;

                // Maps the grid's sort column to a search field name using the prefilter; an empty
                // result falls back to a date field further down.
                keySort = HttpDefault.App_Code.SearchExtensions.GetFilterNameByString(e.Sort, active.prefilter);

                // sfType is computed from the mapped name before that fallback, so a fallback key
                // keeps the type derived for an empty name.
                SortFieldType sfType = HttpDefault.App_Code.SearchExtensions.GetSortFieldType(keySort);

                if (!String.IsNullOrEmpty(e.Dir.ToString()))
                {
                    asc = e.Dir.ToString().ToLower() != "asc" ? true : false;
                }

                // Clauses are joined with spaces in a fixed order: date range, column filters, tab
                // prefilter, then the quoted search term.
                if (!String.IsNullOrEmpty(active.columnFilters))
                {
                    filterBuilder.Append(" " + active.columnFilters);
                }

                if (!String.IsNullOrEmpty(active.prefilter))
                {
                    filterBuilder.Append(" " + active.prefilter);
                }

                if (!String.IsNullOrEmpty(txtSearchTerm.Text))
                {
                    string searchTerm = txtSearchTerm.Text;

                    DateTime dt;
                    // A term that is a date in yyyy-MM-dd or dd/MM/yyyy form is rewritten as
                    // yyyy-MM-dd followed by '*'; any other text is used as typed.
                    if (DateTime.TryParseExact(searchTerm, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt) ||
                        DateTime.TryParseExact(searchTerm, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    {
                        searchTerm = dt.ToString("yyyy-MM-dd");
                        searchTerm += "*";
                    }

                    // With approximations checked, '~' is added before the closing quote;
                    // otherwise the term is only wrapped in quotes.
                    if (chkAproximaciones.Checked)
                    {
                        filterBuilder.Append(" \"" + searchTerm + "~\"");
                    }
                    else
                    {
                        filterBuilder.Append(" \"" + searchTerm + "\"");
                    }
                }


                // Converts the local view type to the service enum by member name, so both enums
                // must share names; an unknown name throws and lands in the catch below with a
                // total of 0.
                System.Type enumViewType = typeof(SaciReferences.DigitalStorageServices.ViewType);
                SaciReferences.DigitalStorageServices.ViewType vtype = (SaciReferences.DigitalStorageServices.ViewType)Enum.Parse(enumViewType, active.ViewType.ToString());

                // Default sort keys are the same date fields each view uses in its date filter.
                if (String.IsNullOrEmpty(keySort))
                {
                    switch (active.ViewType)
                    {
                        case DSLCommon.Add.ViewType.GridOtros:
                            keySort = "timeStamp";
                            break;
                        case DSLCommon.Add.ViewType.GridDoctosContaBan:
                            keySort = "EmisionDate";
                            break;
                        default:
                            keySort = "fecha";
                            break;
                    }
                }

                // Asks for the rows between start and endPag; the reply carries them as a JSON
                // array string along with TotalRows.
                PVResultHeader results = autorityClient.SearchDocumentDSL(obSession.Guid, filterBuilder.ToString(), start, endPag, keySort, asc, sfType, vtype);
                // The cast requires the service JSON to be an array; anything else throws and is
                // absorbed by the catch.
                JArray jsonArray = (JArray)Newtonsoft.Json.JsonConvert.DeserializeObject((results.PVResultsJSON));
                // When the filter contains "folio#", the query runs again with "folio" and
                // SortFieldType.NotMapped. That search's rows are appended after the first set,
                // but its count is not added to TotalRows.
                if (filterBuilder.ToString().Contains("folio#"))
                {
                    //Busqueda para obtener los registros no mapeados
                    JArray jsonArray2 = (JArray)Newtonsoft.Json.JsonConvert.DeserializeObject(autorityClient.SearchDocumentDSL(obSession.Guid, filterBuilder.ToString().Replace("folio#", "folio"), start, endPag, keySort, asc, SortFieldType.NotMapped, vtype).PVResultsJSON);

                    if (jsonArray2.Count > 0)
                    {
                        for (int i = 0; i < jsonArray2.Count; i++)
                        {
                            jsonArray.Add(jsonArray2[i]);
                        }
                    }

                }

                // Other and accounting documents always show the plain "Total:" label. Other views
                // call GetSumTotalField for rows 0 to 1000000 with no sort key only when a column
                // filter or search term is set, and SetTotales shows the sum only then.
                if (esOtrosDoctos)
                {
                    SetTotales("");
                }
                else
                {
                    if ((!String.IsNullOrEmpty(active.columnFilters) || !String.IsNullOrEmpty(txtSearchTerm.Text)))//en caso de haber aplicado algún filtro, tomamos el TotalSum
                    {
                        TotalSum = autorityClient.GetSumTotalField(obSession.Guid, filterBuilder.ToString(), 0, 1000000, null, asc, sfType, vtype);
                    }
                    SetTotales(active.columnFilters + txtSearchTerm.Text);
                }

                // Rows are bound and the count taken only when JSON came back; otherwise e.Total
                // stays 0.
                if (results != null && !String.IsNullOrEmpty(results.PVResultsJSON))
                {
                    store.DataSource = jsonArray;
                    store.DataBind();
                    total = results.TotalRows;
                }

            }
            catch (Exception)
            {
                // Any failure in the search is swallowed: active is written back to the session
                // and the grid gets a total of 0.
                Session[DATA_ACTIVE] = active;
            }
            e.Total = total;
        }

        /// <summary>
        /// Formats TotalSum as currency in the current culture, with a tab on each side of the
        /// label text.
        /// </summary>
        private String GetTotal()
        {
            return "\t Total: " + (TotalSum).ToString("C", CultureInfo.CurrentCulture) + "\t";
        }

        /// <summary>
        /// Only the emptiness of the text matters: a non-empty filter puts the formatted sum on all
        /// seven labels, and an empty one resets them to "Total:".
        /// </summary>
        private void SetTotales(string Filtro)
        {
            if (!string.IsNullOrEmpty(Filtro))
            {
                lblTotal01.Text = this.GetTotal();
                lblTotal02.Text = this.GetTotal();
                lblTotal03.Text = this.GetTotal();
                lblTotal04.Text = this.GetTotal();
                lblTotal07.Text = this.GetTotal();
                lblTotalPagosRecibidos.Text = this.GetTotal();
                lblTotalPagosEmitidos.Text = this.GetTotal();

            }
            else
            {
                lblTotal01.Text = "Total:";
                lblTotal02.Text = "Total:";
                lblTotal03.Text = "Total:";
                lblTotal04.Text = "Total:";
                lblTotal07.Text = "Total:";
                lblTotalPagosRecibidos.Text = "Total:";
                lblTotalPagosEmitidos.Text = "Total:";
            }
        }


        private void ClearTab()
        {
            Session[DATA_ACTIVE] = active;
        }

        /// <summary>
        /// Called from the client with a tab panel ID. For a matching TabType it sets the
        /// prefilter, grid and view type of that tab in the shared ActiveControls and saves it, so
        /// the next grid_RefreshData queries that tab.
        /// </summary>
        [Ext.Net.DirectMethod]
        public void OnTabChange(String stype)
        {
            try
            {
                TabType type = TabType.NA;
                // Enum.IsDefined compares names case-sensitively even though Parse ignores case,
                // so only exact member names pass; any other text stays NA and changes nothing.
                if (Enum.IsDefined(typeof(TabType), stype))
                {
                    type = (TabType)Enum.Parse(typeof(TabType), stype, true);
                }

                if (type == TabType.pnlAlmacenados)
                {
                    // Each prefilter is a set of quoted query clauses. Tabs are told apart by
                    // appStatus (Recibido or NOT Recibido) combined with range clauses on fields
                    // such as ClaveDescripcion, Mes, formadepagop or Nom NumEmpleado, some negated
                    // with NOT.
                    active.prefilter = "\"appStatus:Recibido\" \"ClaveDescripcion:NOT [0 TO z{]*\" \"formadepagop:NOT [0 TO z{]*\" ";
                    active.rgv = gridAlmacenados;
                    active.ViewType = DSLCommon.Add.ViewType.GridAlamcenados;
                }
                else if (type == TabType.pnlEmitidos)
                {
                    active.prefilter = "\"appStatus:NOT Recibido\" \"Nom NumEmpleado:NOT [0 TO z{]*\" \"ClaveDescripcion:NOT [0 TO z{]*\" \"Mes:NOT [0 TO z{]*\" \"formadepagop:NOT [0 TO z{]*\" ";
                    active.rgv = gridEmitidos;
                    active.ViewType = DSLCommon.Add.ViewType.GridEmitidos;
                }
                else if (type == TabType.pnlReciboNomina)
                {
                    active.prefilter = "\"appStatus:NOT Recibido\" \"Nom NumEmpleado:[0 TO z{]*\"";
                    active.rgv = gridReciboNomina;
                    active.ViewType = DSLCommon.Add.ViewType.GridReciboNomina;
                }
                else if (type == TabType.pnlOtrosDocumentos)
                {
                    active.prefilter = "\"type:Other\" ";
                    active.rgv = gridOtrosDocumentos;
                    active.ViewType = DSLCommon.Add.ViewType.GridOtros;
                }
                else if (type == TabType.pnlRetencionesRecibidas)
                {
                    active.prefilter = "\"appStatus:Recibido\" \"ClaveDescripcion:[0 TO z{]*\"";
                    active.rgv = gridRetencionesRecibidas;
                    active.ViewType = DSLCommon.Add.ViewType.GridRetencionesRecibidas;
                }
                else if (type == TabType.pnlRetencionesEmitidas)
                {
                    active.prefilter = "\"appStatus:NOT Recibido\" \"ClaveDescripcion:[0 TO z{]*\"";
                    active.rgv = gridRetencionesEmitidas;
                    active.ViewType = DSLCommon.Add.ViewType.GridRetencionesEmitidas;
                }
                else if (type == TabType.pnlDoctosContaBan)
                {
                    active.prefilter = "\"appStatus:NOT Recibido\" \"Mes:[0 TO z{]*\" ";
                    active.rgv = gridDoctosContaBan;
                    active.ViewType = DSLCommon.Add.ViewType.GridDoctosContaBan;
                }
                else if (type == TabType.pnlPagosRecibidos)
                {
                    active.prefilter = "\"appStatus:Recibido\" \"formadepagop:[0 TO z{]*\" ";
                    active.rgv = gridPagosRecibidos;
                    active.ViewType = DSLCommon.Add.ViewType.GridPagosRecibidos;
                }
                else if (type == TabType.pnlPagosEmitidos)
                {
                    active.prefilter = "\"appStatus:NOT Recibido\" \"formadepagop:[0 TO z{]*\" ";
                    active.rgv = gridPagosEmitidos;
                    active.ViewType = DSLCommon.Add.ViewType.GridPagosEmitidos;
                }
                else if (type != TabType.NA)
                {
                    active.ViewType = DSLCommon.Add.ViewType.GridAlamcenados;
                }

                // Saving is what makes the switch reach later requests, because each request reads
                // active back from the session.
                Session[DATA_ACTIVE] = active;

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Collects the record IDs of the selected rows in the active grid and opens the reference
        /// window for them. type is turned into MetadataAppType, and Invoice is used when the
        /// integer is not one of its members.
        /// </summary>
        [Ext.Net.DirectMethod]
        public void ShowDetails(int type)
        {
            try
            {
                active = (ActiveControls)Session[DATA_ACTIVE];
                // If the grid's primary selection model is not a RowSelectionModel, the as-cast
                // gives null and the no-selection message is shown.
                Ext.Net.RowSelectionModel selectedDocsModel = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count > 0)
                {


                    List<string> selectedList = new List<string>();

                    foreach (Ext.Net.SelectedRow row in selectedDocsModel.SelectedRows)
                    {
                        selectedList.Add(row.RecordID);
                    }

                    DSLCommon.MetadataAppType itype = DSLCommon.MetadataAppType.Invoice;

                    if (Enum.IsDefined(typeof(DSLCommon.MetadataAppType), type))
                    {
                        itype = (DSLCommon.MetadataAppType)type;
                    }

                    this.Window_ReferenceApp.SetDetails(selectedList, itype);
                    this.Window_ReferenceApp.Show();
                }
                else
                {
                    Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception ex)
            {
                // Errors here are shown to the user in a message box instead of being thrown to
                // the client call.
                Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                {
                    Title = "Error",
                    Message = ex.Message,
                    Buttons = Ext.Net.MessageBox.Button.OK,
                    Icon = Ext.Net.MessageBox.Icon.ERROR
                });
            }
        }

        /// <summary>
        /// Opens the associated-detail window for the selected rows with the stored
        /// EnableRemoveAsoc value. Unlike ShowDetails, it uses active as Page_Load left it and lets
        /// errors propagate.
        /// </summary>
        [Ext.Net.DirectMethod]
        public void AssociatedDetail()
        {
            try
            {
                Ext.Net.RowSelectionModel selectedDocsModel = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count > 0)
                {


                    List<string> selectedList = new List<string>();

                    foreach (Ext.Net.SelectedRow row in selectedDocsModel.SelectedRows)
                    {
                        selectedList.Add(row.RecordID);
                    }

                    // Session[ENABLE_REMOVE_ASOC] is written only on first load; if it is missing,
                    // unboxing null to the enum throws.
                    Window_AssociatedDetail.SetDetails(selectedList, (EnableRemoveAsoc)Session[ENABLE_REMOVE_ASOC]);
                    Window_AssociatedDetail.Show();
                }
                else
                {
                    Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Error",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Requires exactly one selected row, and with more or none it shows a warning. With one
        /// row, SetDetails gets the paired view and prefilter from the Associate helpers, a dated
        /// description and the row's record ID.
        /// </summary>
        [Ext.Net.DirectMethod]
        public void Associate()
        {
            try
            {
                // Reads ObSession from HttpContext rather than the field; with no session it
                // throws "Sesión Inválida".
                ObSession usrSess = (ObSession)System.Web.HttpContext.Current.Session["ObSession"];
                if (usrSess != null)
                {
                    Ext.Net.RowSelectionModel selectedDocsModel = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;
                    if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count == 1)
                    {
                        // The date part comes from ToShortDateString, so its format follows the
                        // server's current culture.
                        WindowAssociate_Recived.SetDetails(DSLCommon.MetadataDocumentRefApplicationType.Received, GetViewTypeAssociate(active.ViewType), GetPrefilterAssociate(active.ViewType), DEFAULT_VALUE_ASOC_DESCRIPT + " " + DateTime.Now.ToShortDateString(), selectedDocsModel.SelectedRows.First().RecordID);
                    }
                    else if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count > 1)
                    {
                        Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                        {
                            Title = "Alerta",
                            Message = "Solo se puede seleccionar un registro para esta operación.",
                            Buttons = Ext.Net.MessageBox.Button.OK,
                            Icon = Ext.Net.MessageBox.Icon.WARNING
                        });
                    }
                    else
                    {
                        Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                        {
                            Title = "Alerta",
                            Message = "No se seleccionó ningún registro",
                            Buttons = Ext.Net.MessageBox.Button.OK,
                            Icon = Ext.Net.MessageBox.Icon.WARNING
                        });
                    }
                }
                else
                {
                    throw new Exception("Sesión Inválida");
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Asks the stamp service whether the document with this guid has a validation document for
        /// the current session. Failures are rethrown as a new Exception with only the message,
        /// dropping the original type and stack trace.
        /// </summary>
        [Ext.Net.DirectMethod]
        public bool HasValidationDocument(string guidDocument)
        {
            bool result = false;
            try
            {
                ObSession sess = (ObSession)System.Web.HttpContext.Current.Session["ObSession"];
                if (sess != null)
                {
                    result = new SaciReferences.FiscalServices.StampServiceClient().HasValidationDocument(sess.Guid, guidDocument);
                }
                else
                {
                    throw new Exception("Sesión Inválida");
                }
            }
            catch (Exception exinside)
            {
                throw new Exception(exinside.Message);
            }

            return result;
        }

        /// <summary>
        /// Returns the string DeliveryClient.GetPDF gives for the document; the Direct call timeout
        /// is 180000 ms, three minutes.
        /// </summary>
        [Ext.Net.DirectMethod(Timeout = 180000)]
        public string GetPDF(string aGuidDocument)
        {
            DeliveryClient dc = new DeliveryClient();
            ObSession sess = (ObSession)System.Web.HttpContext.Current.Session["ObSession"];
            return dc.GetPDF(sess.Guid, aGuidDocument);
        }

        /// <summary>
        /// Exports every document matching the current filters in the requested format. file is
        /// upper-cased, so "csv" becomes "CSV", and is used when it names an
        /// ExportDocumentDSLDocumentType member; otherwise CSV is used. The 480000 ms timeout is
        /// eight minutes.
        /// </summary>
        [Ext.Net.DirectMethod(Timeout = 480000)]
        public string GetDocuments(string columnFilter, string sortColumn, string sortDir, string file)
        {
            file = file.ToUpper();
            ExportDocumentDSLDocumentType dType = ExportDocumentDSLDocumentType.CSV;
            if (Enum.IsDefined(typeof(ExportDocumentDSLDocumentType), file))
            {
                dType = (ExportDocumentDSLDocumentType)Enum.Parse(typeof(ExportDocumentDSLDocumentType), file, true);
            }

            return GetExportedDocument(columnFilter, sortColumn, sortDir, dType);
        }

        /// <summary>
        /// Exports only the selected rows, by record ID, through DeliveryClient.ExportDocuments.
        /// With no selection or on error it shows a message and returns an empty string.
        /// </summary>
        [Ext.Net.DirectMethod(Timeout = 480000)]
        public string GetDocumentsSelected()
        {
            string result = "";
            SaciReferences.DeliveryServices.DeliveryClient deliveryClient = new SaciReferences.DeliveryServices.DeliveryClient();

            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                Ext.Net.RowSelectionModel selectedDocsModel = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count > 0)
                {
                    List<string> selectedList = new List<string>();

                    foreach (Ext.Net.SelectedRow row in selectedDocsModel.SelectedRows)
                    {
                        selectedList.Add(row.RecordID);
                    }
                    // Uses the obSession field, which Page_Load filled earlier in this request.
                    result = deliveryClient.ExportDocuments(obSession.Guid, selectedList.ToArray());
                }
                else
                {
                    Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception exa)
            {
                Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                {
                    Title = "Ocurrió un problema",
                    Message = "No fue posible exportar los documentos. " + exa.Message,
                    Buttons = Ext.Net.MessageBox.Button.OK,
                    Icon = Ext.Net.MessageBox.Icon.ERROR
                });
            }

            return result;
        }

        /// <summary>
        /// Same flow as GetDocumentsSelected, but the selected IDs go to
        /// GetDocumentsSelectedDoctosDigitales together with the client's option value.
        /// </summary>
        [Ext.Net.DirectMethod(Timeout = 480000)]
        public string GetDocumentsSelectedDoctosDigitales(int option)
        {
            string result = "";
            DeliveryClient deliveryClient = new DeliveryClient();

            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                Ext.Net.RowSelectionModel selectedDocsModel = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count > 0)
                {
                    List<string> selectedList = new List<string>();

                    foreach (Ext.Net.SelectedRow row in selectedDocsModel.SelectedRows)
                    {
                        selectedList.Add(row.RecordID);
                    }
                    result = deliveryClient.GetDocumentsSelectedDoctosDigitales(obSession.Guid, selectedList.ToArray(), option);
                }
                else
                {
                    Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = "No se seleccionó ningún registro",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception exa)
            {
                Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                {
                    Title = "Ocurrió un problema",
                    Message = "No fue posible exportar los documentos. " + exa.Message,
                    Buttons = Ext.Net.MessageBox.Button.OK,
                    Icon = Ext.Net.MessageBox.Icon.ERROR
                });
            }

            return result;
        }

        /// <summary>
        /// Builds the filter in the same clause order as grid_RefreshData and asks
        /// ExportDocumentDSL for rows 0 to 99999999, so the export is not limited to the visible
        /// page. Here the sort comes from the parameters, the search term is not date-normalised,
        /// and there is no folio# second search.
        /// </summary>
        private string GetExportedDocument(string columnFilter, string sortColumn, string sortDir, ExportDocumentDSLDocumentType documentType)
        {
            string result = "";

            string columnFilters = columnFilter.GetFilters(active.prefilter);
            int start = 0;
            // This local shadows the static field and serves as the end index, so the export
            // covers every match up to that bound.
            int pageSize = 99999999;
            StringBuilder filterBuilder = new StringBuilder();
            DigitalStorageClient autorityClient = new DigitalStorageClient();

            active = (ActiveControls)Session[DATA_ACTIVE];
            try
            {
                DateTime auxDate;
                DateTime.TryParse(dtFrom.Value != null ? dtFrom.Value.ToString() : "", out auxDate);

                DateTime auxDateTo;
                DateTime.TryParse(dtTo.Value != null ? dtTo.Value.ToString() : "", out auxDateTo);
                switch (active.ViewType)
                {
                    case DSLCommon.Add.ViewType.GridOtros:
                        filterBuilder.Append(auxDate.GetFilterDates(auxDateTo).Replace("\"fecha:", "\"timeStamp:"));
                        break;
                    case DSLCommon.Add.ViewType.GridDoctosContaBan:
                        filterBuilder.Append(auxDate.GetFilterDates(auxDateTo).Replace("\"fecha:", "\"EmisionDate:"));
                        break;
                    default:
                        filterBuilder.Append(auxDate.GetFilterDates(auxDateTo));
                        break;
                }
                string keySort = string.Empty;
                bool asc = true;

                // Same field mapping as the grid refresh, applied to the sort column named by the
                // client.
                keySort = HttpDefault.App_Code.SearchExtensions.GetFilterNameByString(sortColumn, active.prefilter);

                SortFieldType sfType = HttpDefault.App_Code.SearchExtensions.GetSortFieldType(keySort);


                if (!String.IsNullOrEmpty(sortDir))
                {
                    asc = sortDir.ToLower() != "asc" ? true : false;
                }

                if (!String.IsNullOrEmpty(columnFilters))
                {
                    filterBuilder.Append(" " + columnFilters);
                }

                if (!String.IsNullOrEmpty(active.prefilter))
                {
                    filterBuilder.Append(" " + active.prefilter);
                }

                if (!String.IsNullOrEmpty(txtSearchTerm.Text))
                {
                    if (chkAproximaciones.Checked)
                    {
                        filterBuilder.Append(" \"" + txtSearchTerm.Text + "~\"");
                    }
                    else
                    {
                        filterBuilder.Append(" \"" + txtSearchTerm.Text + "\"");
                    }
                }

                System.Type enumViewType = typeof(SaciReferences.DigitalStorageServices.ViewType);
                SaciReferences.DigitalStorageServices.ViewType vtype = (SaciReferences.DigitalStorageServices.ViewType)Enum.Parse(enumViewType, active.ViewType.ToString());

                if (String.IsNullOrEmpty(keySort))
                {
                    switch (active.ViewType)
                    {
                        case DSLCommon.Add.ViewType.GridOtros:
                            keySort = "timeStamp";
                            break;
                        case DSLCommon.Add.ViewType.GridDoctosContaBan:
                            keySort = "EmisionDate";
                            break;
                        default:
                            keySort = "fecha";
                            break;
                    }
                }

                result = autorityClient.ExportDocumentDSL(obSession.Guid, filterBuilder.ToString(), start, pageSize, keySort, asc, sfType, vtype, documentType);
            }
            catch (Exception)
            {
                // A failure is swallowed and the method returns an empty string.
                Session[DATA_ACTIVE] = active;
            }

            return result;
        }

        /// <summary>
        /// Returns the string DeliveryClient.ViewFileExplorer gives for the document, with the same
        /// eight-minute timeout as the exports.
        /// </summary>
        [Ext.Net.DirectMethod(Timeout = 480000)]
        public string GetDocumentOther(string aGuidDocument)
        {
            DeliveryClient dc = new DeliveryClient();
            ObSession sess = (ObSession)System.Web.HttpContext.Current.Session["ObSession"];
            return dc.ViewFileExplorer(sess.Guid, aGuidDocument);
        }

        /// <summary>
        /// Picks the view from which an associated document is chosen: GridOtros maps to
        /// GridAlamcenados, every other listed view maps to GridOtros, and an unlisted value gets
        /// GridAlamcenados.
        /// </summary>
        private DSLCommon.Add.ViewType GetViewTypeAssociate(DSLCommon.Add.ViewType actualView)
        {
            DSLCommon.Add.ViewType result = DSLCommon.Add.ViewType.GridAlamcenados;
            switch (actualView)
            {
                case DSLCommon.Add.ViewType.GridEmitidos:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridAlamcenados:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridReciboNomina:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridOtros:
                    result = DSLCommon.Add.ViewType.GridAlamcenados;
                    break;
                case DSLCommon.Add.ViewType.GridRetencionesRecibidas:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridRetencionesEmitidas:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridDoctosContaBan:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridPagosRecibidos:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridPagosEmitidos:
                    result = DSLCommon.Add.ViewType.GridOtros;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Follows the same pattern as GetViewTypeAssociate for the PreFilter enum, so the view and
        /// prefilter handed to the association window match for every input.
        /// </summary>
        private DSLCommon.Add.PreFilter GetPrefilterAssociate(DSLCommon.Add.ViewType actualView)
        {
            DSLCommon.Add.PreFilter result = DSLCommon.Add.PreFilter.GridAlamacenados;
            switch (actualView)
            {
                case DSLCommon.Add.ViewType.GridEmitidos:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridAlamcenados:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridReciboNomina:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridOtros:
                    result = DSLCommon.Add.PreFilter.GridAlamacenados;
                    break;
                case DSLCommon.Add.ViewType.GridRetencionesRecibidas:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridRetencionesEmitidas:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridDoctosContaBan:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridPagosRecibidos:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
                case DSLCommon.Add.ViewType.GridPagosEmitidos:
                    result = DSLCommon.Add.PreFilter.GridOtros;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Runs the module check with canProcessIndex, deletes the selected documents with
        /// DeleteDocumentsCFDI and shows the service's result text in a 500-pixel message box.
        /// </summary>
        [Ext.Net.DirectMethod]
        public void DeleteDocuments(bool respaldar, List<string> listaRespaldo)
        {
            try
            {
                string result = "";
                ObSession sess = (ObSession)System.Web.HttpContext.Current.Session["ObSession"];
                if (sess != null)
                {
                    //realiza la validacion de uso del módulo
                    DigitalStorageClient autorityClient = new DigitalStorageClient();
                    // Called before the selection is checked; nothing is read back from it, so it
                    // can stop the deletion only by throwing.
                    autorityClient.canProcessIndex(obSession.ControlTagSaci.GuidDSL, 8);

                    Ext.Net.RowSelectionModel selectedDocsModel = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                    if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count > 0)
                    {
                        List<string> selectedList = new List<string>();

                        foreach (Ext.Net.SelectedRow row in selectedDocsModel.SelectedRows)
                        {
                            selectedList.Add(row.RecordID);
                        }

                        result = autorityClient.DeleteDocumentsCFDI(sess.Guid, selectedList.ToArray());

                        Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                        {
                            Title = "Resultado",
                            Message = result,
                            Buttons = Ext.Net.MessageBox.Button.OK,
                            Icon = Ext.Net.MessageBox.Icon.INFO,
                            Width = 500
                        });
                    }
                    else
                    {
                        Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                        {
                            Title = "Error",
                            Message = "No se seleccionó ningún registro",
                            Buttons = Ext.Net.MessageBox.Button.OK,
                            Icon = Ext.Net.MessageBox.Icon.ERROR
                        });
                    }
                }
                else
                {
                    throw new Exception("Sesión Inválida");
                }
            }
            catch (Exception)
            {
                throw;
            }
            // Reached only when nothing was thrown, including after the no-selection message; it
            // queues remoteLoad so the grid reloads.
            ReloadGridFromUc();

        }


        [Ext.Net.DirectMethod]
        public String ValidateDeleteDocumentstest()
        {
            return "testJDV";
        }


        /// <summary>
        /// Runs the same module check, then returns the list ValidateDeleteDocumentsCFDI gives for
        /// the selected record IDs. With no selection it returns an empty list and shows no
        /// message.
        /// </summary>
        [Ext.Net.DirectMethod]
        public List<string> ValidateDeleteDocuments()
        {
            List<string> doctosadevolver = new List<string>();
            try
            {
                ObSession sess = (ObSession)System.Web.HttpContext.Current.Session["ObSession"];
                if (sess != null)
                {
                    DigitalStorageClient autorityClient = new DigitalStorageClient();
                    //realiza la validacion de uso del módulo
                    autorityClient.canProcessIndex(obSession.ControlTagSaci.GuidDSL, 8);

                    Ext.Net.RowSelectionModel selectedDocsModel = active.rgv.SelectionModel.Primary as Ext.Net.RowSelectionModel;

                    if (selectedDocsModel != null && selectedDocsModel.SelectedRows.Count > 0)
                    {
                        List<string> selectedList = new List<string>();

                        foreach (Ext.Net.SelectedRow row in selectedDocsModel.SelectedRows)
                        {
                            selectedList.Add(row.RecordID);
                        }

                        doctosadevolver = autorityClient.ValidateDeleteDocumentsCFDI(sess.Guid, selectedList.ToArray()).ToList();
                    }

                }
                else
                {
                    throw new Exception("Sesión Inválida");
                }
            }
            catch (Exception)
            {
                throw;
            }


            return doctosadevolver;
        }

        /// <summary>
        /// Exports documents named by a record ID list sent from the client rather than by the grid
        /// selection; with an empty list or an error it shows a message and returns an empty
        /// string.
        /// </summary>
        [Ext.Net.DirectMethod(Timeout = 480000)]
        public String GetDocumentsList(List<string> listToExport)
        {
            string result = "";
            DeliveryClient deliveryClient = new DeliveryClient();
            try
            {
                if (listToExport.Count > 0)
                {
                    List<string> selectedList = listToExport.GetRange(0, listToExport.Count() - 1);
                    result = deliveryClient.ExportDocuments(obSession.Guid, selectedList.ToArray());
                }
                else
                {
                    Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                    {
                        Title = "Ocurrió un problema",
                        Message = "No se envió ningún documento para exportar",
                        Buttons = Ext.Net.MessageBox.Button.OK,
                        Icon = Ext.Net.MessageBox.Icon.ERROR
                    });
                }
            }
            catch (Exception exa)
            {
                Ext.Net.ExtNet.Msg.Show(new Ext.Net.MessageBoxConfig
                {
                    Title = "Ocurrió un problema",
                    Message = "No fue posible exportar los documentos. " + exa.Message,
                    Buttons = Ext.Net.MessageBox.Button.OK,
                    Icon = Ext.Net.MessageBox.Icon.ERROR
                });
            }

            return result;
        }

        #endregion
    }
}
