using System.Collections.Generic;

namespace MiraRio.Schema.Framework.Interfaces
{
    public interface IExcelPrinter
    {
        void Finish();
        /// <summary>
        /// When skipFirst is true, the first row of results is left out.
        /// </summary>
        void Print(ICollection<object[]> results, bool skipFirst = false);
        /// <summary>
        /// tags and totalResult are optional; callers may pass only the column names.
        /// </summary>
        void PrintColumns(ICollection<string> columns, List<MiraRio.Schema.TagDomain> tags = null, int totalResult = 0);
    }
}
