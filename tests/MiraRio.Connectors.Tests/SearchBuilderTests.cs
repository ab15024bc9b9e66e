/*
 * Checks the SQL that SearchBuilder writes and how its rows reach a printer, recording each query
 * through the send callbacks instead of running it. The builder from GetInstance keeps table,
 * filters and paging between calls until PrepareQuery or a finished paged query clears them, and
 * the assembly attribute runs these tests one at a time. RecordingPrinter turns each printer call
 * into a line, and the last test splits flat result text into rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiraRio.Core;
using MiraRio.Core.Framework.Commercial;
using MiraRio.Core.Framework.Interfaces;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Interfaces;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MiraRio.Connectors.Tests
{
    /// <summary>Keeps what the connectors hand to the sheet.</summary>
    public class RecordingPrinter : IExcelPrinter
    {
        /// <summary>
        /// Lines keeps the calls in order: a header made of the columns joined by | plus " #" and
        /// the total, one line per result row, and end for Finish.
        /// </summary>
        public List<string> Lines = new List<string>();
        public void PrintColumns(ICollection<string> columns, List<TagDomain> tags = null, int totalResult = 0) => Lines.Add(string.Join("|", columns) + " #" + totalResult);
        /// <summary>
        /// skipFirst drops the first value of each row.
        /// </summary>
        public void Print(ICollection<object[]> results, bool skipFirst = false) => Lines.AddRange(results.Select(r => string.Join("|", skipFirst ? r.Skip(1) : r)));
        public void Finish() => Lines.Add("end");
    }

    public class SearchBuilderTests
    {
        /// <summary>
        /// Builds rows whose first value is given and whose second is x, the shape the paged test
        /// answers with.
        /// </summary>
        private static ICollection<object[]> Rows(params string[] firstColumn) => firstColumn.Select(v => new object[] { v, "x" }).ToList();

        [Fact]
        public void Unpaged_query_joins_filters_by_kind_and_ends_without_a_dangling_where()
        {
            var sb = SearchBuilder.GetInstance();
            var sent = new List<string>();
            sb.PrepareQuery();
            sb.SetTable("admClientes c");
            sb.SetColumns(new[] { "c.CCODIGOCLIENTE", "c.CTIPOCLIENTE" });
            // Numeric values go unquoted, and text is quoted with its single quotes doubled, so
            // O'B becomes 'O''B'. Dates are wrapped in CONVERT(DATE, ..., 120), and a null alias
            // leaves the column bare. Equal writes =, GreaterThat >= and LessThat <=.
            sb.SetFilter("CESTATUS", "1", TypeFilter.Equal, "c", TypeData.Numeric);
            sb.SetFilter("CCODIGOCLIENTE", "O'B", TypeFilter.GreaterThat, "c");
            sb.SetFilter("CFECHA", "2024-03-01", TypeFilter.LessThat, null, TypeData.Date);
            // The callback gets the query and the column count, 2 here. Its return value becomes
            // ExecuteQuery's result.
            Assert.True(sb.ExecuteQuery((q, n) => { sent.Add(q + "/" + n); return true; }));
            // There is no PrepareQuery before this query, yet it has no where: the filters were
            // spent on the first query. TOP 1000 caps both.
            sb.SetTable("admAgentes");
            sb.SetColumns(new[] { "CCODIGOAGENTE" });
            Assert.False(sb.ExecuteQuery((q, n) => { sent.Add(q + "/" + n); return false; }));

            Assert.Equal(new[] {
                "select TOP 1000 c.CCODIGOCLIENTE,c.CTIPOCLIENTE from  admClientes c  where c.CESTATUS = 1 and c.CCODIGOCLIENTE >= 'O''B' and CFECHA <= CONVERT(DATE, '2024-03-01', 120)  /2",
                "select TOP 1000 CCODIGOAGENTE from  admAgentes  /1" }, sent);
        }

        [Fact]
        public void Paged_query_counts_asks_the_page_bounds_then_reads_one_range_per_bound_and_clears_the_builder()
        {
            var sb = SearchBuilder.GetInstance();
            var sent = new List<string>();
            var printer = new RecordingPrinter();
            ICollection<object[]> answer = null;
            sb.PrepareQuery();
            sb.SetTable("admDocumentos d");
            sb.SetColumns(new[] { "d.CIDDOCUMENTO", "d.CFOLIO" });
            sb.SetFilter("CSERIEDOCUMENTO", "F", TypeFilter.Equal, "d");
            sb.SetPaginationFilter("CIDDOCUMENTO", TypeFilter.Equal, "d");
            Assert.True(sb.IsPaginable);
            // The callback answers the count query with 2500 and the bound query with 1000, 2000
            // and 2600. It answers every page with one row named after the number of queries sent
            // so far.
            Assert.True(sb.ExecuteQuery2(new[] { "Id", "Folio" }, null, (q, n) =>
            {
                sent.Add(q);
                answer = q.StartsWith("select COUNT(*)") ? Rows("2500") : q.StartsWith("select DISTINCT") ? Rows("1000", "2000", "2600") : Rows("page" + sent.Count);
                return true;
            }, () => answer, printer, false));

            string filter = " where d.CSERIEDOCUMENTO = 'F' ";
            // Five queries are sent: one count, one bound query and three pages. Each bound B
            // after the previous bound A reads ids in (A, B], the first starting from -1, so ids 1
            // to 2600 are each read once.
            Assert.Equal(5, sent.Count);
            Assert.Equal("select COUNT(*) from  admDocumentos d " + filter + " ", sent[0]);
            // The bounds are every 1000th id in order plus the maximum id, which the union adds
            // with RowNum 1.
            Assert.Equal("select DISTINCT(CIDDOCUMENTO), RowNum from (select RowNum,CIDDOCUMENTO FROM ( select ROW_NUMBER() OVER (ORDER BY d.CIDDOCUMENTO) as RowNum, d.CIDDOCUMENTO from  admDocumentos d " + filter +
                " ) as PrevResult WHERE (RowNum%1000 = 0) union select 1 AS RowNum, MAX(d.CIDDOCUMENTO) from  admDocumentos d " + filter + "  ) AS fullQuery order by CIDDOCUMENTO", sent[1]);
            string page = "select TOP 1000 d.CIDDOCUMENTO,d.CFOLIO from  admDocumentos d " + filter + "  and  (d.CIDDOCUMENTO <= {0} and d.CIDDOCUMENTO > {1} )";
            Assert.Equal(new[] { string.Format(page, 1000, -1), string.Format(page, 2000, 1000), string.Format(page, 2600, 2000) }, sent.Skip(2).Take(3));
            // The header carries the count, 2500, and the page rows print whole, so page3 to page5
            // follow the order the pages were sent.
            Assert.Equal(new[] { "Id|Folio #2500", "page3|x", "page4|x", "page5|x", "end" }, printer.Lines);

            // The last page cleared the builder: the next query is neither filtered nor paged.
            Assert.False(sb.IsPaginable);
            sb.SetTable("admDocumentos d");
            sb.SetColumns(new[] { "d.CFOLIO" });
            sb.ExecuteQuery((q, n) => { sent.Add(q); return true; });
            Assert.Equal("select TOP 1000 d.CFOLIO from  admDocumentos d  ", sent[5]);
        }

        [Fact]
        public void Flat_results_split_into_rows_keeping_empty_values_and_a_short_last_row()
        {
            // Rows are 2 wide: the empty value between ~~ is kept and the trailing separator adds
            // no row. "a|b|c" leaves a short last row, c, and empty text gives no rows.
            Assert.Equal(new[] { "a,", "c,d" }, "a~~c~d~".ToDoubleCollection(2).Select(r => string.Join(",", r)));
            Assert.Equal(new[] { "a,b", "c" }, "a|b|c".ToDoubleCollection(2, '|').Select(r => string.Join(",", r)));
            Assert.Empty("".ToDoubleCollection(3));
        }
    }
}
