// Stand-in for the payroll system's spreadsheet SDK SdkHojaElectronica: the session (company, server, user), the SDK
// object with its modes and company data, and its buffered queries on the company's database (stubs/SqlServer).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Microsoft.Data.Sqlite;
using SqlServerStandIn;

namespace SdkHojaElectronica
{
    /// <summary>
    /// The company (its database name) and the server that holds it; the database is opened at first use.
    /// </summary>
    public class Sesion
    {
        private string empresa, servidor;
        private SqliteConnection db;

        public void setEmpresaServidorUsuario(string aEmpresa, string aServidor, string aUsuario, string aContrasenia)
        {
            db?.Dispose();
            db = null;
            empresa = aEmpresa;
            servidor = aServidor;
        }

        /// <summary>Only this machine's server ("127.0.0.1", "localhost", "(local)", its name; "\INSTANCE" may follow).</summary>
        internal SqliteConnection Db
        {
            get
            {
                if (db != null) return db;
                string host = (servidor ?? "").Split('\\')[0].Trim();
                if (!(new[] { "127.0.0.1", "localhost", "(local)", ".", Dns.GetHostName() }.Contains(host, StringComparer.OrdinalIgnoreCase)))
                    throw new InvalidOperationException($"No se pudo conectar con el servidor '{servidor}'.");
                return db = SqlServer.Open(empresa);
            }
        }
    }

    /// <summary>
    /// The SDK object of a session. In fast mode the company data is read once and kept; in normal mode
    /// each DatoEmpresa reads it again.
    /// </summary>
    public class TSdkHojaElectronica
    {
        public enum modo { modoNormal, modoRapido }

        private Sesion sesion;
        private modo modoEjecucion = modo.modoNormal;
        private Dictionary<string, string> empresa;

        public void setSesion(Sesion aSesion)
        {
            sesion = aSesion;
            empresa = null;
        }

        public void setModoEjecucion(modo aModo)
        {
            modoEjecucion = aModo;
            empresa = null;
        }

        /// <summary>A value of the company's data by its name (any case); "" for a name it lacks.</summary>
        public string DatoEmpresa(string aDato)
        {
            var datos = empresa;
            if (datos == null)
            {
                var row = SqlServer.Query(sesion.Db, "select * from Empresa", out string[] columns).FirstOrDefault() ?? new string[columns.Length];
                datos = columns.Select((c, i) => new { c, v = row[i] }).ToDictionary(x => x.c, x => x.v ?? "", StringComparer.OrdinalIgnoreCase);
                if (modoEjecucion == modo.modoRapido) empresa = datos;
            }
            return datos.TryGetValue(aDato ?? "", out string value) ? value : "";
        }

        /// <summary>Runs the statement and reads all its rows into the result set.</summary>
        protected ResultSet ejecutaQueryBuffer(SentenciaPreparada aSentencia, Parametros aParams)
        {
            var rows = SqlServer.Query(sesion.Db, aSentencia.Sql, out string[] columns);
            return new ResultSet(columns, rows);
        }
    }

    /// <summary>The named parameters of a statement; the programs' statements take none.</summary>
    public class Parametros
    {
        public IEnumerator getEntrySet()
        {
            return new ArrayList().GetEnumerator();
        }
    }

    public class SentenciaPreparada
    {
        internal readonly string Sql;

        public SentenciaPreparada(string aSql)
        {
            Sql = aSql;
        }
    }

    /// <summary>
    /// Buffered rows: next() moves to the next row; columns are numbered from 0; getString gives null for NULL.
    /// </summary>
    public class ResultSet
    {
        private readonly string[] columns;
        private List<string[]> rows;
        private int row = -1;

        internal ResultSet(string[] columns, List<string[]> rows)
        {
            this.columns = columns;
            this.rows = rows;
        }

        public bool next()
        {
            if (rows == null || row + 1 >= rows.Count) return false;
            row++;
            return true;
        }

        public int getColumnCount() => columns.Length;

        public string getColumnName(int aColumna) => columns[aColumna];

        public string getString(int aColumna) => rows[row][aColumna];

        public void close()
        {
            rows = null;
        }
    }
}
