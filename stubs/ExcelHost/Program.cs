// Stand-in for Excel as the host of the add-ins: one workbook held in memory, the VSTO and Excel-DNA add-ins named on
// the command line started as Excel starts them, and typed commands in place of the keyboard and the ribbon.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using ExcelDna.Integration;
using ExcelDna.Registration;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;

namespace ExcelHost
{
    public class Host
    {
        public readonly Application Application = new Application();
        readonly List<AddInBase> addIns = new List<AddInBase>();
        readonly List<IExcelAddIn> xlls = new List<IExcelAddIn>();
        readonly TextWriter output;
        Worksheet Sheet => (Worksheet)Application.ActiveSheet;

        public Host(TextWriter output)
        {
            this.output = output;
            // The add-ins' dialogs read their controls from worker threads, as Windows lets them; Mono's X11 driver has
            // raced there on the input method's event filters (a crash in XFilterEvent), so windows open without one.
            if (Environment.GetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE") == null)
                Environment.SetEnvironmentVariable("MONO_WINFORMS_XIM_STYLE", "disabled");
            Application.Workbooks.Add();
            ExcelDnaUtil.Application = Application;
        }

        /// <summary>
        /// Loads an add-in assembly by its path. A class derived from AddInBase is started as a VSTO add-in and its
        /// automation object registered in COMAddIns under the assembly's description; a class implementing IExcelAddIn
        /// gets AutoOpen, after every [ExcelFunction] method of the assembly is registered by its name.
        /// </summary>
        public void Load(string path)
        {
            var assembly = Assembly.LoadFrom(Path.GetFullPath(path));
            var functions = ExcelRegistration.GetExcelFunctions(assembly).ToList();
            functions.RegisterFunctions();
            if (functions.Count > 0) output.WriteLine($"{assembly.GetName().Name}: {functions.Count} functions");
            foreach (var type in ExcelRegistration.Types(assembly).Where(t => !t.IsAbstract))
                if (typeof(AddInBase).IsAssignableFrom(type))
                {
                    var addIn = (AddInBase)Activator.CreateInstance(type, true);
                    var automation = addIn.Start(Application);
                    addIns.Add(addIn);
                    var description = Description(assembly);
                    Application.COMAddIns.List.Add(new COMAddIn { Description = description, Object = automation });
                    output.WriteLine($"{type.FullName}: started, COM add-in \"{description}\"");
                }
                else if (typeof(IExcelAddIn).IsAssignableFrom(type))
                {
                    var xll = (IExcelAddIn)Activator.CreateInstance(type, true);
                    xll.AutoOpen();
                    xlls.Add(xll);
                    output.WriteLine($"{type.FullName}: AutoOpen done");
                }
        }

        // Excel shows a COM add-in under the description it was registered with: here the assembly's
        // [AssemblyDescription], else its name.
        static string Description(Assembly a) => a.GetCustomAttribute<AssemblyDescriptionAttribute>()?.Description ?? a.GetName().Name;

        public void Close()
        {
            foreach (var xll in xlls) xll.AutoClose();
        }

        /// <summary>Runs one typed command (see Help); false for quit.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            var entry = Regex.Match(line, @"^([A-Za-z]{1,3}\d+)\s*=\s*(.*)$");
            if (entry.Success)
            {
                Enter(entry.Groups[1].Value.ToUpperInvariant(), entry.Groups[2].Value);
                return true;
            }
            var words = line.Split(new[] { ' ' }, 2);
            var arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0].ToLowerInvariant())
            {
                case "": break;
                case "select": Application.ActiveCell = Sheet.Range[arg]; break;
                case "print": Print(arg == "" ? Application.ActiveCell : Sheet.Range[arg]); break;
                case "press": Press(arg); break;
                case "close": Application.Workbooks.Close(); break;
                case "help": Help(); break;
                case "quit": case "exit": return false;
                default: output.WriteLine("unknown command (help lists them)"); break;
            }
            return true;
        }

        /// <summary>A value (number or text; nothing empties the cell) or a formula, calculated at once with the cell as caller.</summary>
        void Enter(string address, string text)
        {
            Range cell = Sheet.Range[address];
            Application.ActiveCell = cell;
            if (!text.StartsWith("="))
            {
                cell.Value = text == "" ? null : double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (object)text;
                return;
            }
            object value = Calculate(cell, text.Substring(1).Trim());
            cell.Value = value;
            cell.Formula = text;
            output.WriteLine(address + "\t" + Show(value));
        }

        object Calculate(Range caller, string formula)
        {
            var call = Regex.Match(formula, @"^([A-Za-z_][\w.]*)\s*\((.*)\)$", RegexOptions.Singleline);
            if (!call.Success) return Term(formula);
            if (!ExcelRegistration.Functions.TryGetValue(call.Groups[1].Value, out var method)) return "#NAME?";
            var args = call.Groups[2].Value.Trim() == "" ? new List<object>() : Split(call.Groups[2].Value).Select(Term).ToList();
            var parameters = method.GetParameters();
            if (args.Count > parameters.Length) throw new FormatException($"{method.Name} takes {parameters.Length} arguments");
            object[] values;
            try { values = parameters.Select((p, i) => Convert(i < args.Count ? args[i] : null, p.ParameterType)).ToArray(); }
            catch (Exception) { return "#VALUE!"; }
            XlCall.Caller = new ExcelReference(caller);
            try { return Result(method.Invoke(null, values)); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); return "#VALUE!"; }
            finally { XlCall.Caller = null; }
        }

        // One argument: empty (missing), "text" ("" for a quote), a number, TRUE/FALSE or a cell address (its value).
        object Term(string term)
        {
            term = term.Trim();
            if (term == "") return null;
            if (term.Length > 1 && term[0] == '"' && term[term.Length - 1] == '"') return term.Substring(1, term.Length - 2).Replace("\"\"", "\"");
            if (double.TryParse(term, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) return d;
            if (bool.TryParse(term, out var b)) return b;
            if (Regex.IsMatch(term, @"^[A-Za-z]{1,3}\d+$")) return (object)Sheet.Range[term].Value;
            throw new FormatException("not an argument: " + term);
        }

        static IEnumerable<string> Split(string args)
        {
            bool quoted = false;
            var part = new StringBuilder();
            foreach (char ch in args)
            {
                if (ch == '"') quoted = !quoted;
                if (ch == ',' && !quoted) { yield return part.ToString(); part.Clear(); }
                else part.Append(ch);
            }
            yield return part.ToString();
        }

        // As Excel-DNA converts arguments: a missing one is "" or 0, numbers become text, text a number or a date.
        static object Convert(object value, Type type)
        {
            if (type == typeof(object)) return value;
            if (value == null) value = type == typeof(string) ? "" : (object)0.0;
            if (type == typeof(string)) return value is bool b ? (b ? "TRUE" : "FALSE") : System.Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type == typeof(DateTime)) return value is string s ? DateTime.Parse(s, CultureInfo.CurrentCulture) : DateTime.FromOADate(System.Convert.ToDouble(value));
            if (value is string text) value = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // As Excel-DNA returns results: text, numbers (as double), logicals and dates; any other type is #VALUE!.
        static object Result(object v) =>
            v == null || v is string || v is bool || v is DateTime || Range.Stored(v) is double ? Range.Stored(v) : "#VALUE!";

        static string Show(object v) =>
            v is double d ? d.ToString("G15", CultureInfo.InvariantCulture) :
            v is bool b ? (b ? "TRUE" : "FALSE") :
            v is DateTime t ? t.ToString(t.TimeOfDay.Ticks == 0 ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss") :
            System.Convert.ToString(v, CultureInfo.InvariantCulture);

        void Print(Range range)
        {
            object value = range.Value;
            if (!(value is object[,] a)) { output.WriteLine(Show(value)); return; }
            for (int r = 1; r <= a.GetLength(0); r++)
                output.WriteLine(string.Join("\t", Enumerable.Range(1, a.GetLength(1)).Select(c => Show(a[r, c]))));
        }

        IEnumerable<(RibbonButton button, bool shown)> Buttons() =>
            from a in addIns from r in a.Ribbons.OfType<RibbonBase>() from t in r.Tabs from g in t.Groups
            from b in g.Items.OfType<RibbonButton>() select (b, t.Visible && g.Visible && b.Visible);

        /// <summary>Presses a ribbon button by its name or label: a hidden or disabled one does nothing, as in Excel.</summary>
        void Press(string name)
        {
            var (button, shown) = Buttons().FirstOrDefault(x => string.Equals(x.button.Name, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(x.button.Label, name, StringComparison.OrdinalIgnoreCase));
            if (button == null) output.WriteLine("no button " + name);
            else if (!shown || !button.Enabled) output.WriteLine($"{button.Name} is {(shown ? "disabled" : "hidden")}");
            else button.PerformClick();
        }

        void Help()
        {
            output.WriteLine(@"A1 = 5 | A1 = text | A1 =      put a number or text into a cell, or empty it
A1 = =Name(""text"", 3, B2, , TRUE)   a formula: calculated at once with A1 as the caller; =B2 copies a value
select A1                        make A1 the active cell
print A1 | print A1:C3 | print   print a cell or a range (tab-separated rows), or the active cell
press NAME                       press a ribbon button by its name or label
close                            close the workbook (then no sheet is active)
help | quit");
            output.WriteLine("functions: " + string.Join(", ", ExcelRegistration.Functions.Keys.OrderBy(k => k)));
            foreach (var (b, shown) in Buttons())
                output.WriteLine($"button {b.Name} \"{b.Label}\"{(shown ? "" : " hidden")}{(b.Enabled ? "" : " disabled")}");
        }

        [STAThread]
        static int Main(string[] args)
        {
            Console.InputEncoding = Console.OutputEncoding = new UTF8Encoding(false);
            var host = new Host(Console.Out);
            foreach (var path in args)
                try { host.Load(path); }
                catch (Exception e) { Console.WriteLine($"error: {path}: {(e is TargetInvocationException t ? t.InnerException : e)}"); }
            while (true)
            {
                if (!Console.IsInputRedirected) Console.Write("> ");
                var line = Console.ReadLine();
                try { if (line == null || !host.Execute(line)) break; }
                catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
            }
            host.Close();
            return 0;
        }
    }
}
