// Stand-in for Microsoft.Office.Interop.Excel (Excel's object model): an application with workbooks of worksheets
// whose cells are held in memory. Only the members that the add-ins and stubs/ExcelHost use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

[assembly: InternalsVisibleTo("ExcelHost")]

namespace Microsoft.Office.Interop.Excel
{
    public enum XlCalculation { xlCalculationAutomatic = -4105, xlCalculationManual = -4135 }
    public enum XlDirection { xlDown = -4121 }

    // As in Excel's interop, Application.Application comes from _Application: a member can't be named as its class.
    public abstract class _Application
    {
        public Application Application => (Application)this;
    }

    public class Application : _Application
    {
        public Application() { Workbooks = new Workbooks(this); }
        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public dynamic ActiveSheet { get; internal set; }
        public Range ActiveCell { get; internal set; }
        public COMAddIns COMAddIns { get; } = new COMAddIns();
        public bool ScreenUpdating { get; set; } = true;
        public bool DisplayStatusBar { get; set; } = true;
        public bool EnableEvents { get; set; } = true;
        public XlCalculation Calculation { get; set; } = XlCalculation.xlCalculationAutomatic;
    }

    public class Workbooks
    {
        readonly Application app;
        readonly List<Workbook> list = new List<Workbook>();
        internal Workbooks(Application app) { this.app = app; }

        /// <summary>A new workbook with one sheet; it, its sheet and the sheet's A1 become the active ones, as in Excel.</summary>
        public Workbook Add()
        {
            var book = new Workbook();
            var sheet = new Worksheet { Application = app };
            book.Worksheets.Add(sheet);
            list.Add(book);
            app.ActiveWorkbook = book;
            app.ActiveSheet = sheet;
            app.ActiveCell = sheet.Range["A1"];
            return book;
        }

        /// <summary>Closes the active workbook; with none left, no workbook, sheet or cell is active, as in Excel.</summary>
        internal void Close()
        {
            list.Remove(app.ActiveWorkbook);
            app.ActiveWorkbook = list.LastOrDefault();
            app.ActiveSheet = app.ActiveWorkbook?.Worksheets[0];
            app.ActiveCell = app.ActiveWorkbook?.Worksheets[0].Range["A1"];
        }
    }

    public class Workbook
    {
        public List<Worksheet> Worksheets { get; } = new List<Worksheet>();
    }

    internal class Cell
    {
        public object Value;
        public string Formula;
        public bool Bold;
        public bool IsEmpty => Formula == null && (Value == null || "".Equals(Value));
    }

    public class Worksheet
    {
        internal const int MaxRow = 1048576, MaxColumn = 16384;
        internal readonly Dictionary<(int, int), Cell> cells = new Dictionary<(int, int), Cell>();
        public Application Application { get; internal set; }
        public Range Cells => new Range(this, 1, 1, MaxRow, MaxColumn);

        /// <summary>Range["A1"], Range["A1:C3"], Range["A1", "C3"] or Range[cell1, cell2]: the block that spans both.</summary>
        public RangeIndexer Range => new RangeIndexer((a, b) =>
        {
            Range r1 = At(a), r2 = b == null ? r1 : At(b);
            return new Range(this, Math.Min(r1.R1, r2.R1), Math.Min(r1.C1, r2.C1), Math.Max(r1.R2, r2.R2), Math.Max(r1.C2, r2.C2));
        });

        Range At(object o)
        {
            if (o is Range r) return r;
            var m = Regex.Match(o.ToString().ToUpperInvariant(), @"^\$?([A-Z]{1,3})\$?(\d+)(?::\$?([A-Z]{1,3})\$?(\d+))?$");
            if (!m.Success) throw new ArgumentException("not a cell address: " + o);
            int Col(Group g) => g.Value.Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
            int r1 = int.Parse(m.Groups[2].Value), c1 = Col(m.Groups[1]);
            return m.Groups[3].Success ? new Range(this, r1, c1, int.Parse(m.Groups[4].Value), Col(m.Groups[3])) : new Range(this, r1, c1, r1, c1);
        }

        internal Cell Get(int row, int column) => cells.TryGetValue((row, column), out var c) ? c : null;
        internal Cell Put(int row, int column) => Get(row, column) ?? (cells[(row, column)] = new Cell());
    }

    /// <summary>The indexed properties of the object model: Worksheet.Range[..], Range.Offset[..], Range.End[..].</summary>
    public sealed class RangeIndexer
    {
        readonly Func<object, object, Range> get;
        internal RangeIndexer(Func<object, object, Range> get) { this.get = get; }
        public Range this[object a, object b = null] => get(a, b);
    }

    /// <summary>A block of cells of one sheet, rows R1..R2 and columns C1..C2 (1-based).</summary>
    public class Range
    {
        internal readonly Worksheet Sheet;
        internal readonly int R1, C1, R2, C2;
        internal Range(Worksheet sheet, int r1, int c1, int r2, int c2) { Sheet = sheet; R1 = r1; C1 = c1; R2 = r2; C2 = c2; }

        public int Row => R1;
        public int Column => C1;
        public Font Font => new Font(this);

        /// <summary>Cells[row, column]: the cell at that position counted from the block's first cell; a set writes its value.</summary>
        public dynamic this[object row, object column]
        {
            get { int r = R1 + Convert.ToInt32(row) - 1, c = C1 + Convert.ToInt32(column) - 1; return new Range(Sheet, r, c, r, c); }
            set => ((Range)this[row, column]).Value = (object)value;
        }

        public RangeIndexer Offset => new RangeIndexer((r, c) =>
        {
            int dr = Convert.ToInt32(r ?? 0), dc = Convert.ToInt32(c ?? 0);
            return new Range(Sheet, R1 + dr, C1 + dc, R2 + dr, C2 + dc);
        });

        /// <summary>End[xlDown] from the first cell: the last filled cell of its block, or else the next filled cell below, or the last row.</summary>
        public RangeIndexer End => new RangeIndexer((direction, _) =>
        {
            int r = R1;
            bool Filled(int row) => !(Sheet.Get(row, C1)?.IsEmpty ?? true);
            if (Filled(r) && Filled(r + 1)) while (r < Worksheet.MaxRow && Filled(r + 1)) r++;
            else do r++; while (r < Worksheet.MaxRow && !Filled(r));
            return new Range(Sheet, r, C1, r, C1);
        });

        /// <summary>One cell's value, or an object[rows, columns] (1-based) for a block; a set of such an array fills the block.</summary>
        public dynamic Value
        {
            get
            {
                if (R1 == R2 && C1 == C2) return Sheet.Get(R1, C1)?.Value;
                var a = (object[,])Array.CreateInstance(typeof(object), new[] { R2 - R1 + 1, C2 - C1 + 1 }, new[] { 1, 1 });
                foreach (var (r, c) in All()) a[r - R1 + 1, c - C1 + 1] = Sheet.Get(r, c)?.Value;
                return a;
            }
            set
            {
                object v = value;
                if (v is object[,] a)
                    for (int i = 0; i < a.GetLength(0); i++)
                        for (int j = 0; j < a.GetLength(1); j++) Set(R1 + i, C1 + j, a[a.GetLowerBound(0) + i, a.GetLowerBound(1) + j]);
                else foreach (var (r, c) in All()) Set(r, c, v);
            }
        }

        internal string Formula { get => Sheet.Get(R1, C1)?.Formula; set => Sheet.Put(R1, C1).Formula = value; }

        public void ClearContents()
        {
            foreach (var k in Sheet.cells.Keys.Where(k => k.Item1 >= R1 && k.Item1 <= R2 && k.Item2 >= C1 && k.Item2 <= C2).ToList())
                Set(k.Item1, k.Item2, null);
        }

        void Set(int r, int c, object v) { var cell = Sheet.Put(r, c); cell.Value = Stored(v); cell.Formula = null; }

        // Excel keeps every number as a double.
        internal static object Stored(object v) =>
            v == null || v is Enum || Type.GetTypeCode(v.GetType()) < TypeCode.SByte || Type.GetTypeCode(v.GetType()) > TypeCode.Decimal ? v : Convert.ToDouble(v);
        internal IEnumerable<(int, int)> All() { for (int r = R1; r <= R2; r++) for (int c = C1; c <= C2; c++) yield return (r, c); }
    }

    public class Font
    {
        readonly Range range;
        internal Font(Range range) { this.range = range; }
        public bool Bold
        {
            get => range.Sheet.Get(range.R1, range.C1)?.Bold ?? false;
            set { foreach (var (r, c) in range.All()) range.Sheet.Put(r, c).Bold = value; }
        }
    }
}
