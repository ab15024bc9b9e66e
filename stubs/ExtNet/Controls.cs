// Stand-in for the Ext.NET 1.x controls (Ext.Net) that the site's viewers declare: plain server controls that render
// plain HTML (fields, combos, check boxes, buttons, labels, panels, tabs, windows, menus, grids with a selection
// column and paging toolbars). A property changed during a direct request renders the control again (ResourceManager).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

namespace Ext.Net
{
    /// <summary>A control of the library: its state, and its HTML element (id = ClientID) with its child controls.</summary>
    public class Component : Control
    {
        readonly Dictionary<string, object> state = new Dictionary<string, object>();

        protected T Get<T>(string name, T value = default(T)) => state.TryGetValue(name, out var v) ? (T)v : value;

        protected void Set(string name, object value)
        {
            state[name] = value;
            ResourceManager.Changed(this);
        }

        /// <summary>Sets a value from the posted form, which is no change to send back.</summary>
        protected void Load(string name, object value) => state[name] = value;

        public bool Hidden { get => Get<bool>("Hidden"); set => Set("Hidden", value); }
        public bool Disabled { get => Get<bool>("Disabled"); set => Set("Disabled", value); }
        public bool Enabled { get => !Disabled; set => Disabled = !value; }
        public string Title { get => Get("Title", ""); set => Set("Title", value); }
        public virtual string Text { get => Get("Text", ""); set => Set("Text", value); }
        /// <summary>Client script run on a click (buttons), a change (fields) or a tab change (tabs: the panel is "tab").</summary>
        public string Handler { get => Get<string>("Handler"); set => Set("Handler", value); }
        public string Width { get; set; }

        public new void Focus() => ResourceManager.AddScript("Ext.focus('" + ClientID + "');");

        /// <summary>The control of the ID in this control's naming container, else anywhere in the page.</summary>
        public Control Find(string id) => NamingContainer?.FindControl(id) ?? ResourceManager.FindById(Page, id);

        /// <summary>The script with each #{ID} turned into the client ID of that control, as a string.</summary>
        protected string Script(string js) => js == null ? null : Regex.Replace(js, @"#\{(\w+)\}", m => "'" + (Find(m.Groups[1].Value)?.ClientID ?? m.Groups[1].Value) + "'");

        protected static string Enc(object s) => HttpUtility.HtmlEncode(Convert.ToString(s, CultureInfo.InvariantCulture) ?? "");

        protected virtual string Tag => "div";

        protected virtual string Attributes => "";

        protected override void Render(HtmlTextWriter w)
        {
            var style = (Hidden ? "display:none;" : "") + (Width != null ? "width:" + Enc(Width) : "");
            w.Write("<" + Tag + " id=\"" + ClientID + "\" class=\"x-" + GetType().Name.ToLower() + "\"" + (style != "" ? " style=\"" + style + "\"" : "") + Attributes + ">");
            if (Title != "" && !(this is Window) && !(Parent is TabPanel)) w.Write("<b class=\"x-title\">" + Enc(Title) + "</b>");
            RenderContents(w);
            w.Write("</" + Tag + ">");
        }

        protected virtual void RenderContents(HtmlTextWriter w) => RenderChildren(w);
    }

    public class Panel : Component { }
    public class FormPanel : Panel { }
    public class Viewport : Panel { }
    public class Toolbar : Panel { }
    public class CompositeField : Panel { }

    /// <summary>Controls that the pages' designer files declare and no markup holds.</summary>
    public class ToolbarSpacer : Component { }
    public class ToolTip : Component { }
    public class KeyMap : Component { }
    public class GridView : Component { }
    public class TableLayout : Component { }

    public class Label : Component
    {
        protected override string Tag => "span";
        protected override void RenderContents(HtmlTextWriter w) => w.Write(Enc(Text));
    }

    public class DisplayField : Label { }

    /// <summary>A button: its Handler runs on the client; a DirectClick handler on the server gets ExtraParams, a client
    /// object expression such as "{Name: Ext.val(#{txtName})}".</summary>
    public class Button : Component
    {
        public event EventHandler<DirectEventArgs> DirectClick;
        public string ExtraParams { get; set; }

        protected override string Tag => "button";
        protected override string Attributes => " type=\"button\" onclick=\"Ext.click(this)\"" + (Disabled ? " disabled" : "")
            + (Handler != null ? " data-handler=\"" + Enc(Script(Handler)) + "\"" : "")
            + (DirectClick != null ? " data-direct=\"" + UniqueID + "\" data-params=\"" + Enc(Script(ExtraParams ?? "{}")) + "\"" : "");
        protected override void RenderContents(HtmlTextWriter w) => w.Write(Enc(Text));

        internal void OnDirectClick(DirectEventArgs e) => DirectClick?.Invoke(this, e);
    }

    public class MenuItem : Button { }
    public class LinkButton : Button { }

    /// <summary>A menu: its items under a heading that opens them.</summary>
    public class Menu : Component
    {
        protected override string Tag => "details";
        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<summary>" + Enc(Text) + "</summary>");
            RenderChildren(w);
        }
    }

    /// <summary>A form field: an input named by the UniqueID, whose posted value it loads.</summary>
    public class Field : Component, IPostBackDataHandler
    {
        public string FieldLabel { get => Get("FieldLabel", ""); set => Set("FieldLabel", value); }
        public string EmptyText { get => Get("EmptyText", ""); set => Set("EmptyText", value); }
        public bool Editable { get => Get("Editable", true); set => Set("Editable", value); }
        /// <summary>The name of the column a field filters in a grid's filter row (else its ID up to the first '_').</summary>
        public string DataIndex { get; set; }
        public virtual object Value { get => Text; set => Text = Convert.ToString(value, CultureInfo.InvariantCulture); }

        protected override string Tag => "label";
        protected override string Attributes => Parent is GridPanel ? " data-filter=\"" + Enc(DataIndex ?? ID.Split('_')[0]) + "\"" : "";
        protected virtual string InputType => "text";
        protected string Common => " name=\"" + UniqueID + "\"" + (Disabled ? " disabled" : "") + (Handler != null ? " onchange=\"" + Enc(Script(Handler)) + "\"" : "");

        protected override void RenderContents(HtmlTextWriter w)
        {
            if (FieldLabel != "") w.Write("<span>" + Enc(FieldLabel) + "</span> ");
            RenderInput(w);
        }

        protected virtual void RenderInput(HtmlTextWriter w) =>
            w.Write("<input type=\"" + InputType + "\"" + Common + " value=\"" + Enc(Text) + "\" placeholder=\"" + Enc(EmptyText) + "\"" + (Editable ? "" : " readonly") + ">");

        public virtual bool LoadPostData(string key, NameValueCollection values)
        {
            Load("Text", values[key] ?? "");
            return false;
        }

        public void RaisePostDataChangedEvent() { }
    }

    public class TextField : Field { }

    /// <summary>A date field: Value is a DateTime (or null when empty); the input holds yyyy-MM-dd.</summary>
    public class DateField : Field
    {
        protected override string InputType => "date";
        public override object Value
        {
            get => DateTime.TryParseExact(Text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? (object)d : null;
            set => Text = value is DateTime d ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : Convert.ToString(value);
        }
    }

    public class Checkbox : Field
    {
        public bool Checked { get => Get<bool>("Checked"); set => Set("Checked", value); }
        protected override void RenderInput(HtmlTextWriter w) => w.Write("<input type=\"checkbox\" value=\"on\"" + Common + (Checked ? " checked" : "") + ">");
        public override bool LoadPostData(string key, NameValueCollection values)
        {
            Load("Checked", values[key] != null);
            return false;
        }
    }

    public class ListItem
    {
        public ListItem() { }
        public ListItem(string text, string value) { Text = text; Value = value; }
        public string Text { get; set; }
        public virtual string Value { get; set; }
    }

    /// <summary>A combo: its choices are Items (in markup Choices="value:text|...") or the rows of the store StoreID
    /// (value, text); an editable combo also takes a typed value.</summary>
    public class ComboBox : Field
    {
        class Selected : ListItem
        {
            readonly ComboBox combo;
            public Selected(ComboBox combo) { this.combo = combo; }
            public override string Value { get => combo.Text; set => combo.Value = value; }
        }

        public List<ListItem> Items { get; } = new List<ListItem>();
        public ListItem SelectedItem => new Selected(this);
        public string StoreID { get; set; }
        public string Choices { set { Items.AddRange(value.Split('|').Select(x => x.Split(':')).Select(x => new ListItem(x.Last(), x[0]))); } }

        IEnumerable<ListItem> Options() => Find(StoreID ?? "") is Store s ? s.Rows.Select(r => r.Values().Select(v => v.ToString()).ToList())
            .Select(r => new ListItem(r.ElementAtOrDefault(1) ?? r[0], r[0])) : Items;

        protected override void RenderInput(HtmlTextWriter w)
        {
            var options = string.Concat(Options().Select(o => "<option value=\"" + Enc(o.Value) + "\"" + (o.Value == Text ? " selected" : "") + ">" + Enc(o.Text) + "</option>"));
            if (Editable && StoreID != null)
                w.Write("<input" + Common + " value=\"" + Enc(Text) + "\" list=\"" + ClientID + "_list\"><datalist id=\"" + ClientID + "_list\">" + options + "</datalist>");
            else
                w.Write("<select" + Common + ">" + (Options().Any(o => o.Value == Text) ? "" : "<option value=\"" + Enc(Text) + "\" selected>" + Enc(Text) + "</option>") + options + "</select>");
        }
    }

    /// <summary>A tab panel: a strip of buttons for its panels, the active one shown; its Handler runs on each change.</summary>
    public class TabPanel : Component
    {
        public Panel ActiveTab { get => Get<Panel>("ActiveTab"); set => Set("ActiveTab", value); }

        protected override string Attributes => Handler != null ? " data-tabchange=\"" + Enc(Script(Handler)) + "\"" : "";

        protected override void RenderContents(HtmlTextWriter w)
        {
            var tabs = Controls.OfType<Panel>().Where(p => p.Visible && !p.Hidden).ToList();
            var active = tabs.Contains(ActiveTab) && !ActiveTab.Disabled ? ActiveTab : tabs.FirstOrDefault(p => !p.Disabled);
            w.Write("<div class=\"x-tabstrip\">");
            foreach (var p in tabs)
                w.Write("<button type=\"button\" onclick=\"Ext.tab(this)\" data-tab=\"" + p.ClientID + "\"" + (p == active ? " class=\"on\"" : "") + (p.Disabled ? " disabled" : "") + ">" + Enc(p.Title) + "</button>");
            w.Write("</div>");
            foreach (var p in tabs)
            {
                w.Write("<div class=\"x-tab\"" + (p == active ? "" : " style=\"display:none\"") + ">");
                p.RenderControl(w);
                w.Write("</div>");
            }
        }
    }

    /// <summary>A window shown over the page: Show and Hide (Hidden), Reload and DoLayout render it again.</summary>
    public class Window : Component
    {
        public void Show() => Hidden = false;
        public void Hide() => Hidden = true;
        public void Reload() => ResourceManager.Changed(this);
        public void DoLayout() => ResourceManager.Changed(this);

        protected override void RenderContents(HtmlTextWriter w)
        {
            w.Write("<div><b class=\"x-title\">" + Enc(Title) + " <button type=\"button\" onclick=\"Ext.hide('" + ClientID + "')\">x</button></b>");
            RenderChildren(w);
            w.Write("</div>");
        }
    }

    /// <summary>A store of records: DataSource (JSON objects, or arrays: fields f0, f1...) bound by DataBind; its RefreshData
    /// handler answers the client's loads with BaseParams (a client object expression) as Parameters.</summary>
    public class Store : Component
    {
        public object DataSource { get; set; }
        public string IDProperty { get; set; } = "id";
        public string BaseParams { get; set; }
        public bool AutoLoad { get; set; }
        public int Start { get; set; }
        public int Limit { get; set; }
        public int Total { get; set; }
        public string Sort { get; set; }
        public SortDirection Dir { get; set; }
        public List<JObject> Rows { get; private set; } = new List<JObject>();
        public event EventHandler<StoreRefreshDataEventArgs> RefreshData;

        public override void DataBind()
        {
            Rows = (DataSource as IEnumerable ?? new object[0]).Cast<object>().Select(r => r is JObject o ? o
                : r is IList a ? new JObject(a.Cast<object>().Select((v, i) => new JProperty("f" + i, v))) : JObject.FromObject(r)).ToList();
            Total = Math.Max(Total, Rows.Count);
            ResourceManager.Changed(this);
        }

        internal void OnRefreshData(StoreRefreshDataEventArgs e)
        {
            Start = e.Start;
            Limit = e.Limit;
            Sort = e.Sort;
            Dir = e.Dir;
            RefreshData?.Invoke(this, e);
            Total = e.Total;
        }

        protected override void Render(HtmlTextWriter w) { }
    }

    public class SelectedRow
    {
        public SelectedRow(int rowIndex) { RowIndex = rowIndex; }
        public SelectedRow(string recordID) { RecordID = recordID; }
        public int RowIndex { get; set; }
        public string RecordID { get; set; }
    }

    public class SelectedRowCollection : List<SelectedRow> { }

    /// <summary>The rows checked in the grid, as the current request posted them (by the grid's UniqueID).</summary>
    public class RowSelectionModel
    {
        readonly GridPanelBase grid;
        public RowSelectionModel(GridPanelBase grid) { this.grid = grid; }

        public SelectedRowCollection SelectedRows
        {
            get
            {
                var items = HttpContext.Current.Items;
                var key = "Ext.Net.Selection:" + grid.UniqueID;
                if (!(items[key] is SelectedRowCollection rows))
                {
                    items[key] = rows = new SelectedRowCollection();
                    rows.AddRange((HttpContext.Current.Request.Form.GetValues(grid.UniqueID) ?? new string[0]).Select(id => new SelectedRow(id)));
                }
                return rows;
            }
        }

        public SelectedRow SelectedRow { get => SelectedRows.FirstOrDefault(); set { SelectedRows.Clear(); SelectedRows.Add(value); } }
    }

    public class SelectionModelCollection
    {
        public SelectionModelCollection(GridPanelBase grid) { Primary = new RowSelectionModel(grid); }
        public object Primary { get; }
    }

    /// <summary>A paging toolbar of a grid: previous and next page and the page count, then its own controls.</summary>
    public class PagingToolbar : Component
    {
        public int PageSize { get; set; } = 50;

        protected override void RenderContents(HtmlTextWriter w)
        {
            var store = (Parent as GridPanelBase)?.GetStore();
            int limit = store?.Limit > 0 ? store.Limit : PageSize, total = store?.Total ?? 0, page = (store?.Start ?? 0) / Math.Max(limit, 1) + 1;
            w.Write("<button type=\"button\" onclick=\"Ext.page(this,-1)\">&lt;</button> Página " + page + " de " + Math.Max((total + limit - 1) / Math.Max(limit, 1), 1)
                + " <button type=\"button\" onclick=\"Ext.page(this,1)\">&gt;</button> " + total + " registros ");
            RenderChildren(w);
        }
    }

    public class GridPanelBase : Component
    {
        public GridPanelBase() { SelectionModel = new SelectionModelCollection(this); }
        public SelectionModelCollection SelectionModel { get; }
        public string StoreID { get; set; }

        public Store GetStore() => StoreID != null ? Find(StoreID) as Store : Controls.OfType<Store>().FirstOrDefault();
    }

    /// <summary>A grid: the filter row (its fields), the rows of its store with a check box column, Columns
    /// ("dataIndex:Header|..."; a header sorts) and its paging toolbar.</summary>
    public class GridPanel : GridPanelBase
    {
        public string Columns { get; set; } = "";

        protected override string Attributes
        {
            get
            {
                var s = GetStore();
                var paging = Controls.OfType<PagingToolbar>().FirstOrDefault();
                return " data-store=\"" + s?.UniqueID + "\" data-params=\"" + Enc(Script(s?.BaseParams ?? "{}")) + "\"" + (s?.AutoLoad == true ? " data-autoload=\"1\"" : "")
                    + " data-start=\"" + s?.Start + "\" data-sort=\"" + Enc(s?.Sort) + "\" data-dir=\"" + s?.Dir + "\" data-limit=\"" + (s?.Limit > 0 ? s.Limit : paging?.PageSize ?? 0) + "\"";
            }
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            var store = GetStore();
            var cols = Columns.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Split(new[] { ':' }, 2)).ToList();
            w.Write("<div class=\"x-filters\">");
            foreach (Control c in Controls) if (!(c is PagingToolbar)) c.RenderControl(w);
            w.Write("</div><table><tr><th><input type=\"checkbox\" onclick=\"Ext.checkAll(this)\"></th>");
            foreach (var c in cols) w.Write("<th onclick=\"Ext.sort(this,'" + Enc(c[0]) + "')\">" + Enc(c.Last()) + (store?.Sort == c[0] ? store.Dir == SortDirection.ASC ? " &#9650;" : " &#9660;" : "") + "</th>");
            w.Write("</tr>");
            foreach (var r in store?.Rows ?? new List<JObject>())
            {
                w.Write("<tr data-rec=\"" + Enc(r.ToString(Formatting.None)) + "\"><td><input type=\"checkbox\" name=\"" + UniqueID + "\" value=\"" + Enc(r[store.IDProperty]) + "\"></td>");
                foreach (var c in cols) w.Write("<td>" + Enc(r[c[0]]?.Type == JTokenType.Date ? ((DateTime)r[c[0]]).ToString("yyyy-MM-dd HH:mm:ss") : r[c[0]]) + "</td>");
                w.Write("</tr>");
            }
            w.Write("</table>");
            foreach (var c in Controls.OfType<PagingToolbar>()) c.RenderControl(w);
        }
    }
}
