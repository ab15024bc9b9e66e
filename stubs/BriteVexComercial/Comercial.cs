// Stand-in for the commercial system's COM library BriteVexComercial: the communication session (TTInterfazTabla) and
// the function processor (Comercial) that runs the connector's SQL on the company's database (stubs/SqlServer).
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.Sqlite;
using SqlServerStandIn;

namespace BriteVexComercial
{
    /// <summary>
    /// A communication session with the storage server's commercial endpoint.
    /// </summary>
    public class TTInterfazTabla
    {
        private static readonly HashSet<string> sessions = new HashSet<string>();
        private string guid;

        internal static bool IsOpen(string guid)
        {
            lock (sessions) return guid != null && sessions.Contains(guid);
        }

        /// <summary>
        /// Opens a session with the endpoint (an absolute URL) and gives its GUID; a blank GUID when the
        /// endpoint is not a URL.
        /// </summary>
        public void InicializarComunicacion(string aEndPoint, string aProducto, int aTiempoEspera, string aParametros, out string aGuid, out string aConfiguracion)
        {
            aGuid = "";
            aConfiguracion = "";
            if (!Uri.TryCreate(aEndPoint, UriKind.Absolute, out Uri url) || (url.Scheme != "http" && url.Scheme != "https"))
                return;
            guid = Guid.NewGuid().ToString();
            lock (sessions) sessions.Add(guid);
            aGuid = guid;
        }

        /// <summary>Ends the session; 0 when one was open, else 1.</summary>
        public int TerminarComunicacion()
        {
            lock (sessions)
            {
                bool open = guid != null && sessions.Remove(guid);
                guid = null;
                return open ? 0 : 1;
            }
        }
    }

    /// <summary>
    /// Runs the commercial system's functions. Code 0 is success; otherwise the result is the error text.
    /// </summary>
    public class Comercial
    {
        private string session, companyPath;
        private SqliteConnection company;

        /// <summary>
        /// "SetUrl": parameter "endpoint¬session GUID" of an open session. "EjecutarConsulta": parameter the SQL
        /// text, run on the database of the company path; the result is every value of every row, each followed
        /// by "~" (empty for NULL).
        /// </summary>
        public void ProcesarUnaFuncion(string aFuncion, string aParametro, string aRutaEmpresa, out string aResultado, out int aCodigo)
        {
            aResultado = "";
            aCodigo = 0;
            try
            {
                switch (aFuncion)
                {
                    case "SetUrl":
                        string[] parts = (aParametro ?? "").Split('¬');
                        if (parts.Length != 2 || !TTInterfazTabla.IsOpen(parts[1]))
                            throw new InvalidOperationException("No hay comunicación con el servidor.");
                        session = parts[1];
                        break;
                    case "EjecutarConsulta":
                        if (!TTInterfazTabla.IsOpen(session))
                            throw new InvalidOperationException("No hay comunicación con el servidor.");
                        if (company == null || companyPath != aRutaEmpresa)
                        {
                            company?.Dispose();
                            company = null;
                            company = SqlServer.Open(aRutaEmpresa);
                            companyPath = aRutaEmpresa;
                        }
                        var text = new StringBuilder();
                        foreach (string[] row in SqlServer.Query(company, aParametro, out string[] columns))
                            foreach (string value in row)
                                text.Append(value).Append('~');
                        aResultado = text.ToString();
                        break;
                    default:
                        throw new NotSupportedException($"La función '{aFuncion}' no existe.");
                }
            }
            catch (Exception e)
            {
                aResultado = e.Message;
                aCodigo = 1;
            }
        }

        /// <summary>Closes the open company; code 1 when none was open.</summary>
        public void empresaCerrar(out int aCodigo)
        {
            aCodigo = company == null ? 1 : 0;
            company?.Dispose();
            company = null;
            companyPath = null;
        }
    }
}
