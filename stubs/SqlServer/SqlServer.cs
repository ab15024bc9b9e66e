// Stand-in for the SQL Server that holds the commercial and payroll systems' company databases: each database is made
// from its script <name>.sql (beside the SDK assembly) on SQLite, and the SQL Server text the SDKs receive is run the way a driver would pass it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    internal static class SqlServer
    {
        static SqlServer()
        {
            // SQLite itself is the system's libsqlite3 (Mono maps "sqlite3" to libsqlite3.so.0).
            SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
        }

        /// <summary>
        /// Opens the database named by the last part of a company path ("C:\Compac\Empresas\adMiraRio") or by a
        /// company name ("nmMiraRio"), filled from its script. Throws when no such database exists.
        /// </summary>
        internal static SqliteConnection Open(string database)
        {
            string name = (database ?? "").TrimEnd('\\', '/');
            name = name.Substring(name.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            string script = Path.Combine(Path.GetDirectoryName(typeof(SqlServer).Assembly.Location), name + ".sql");
            if (name.Length == 0 || !File.Exists(script))
                throw new InvalidOperationException($"No existe la base de datos '{name}'.");
            var db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            using (var command = db.CreateCommand())
            {
                command.CommandText = File.ReadAllText(script);
                command.ExecuteNonQuery();
            }
            return db;
        }

        /// <summary>
        /// Runs a query; returns its column names and its rows, each value as text (null for NULL).
        /// </summary>
        internal static List<string[]> Query(SqliteConnection db, string sql, out string[] columns)
        {
            var rows = new List<string[]>();
            using (var command = db.CreateCommand())
            {
                command.CommandText = Translate(sql);
                using (var reader = command.ExecuteReader())
                {
                    columns = new string[reader.FieldCount];
                    for (int i = 0; i < columns.Length; i++) columns[i] = reader.GetName(i);
                    while (reader.Read())
                    {
                        var row = new string[columns.Length];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = reader.IsDBNull(i) ? null : Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }

        /// <summary>
        /// The two SQL Server forms the programs send that SQLite lacks: "select TOP n ..." (a LIMIT n on the
        /// statement) and CONVERT(DATE, 'yyyy-mm-dd...', 120) (midnight of that day, as a datetime column
        /// compares with a date; the databases keep datetimes as 'yyyy-mm-dd hh:mi:ss').
        /// </summary>
        internal static string Translate(string sql)
        {
            var top = Regex.Match(sql, @"^\s*select\s+(distinct\s+)?top\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "select " + top.Groups[1].Value + sql.Substring(top.Length) + " limit " + top.Groups[2].Value;
            return Regex.Replace(sql, @"convert\s*\(\s*date\s*,\s*'((?:[^']|'')*)'\s*,\s*120\s*\)", m =>
            {
                string text = m.Groups[1].Value.Trim();
                if (!DateTime.TryParseExact(text.Length > 10 ? text.Substring(0, 10) : text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                    throw new FormatException($"Conversion failed when converting date and/or time from character string '{text}'.");
                return "'" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 00:00:00'";
            }, RegexOptions.IgnoreCase);
        }
    }
}
