using System.Collections.Generic;

namespace MiraRio.Schema.Framework.Interfaces
{
    public interface IExcelPrinter
    {
        void Finish();
        /// <summary>
        /// When skipFirst is true, the first column of every row is left out (the paging id that the
        /// connectors' queries select first: SearchBuilder.ExecuteQuery2's skipFirstColumn).
        /// </summary>
        void Print(ICollection<object[]> results, bool skipFirst = false);
        /// <summary>
        /// tags and totalResult are optional; callers may pass only the column names.
        /// </summary>
        void PrintColumns(ICollection<string> columns, List<MiraRio.Schema.TagDomain> tags = null, int totalResult = 0);
    }
}
