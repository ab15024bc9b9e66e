using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Interfaces;

namespace MiraRio.Dialogs.Utilities
{
    /// <summary>
    /// Writes a query's result into the dialog's sheet from its active cell, as frmBankDocuments writes its own:
    /// PrintColumns switches Excel's screen updating, status bar, calculation and events off, clears the block
    /// that an earlier result left under the cell (as wide as the new columns) and writes the bold headers;
    /// each Print writes its rows under the last ones; Finish switches Excel's settings back on. The workbook that the
    /// dialogs hand in is not needed: the sheet knows its Application.
    /// </summary>
    public class ExcelUtility : IExcelPrinter
    {
        private readonly Worksheet worksheet;
        private readonly Range f3Cell;
        private int nextRow;

        public ExcelUtility(Worksheet worksheet, Range f3Cell, Workbook workbook)
        {
            this.worksheet = worksheet;
            this.f3Cell = f3Cell;
        }

        public void PrintColumns(ICollection<string> columns, List<TagDomain> tags = null, int totalResult = 0)
        {
            Application excel = worksheet.Application;
            excel.ScreenUpdating = false;
            excel.DisplayStatusBar = false;
            excel.Calculation = XlCalculation.xlCalculationManual;
            excel.EnableEvents = false;

            // Past 65000 End(xlDown) found nothing below the cell, and only the header row is cleared.
            int lastRow = worksheet.Range[f3Cell, f3Cell.Offset[1, 0]].End[XlDirection.xlDown].Row;
            if (lastRow > 65000)
            {
                lastRow = f3Cell.Row;
            }
            var lastCell = (Range)worksheet.Cells[lastRow, f3Cell.Column + columns.Count - 1];
            worksheet.Range[f3Cell, lastCell].ClearContents();

            int col = f3Cell.Column;
            foreach (string column in columns)
            {
                worksheet.Cells[f3Cell.Row, col] = column;
                worksheet.Cells[f3Cell.Row, col].Font.Bold = true;
                col++;
            }
            nextRow = f3Cell.Row + 1;
        }

        /// <summary>
        /// skipFirst leaves out the first column of every row: the paging id that the connectors' queries select
        /// before the printed columns.
        /// </summary>
        public void Print(ICollection<object[]> results, bool skipFirst = false)
        {
            foreach (object[] result in results)
            {
                int col = f3Cell.Column;
                foreach (object value in skipFirst ? result.Skip(1) : result)
                {
                    worksheet.Cells[nextRow, col].Value = value;
                    col++;
                }
                nextRow++;
            }
        }

        public void Finish()
        {
            Application excel = worksheet.Application;
            excel.ScreenUpdating = true;
            excel.DisplayStatusBar = true;
            excel.Calculation = XlCalculation.xlCalculationAutomatic;
            excel.EnableEvents = true;
        }
    }
}
