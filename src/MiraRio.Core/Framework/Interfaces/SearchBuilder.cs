/*
 * Declares how a filter value is formatted and how it is compared. Also declares the
 * ISearchBuilder contract: chained setters collect columns, tables and filters. The execute
 * methods then hand generated SQL and a column count to the caller's executor. ExecuteQuery2
 * combines the count, paging and page queries and sends the results to an Excel printer.
 */
using System;
using System.Collections.Generic;

namespace MiraRio.Core.Framework.Interfaces
{
    #region Public Enums

    /// <summary>
    /// getFilters renders Varchar as a quoted, escaped string, Numeric unquoted when it parses as a
    /// number, and Date through CONVERT.
    /// </summary>
    public enum TypeData
    {
        Varchar,
        Numeric,
        Date
    }

    public enum TypeFilter
    {
        Equal,
        LessThat,
        GreaterThat
    }
    #endregion Public Enums

    public interface ISearchBuilder : IValidator
    {
        bool IsPaginable { get; }
        object PaginationValue { get; set; }
        int Option { get; set; }
        ISearchBuilder SetPaginationFilter(string key, TypeFilter typeFilter, string tableName = null);
        ISearchBuilder SetFilter(string key, object value, TypeFilter typeFilter, string tableName = null, TypeData typeData = TypeData.Varchar);
        ISearchBuilder SetColumns(ICollection<string> filters);
        bool ExecutePagingQuery(Func<string, int, bool> func);
        bool ExecuteQuery(Func<string, int, bool> func, bool clear = true);
        bool ExecuteQuery2(string[] columns, List<MiraRio.Schema.TagDomain> tagDomains, Func<string, int, bool> f, Func<System.Collections.Generic.ICollection<object[]>> getResults, MiraRio.Schema.Framework.Interfaces.IExcelPrinter printer, bool skipFirstColumn = true);
        void SetTable(string table);
        void PrepareQuery();
    }
}
