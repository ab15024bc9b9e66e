/*
 * Builds SQL select, count and paging queries as text from the columns, tables and filters it has
 * collected. Each query goes, with its expected column count, to a function the caller supplies to
 * run it. One shared instance from GetInstance holds all state, and the setters return it so calls
 * can be chained. ExecuteQuery2 runs a whole export: a count, the printer headers, a paging query
 * that yields boundary ids, then one bounded select per id.
 */
using MiraRio.Core.Framework.Interfaces;
using MiraRio.Schema.Framework.Interfaces;
using MiraRio.Schema;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace MiraRio.Core.Framework.Commercial
{
    public class SearchBuilder : ISearchBuilder
    {
        private static SearchBuilder instance;

        private List<Interfaces.Filter> keyValues = new List<Interfaces.Filter>();

        private const string SELECT = "select";
        private string _columnsSentence;
        private string tables = "";
        private const string FROM = "from";
        private const string WHERE = "where";
        private const string UNION = "union";
        private const string ORDERBY = "order by";
        /// <summary>
        /// Caps every page select with TOP and sets the paging step: only row numbers divisible by
        /// it become page boundaries.
        /// </summary>
        private const int TOPN = 1000;
        private const string TOP = "TOP";
        private const string COUNT = "COUNT(*)";
        /// <summary>
        /// Column count passed to the executor; SetColumns adds to it, so it accumulates across
        /// calls until Clear resets it to 0.
        /// </summary>
        private int _columnsSize;
        private bool _pagination = false;
        private string _paginationId = null;
        private string _paginationIdTable = null;
        /// <summary>
        /// Upper and lower page bounds kept as text; ExecuteQuery selects ids greater than the
        /// previous value and at most the current one.
        /// </summary>
        private string _paginationValue = "0";
        private string _paginationPrevValue = "-1";
        public int Option { get; set; }
        #region Public Constructors

        #endregion Public Constructors
        private string PaginationId
        {
            get
            {
                // For key Id and table T this gives T.Id; with no table it is the bare key.
                return string.IsNullOrWhiteSpace(_paginationIdTable) ? _paginationId : _paginationIdTable + "." + _paginationId;
            }
        }

        public bool IsPaginable
        {
            get
            {
                return _pagination;
            }
        }
        public object PaginationValue
        {
            get
            {
                return _paginationValue;
            }
            set
            {
                // Assigning shifts the old bound down: after SetPaginationFilter, assigning 1000
                // then 2000 gives the ranges (-1, 1000] and (1000, 2000].
                _paginationPrevValue = _paginationValue;
                _paginationValue = value.ToString();
            }
        }

        public string PaginationPrevValue
        {
            get
            {
                return _paginationPrevValue;
            }
            set
            {
                _paginationPrevValue = value;
            }
        }
        public static ISearchBuilder GetInstance()
        {
            // Only the first call creates and clears the builder; later calls get the same object
            // with whatever state earlier callers left.
            if (instance == null)
            {
                instance = new SearchBuilder();
                instance.Clear();
            }

            return instance;
        }

        public ISearchBuilder SetColumns(ICollection<string> filters)
        {
            if (filters != null)
            {
                _columnsSentence = string.Join(",", filters);
                _columnsSize += filters.Count;
            }
            return instance;
        }

        public ISearchBuilder SetPaginationFilter(string key, TypeFilter typeFilter, string tableName = null)
        {
            // The -1 and 0 placeholders are replaced when PaginationValue is first assigned. Clear
            // turns pagination off but keeps the key and table.
            _pagination = true;
            _paginationId = key;
            _paginationIdTable = tableName;
            _paginationValue = "-1";
            _paginationPrevValue = "0";
            return instance;
        }

        public ISearchBuilder SetFilter(string key, object value, TypeFilter typeFilter, string tableName = null, TypeData typeData = TypeData.Varchar)
        {
            keyValues.Add(new Interfaces.Filter
            {
                FilterObj = value,
                TypeFilter = typeFilter,
                TypeData = typeData,
                Column = string.IsNullOrWhiteSpace(tableName) ? key : tableName + "." + key
            });
            return instance;
        }

        public void SetTable(string table)
        {
            tables = tables + " " + table;
        }

        public bool ExecutePagingQuery(Func<string, int, bool> func)
        {
            try
            {
                // The innermost select numbers the filtered rows by the pagination column and
                // keeps every TOPN-th row, e.g. rows 1000 and 2000. The union adds a row with the
                // column's maximum, so the last partial page also gets an upper bound. Outer
                // levels read derived tables that expose only the bare column name, so only the
                // innermost parts use the qualified PaginationId.
                string queryPagination =
                    $"select DISTINCT({_paginationId}), RowNum from ({ string.Format("{0} RowNum,{1} FROM ( {2} ROW_NUMBER() OVER (ORDER BY {3}) as RowNum, {4} {5} {6} {7} ) as PrevResult WHERE (RowNum%{8} = 0)", SELECT, _paginationId, SELECT, PaginationId, PaginationId, FROM, tables, getFilters(), TOPN)} " +
                                $"union select 1 AS RowNum, MAX({PaginationId}) from {tables} {getFilters()}  ) AS fullQuery order by {_paginationId}";
                return func.Invoke(queryPagination, 2);
            }
            catch
            {
                throw;
            }
        }
        public bool ExecuteQuery(Func<string, int, bool> func, bool clear = true)
        {
            try
            {
                string filter = getFilters();
                // With pagination, the id range is joined with where or with and, depending on
                // whether the filters already opened a where clause. For example, no filters and
                // bounds 1000 and -1 give where (T.Id <= 1000 and T.Id > -1).
                string query = $"{SELECT} {TOP} {TOPN} {_columnsSentence} {FROM} {tables} {filter} " +
                    (_pagination ? (string.IsNullOrWhiteSpace(filter) ? " where " : " and ") +
                    string.Format(" ({0} <= {1} and {2} > {3} )", PaginationId, ToSqlNumber(PaginationValue), PaginationId, ToSqlNumber(PaginationPrevValue)) : "");

                return func.Invoke(query, _columnsSize);
            }
            catch
            {
                throw;
            }
            finally
            {
                // Running in finally resets the builder even when the executor throws.
                // ExecuteQuery2 passes false for every page but the last, so the filters survive
                // between pages.
                if (clear)
                    Clear();
            }
        }

        public bool ExecuteTotalQuery(Func<string, int, bool> func)
        {
            try
            {
                string filter = getFilters();
                string query = $"select COUNT(*) from {tables} {filter} ";

                return func.Invoke(query, 1);
            }
            catch
            {
                throw;
            }
        }

        public bool ExecuteQuery2(string[] columns, List<TagDomain> tagDomains, Func<string, int, bool> f, Func<ICollection<object[]>> getResults, IExcelPrinter printer, bool skipFirstColumn = true)
        {

            // getResults must return the rows of the query the executor ran most recently, because
            // it is read after each call.
            if (!ExecuteTotalQuery(f))
                return false;
            ICollection<object[]> results = getResults.Invoke();
            int totalRows = 0;
            if (results != null && results.Count > 0)
            {
                object[] firstResult = results.First();
                // The count is read from the first column of the first row; when there are no
                // rows, totalRows stays 0 and paging is skipped.
                totalRows = int.Parse(firstResult[0].ToString());
            }

            printer.PrintColumns(columns, tagDomains, totalRows);

            if (totalRows > 0)
            {
                if (ExecutePagingQuery(f))
                {
                    List<string> ids = getResults.Invoke().Select(x => x[0].ToString()).ToList();
                    int i = 1;
                    foreach (string id in ids)
                    {
                        // Each boundary id becomes the upper bound and the previous id the lower
                        // one, so the pages cover consecutive id ranges.
                        PaginationValue = id;

                        // Only the last id makes i + 1 > ids.Count true; with 3 ids that is the
                        // third pass, so the state is cleared once, after the final page.
                        if (!ExecuteQuery(f, (i + 1 > ids.Count())))
                            return false;
                        i++;
                        var queryResults = getResults.Invoke();
                        printer.Print(queryResults, skipFirstColumn);
                    }
                }
            }
            printer.Finish();

            return true;
        }

        public bool Validate()
        {
            return true;
        }

        private string getFilters()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < keyValues.Count; i++)
            {
                Interfaces.Filter filter = keyValues.ElementAt(i);
                sb.Append(filter.Column + " ");
                // GreaterThat and LessThat are rendered as inclusive >= and <=.
                switch (filter.TypeFilter)
                {
                    case TypeFilter.Equal:
                        sb.Append("=");
                        break;
                    case TypeFilter.GreaterThat:
                        sb.Append(">=");
                        break;
                    case TypeFilter.LessThat:
                        sb.Append("<=");
                        break;
                }
                switch (filter.TypeData)
                {
                    case TypeData.Date:
                        sb.Append($" CONVERT(DATE, '{EscapeSqlValue(filter.FilterObj)}', 120)");
                        break;
                    case TypeData.Numeric:
                        sb.Append($" {ToSqlNumber(filter.FilterObj)}");
                        break;
                    case TypeData.Varchar:
                        sb.Append($" '{EscapeSqlValue(filter.FilterObj)}'");
                        break;

                }
                if (i + 1 < keyValues.Count)
                    sb.Append(" and ");
            }
            string query = sb.ToString();
            // No filters give an empty string; otherwise the conditions come prefixed with where,
            // e.g. Name = 'A''B' for the value A'B.
            return !string.IsNullOrWhiteSpace(query) ? " where " + query + " " : query;
        }

        private static string EscapeSqlValue(object value)
        {
            // Doubling single quotes keeps the value inside one quoted literal; a null value gives
            // an empty string.
            return Convert.ToString(value)?.Replace("'", "''");
        }

        private static string ToSqlNumber(object value)
        {
            string text = Convert.ToString(value);
            decimal number;
            // Text that parses as an invariant-culture float is emitted trimmed and unquoted;
            // anything else becomes a quoted string. For example, 12.5 stays 12.5, while 1,5 fails
            // because thousands separators are not allowed and becomes '1,5'.
            return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                ? text.Trim()
                : "'" + EscapeSqlValue(value) + "'";
        }


        /// <summary>
        /// Filters, columns, tables, the column count and the pagination flag are reset; the
        /// pagination column and values are set again by SetPaginationFilter.
        /// </summary>
        private void Clear()
        {
            _pagination = false;
            keyValues.Clear();
            _columnsSentence = "";
            tables = "";
            _columnsSize = 0;
        }
        private string GetStatusDescr(object str)
        {
            // Codes are matched as strings, so a non-string argument falls to the default. Codes 3
            // and 10 share a label, and unknown codes get the label for code 0.
            switch (str)
            {
                case "0":
                    return "SIN EMITIR";
                case "1":
                    return "EMITIDO";
                case "2":
                    return "EMITIDO (aún no está timbrado en el ADD)";
                case "3":
                    return "TIMBRADO";
                case "4":
                    return "CANCELADO";
                case "10":
                    return "TIMBRADO";
                case "99":
                    return "EN PROCESO DE CANCELACIÓN";
                default:
                    return "SIN EMITIR";
            }
        }

        #region Public Methods
        public void PrepareQuery()
        {
            // Needed before building a query, because the shared instance keeps whatever state
            // earlier callers left.
            Clear();
        }
        #endregion Public Methods
    }
}
