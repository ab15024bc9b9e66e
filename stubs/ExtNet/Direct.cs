// Stand-in for the Ext.NET 1.x direct requests (Ext.Net): the ResourceManager that writes the library's one script
// (ext.js) into the page and answers its requests (a direct method, a direct event with ExtraParams, a store
// refresh) with the result, the controls changed by the request rendered again and the scripts to run; the ExtNet
// and X facades (Msg.Show, Msg.Confirm, AddScript, Mask.Hide, GetCmp) whose scripts go back with the page or answer.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;

namespace Ext.Net
{
    /// <summary>
    /// Direct requests are answered by dispatching on the posted argument's type to a reflected
    /// direct method, a button's DirectClick or a store's RefreshData; the controls marked changed,
    /// plus grids and combos bound to a changed store, are then rendered again as HTML. Ext.NET
    /// instead sends back script for changed properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DirectMethodAttribute : Attribute
    {
        /// <summary>
        /// Nothing in this stub reads Timeout, so it has no effect, unlike Ext.NET, where it sets
        /// the client's request timeout for that direct method.
        /// </summary>
        public int Timeout { get; set; }
    }

    /// <summary>Named values sent by the client; a missing name gives null.</summary>
    public class ParameterCollection : Dictionary<string, string>
    {
        public new string this[string name] { get => TryGetValue(name, out var v) ? v : null; set => base[name] = value; }
    }

    public class DirectEventArgs : EventArgs
    {
        public DirectEventArgs(ParameterCollection extraParams) { ExtraParams = extraParams; }
        public ParameterCollection ExtraParams { get; }
    }

    public enum SortDirection { Default, ASC, DESC }

    public class StoreRefreshDataEventArgs : EventArgs
    {
        public int Start { get; set; }
        public int Limit { get; set; }
        public string Sort { get; set; } = "";
        public SortDirection Dir { get; set; }
        public ParameterCollection Parameters { get; set; } = new ParameterCollection();
        public int Total { get; set; }
    }

    public class MessageBoxButtonConfig
    {
        public string Text { get; set; }
        public string Handler { get; set; }
    }

    public class MessageBoxButtonsConfig
    {
        public MessageBoxButtonConfig Yes { get; set; }
        public MessageBoxButtonConfig No { get; set; }
    }

    public class MessageBoxConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public MessageBox.Button Buttons { get; set; }
        public MessageBox.Icon Icon { get; set; }
        public int Width { get; set; }
    }

    /// <summary>Message boxes, shown on the client by the script they add.</summary>
    public class MessageBox
    {
        /// <summary>
        /// Only OK exists in this stub, while Ext.NET also offers OKCANCEL, YESNO and YESNOCANCEL.
        /// </summary>
        public enum Button { OK }
        public enum Icon { NONE, INFO, WARNING, ERROR }

        string script;

        static string J(object o) => JsonConvert.SerializeObject(o);

        /// <summary>
        /// This stub passes only the title, message and icon to Ext.msg and ignores Buttons and
        /// Width, unlike Ext.NET, which applies the chosen buttons and width to the box.
        /// </summary>
        public void Show(MessageBoxConfig config) => ResourceManager.AddScript("Ext.msg(" + J(config.Title) + "," + J(config.Message) + "," + J(config.Icon.ToString()) + ");");

        public MessageBox Confirm(string title, string message, MessageBoxButtonsConfig buttons) =>
            new MessageBox { script = "Ext.msg(" + J(title) + "," + J(message) + ",'QUESTION'," + J(new[] { buttons.Yes, buttons.No }.Where(b => b != null)) + ");" };

        public void Show() => ResourceManager.AddScript(script);
    }

    public class Mask
    {
        public void Hide() => ResourceManager.AddScript("Ext.unmask();");
    }

    /// <summary>The library's facade for the request being answered.</summary>
    public class ExtNet
    {
        public static MessageBox Msg => new MessageBox();
        public static Mask Mask => new Mask();
        public static void AddScript(string script) => ResourceManager.AddScript(script);
        public static Control GetCmp(string id) => ResourceManager.FindById(HttpContext.Current.Handler as Page, id);
    }

    public class X : ExtNet { }

    /// <summary>The library in the page: its script, and the answer to the script's requests (posted with the page's form,
    /// __EVENTTARGET this control, __EVENTARGUMENT {type: method|event|refresh, name, args, target, extra, start, limit, sort, dir, params}).</summary>
    public class ResourceManager : Component, IPostBackEventHandler
    {
        static string script;

        static System.Collections.IDictionary Items => HttpContext.Current?.Items;
        static List<string> Scripts => (List<string>)(Items["Ext.Net.Scripts"] ?? (Items["Ext.Net.Scripts"] = new List<string>()));
        static HashSet<Component> Dirty => Items?["Ext.Net.Dirty"] as HashSet<Component>;

        /// <summary>Marks a control changed by a direct request, to be rendered again in the answer.</summary>
        internal static void Changed(Component c) => Dirty?.Add(c);

        public static void AddScript(string js) => Scripts.Add(js);

        internal static Control FindById(Control root, string id) =>
            root == null ? null : root.Controls.Cast<Control>().Select(c => c.ID == id ? c : FindById(c, id)).FirstOrDefault(c => c != null);

        static IEnumerable<Control> All(Control root) => root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        protected override void Render(HtmlTextWriter w)
        {
            if (script == null)
                using (var r = new StreamReader(typeof(ResourceManager).Assembly.GetManifestResourceStream("Ext.Net.ext.js"))) script = r.ReadToEnd();
            w.Write("<script>" + script + "\nExt.rm = '" + UniqueID + "';\nExt.onReady(function () {\n" + string.Join("\n", Scripts) + "\nExt.start();\n});\n</script>");
        }

        static ParameterCollection Params(JToken t)
        {
            var p = new ParameterCollection();
            foreach (var kv in t as JObject ?? new JObject()) p[kv.Key] = kv.Value.Type == JTokenType.String ? (string)kv.Value : kv.Value.ToString(Formatting.None);
            return p;
        }

        static bool UnderChanged(Control c, HashSet<Component> dirty)
        {
            for (var p = c.Parent; p != null; p = p.Parent) if (p is Component k && dirty.Contains(k)) return true;
            return false;
        }

        public void RaisePostBackEvent(string argument)
        {
            var a = JObject.Parse(argument);
            Items["Ext.Net.Dirty"] = new HashSet<Component>();
            object result = null;
            string error = null;
            try
            {
                var name = (string)a["name"] ?? "";
                switch ((string)a["type"])
                {
                    case "method":
                        var dot = name.LastIndexOf('.');
                        var target = dot < 0 ? Page : Page.FindControl(name.Substring(0, dot).Replace('.', '$')) ?? throw new Exception("No existe el control " + name);
                        var method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == name.Substring(dot + 1) && m.IsDefined(typeof(DirectMethodAttribute), true))
                            ?? throw new Exception("No existe el método " + name);
                        var args = a["args"] as JArray ?? new JArray();
                        result = method.Invoke(target, method.GetParameters().Select((p, i) => i < args.Count ? args[i].ToObject(p.ParameterType)
                            : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                        break;
                    case "event":
                        ((Button)Page.FindControl((string)a["target"])).OnDirectClick(new DirectEventArgs(Params(a["extra"])));
                        break;
                    case "refresh":
                        Enum.TryParse((string)a["dir"], true, out SortDirection dir);
                        ((Store)Page.FindControl((string)a["target"])).OnRefreshData(new StoreRefreshDataEventArgs
                        {
                            Start = (int?)a["start"] ?? 0, Limit = (int?)a["limit"] ?? 0, Sort = (string)a["sort"] ?? "", Dir = dir, Parameters = Params(a["params"])
                        });
                        break;
                }
            }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                error = ex.Message;
            }
            var dirty = Dirty;
            var all = All(Page).OfType<Component>().ToList();
            foreach (var s in dirty.OfType<Store>().ToList())
                dirty.UnionWith(all.Where(c => c is GridPanelBase g && g.GetStore() == s || c is ComboBox b && b.StoreID == s.ID && b.NamingContainer == s.NamingContainer));
            var html = new Dictionary<string, string>();
            foreach (var c in all.Where(c => dirty.Contains(c) && !(c is Store) && c.Visible))
            {
                if (UnderChanged(c, dirty)) continue;
                var sw = new StringWriter();
                c.RenderControl(new HtmlTextWriter(sw));
                html[c.ClientID] = sw.ToString();
            }
            var json = JsonConvert.SerializeObject(new { result, error, html, script = string.Join("\n", Scripts) });
            Page.Response.ContentType = "application/json";
            Page.SetRenderMethodDelegate((w, _) => w.Write(json));
        }
    }
}
