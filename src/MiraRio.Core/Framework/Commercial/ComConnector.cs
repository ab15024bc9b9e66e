/*
 * Runs SQL against a company database through a COM component and keeps the raw reply and its
 * parsed rows for later reads. Initialize creates the COM objects, opens communication to get a
 * session GUID and sends the endpoint with that GUID through SetUrl. Initialize must run before
 * any query, because the COM objects are created there. Each query then goes through
 * ExecuteFunction, which stores the reply in Result and, for a positive column count, in
 * ListResult. CloseConnection ends the session and releases the COM objects. ModelDocumentFilters
 * holds a static set of document ids that is shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BriteVexComercial;
using System.Runtime.InteropServices;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using MiraRio.Schema.Framework.Schemas;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Interfaces;
using MiraRio.Core.Framework.Interfaces;

namespace MiraRio.Core.Framework.Commercial
{
    public class ComConnector : ISystemConnector, ITypeOf
    {
        /// <summary>
        /// Goes between the endpoint and the session GUID in the single string that is passed to
        /// SetUrl.
        /// </summary>
        private const string kTokenSeparadorSACICOM = "¬";

        public ComConnector()
        {
            // Takes the builder from SearchBuilder.GetInstance; PayrollConnector gets its builder
            // from the same call.
            this.SearchBuilder = MiraRio.Core.Framework.Commercial.SearchBuilder.GetInstance();
        }

        #region PROPERTIES

        public string Error { get; set; }

        public ISearchBuilder SearchBuilder { get; }

        /// <summary>
        /// Raw text of the most recent ProcesarUnaFuncion reply, filled through its out parameter
        /// and exposed by Result.
        /// </summary>
        private string _result;

        public string CompanyPath { get; set; }

        private List<string> _columns;

        /// <summary>
        /// Replaced by every call with a positive column count; a query with no rows leaves it
        /// empty.
        /// </summary>
        private ICollection<object[]> _listResult;

        public ICollection<object[]> ListResult
        {
            get
            {
                return _listResult;
            }
        }

        #endregion PROPERTIES

        #region ATTRIBUTES

        /// <summary>
        /// Session GUID returned by InicializarComunicacion, appended to the SetUrl parameter.
        /// </summary>
        private string _gGuidCom = string.Empty;
        private Comercial _comercial = null;
        private TTInterfazTabla _tTInterfazTabla = null;
        private ConfigurationManagement.IConfigurationManagement _config = null;
        private string _lConfig = string.Empty;
        /// <summary>
        /// Status code of the most recent COM call; ExecuteFunction counts 0 as success, and
        /// CloseConnection overwrites it.
        /// </summary>
        private int _lResultado = 0;
        /// <summary>
        /// Starts true, and both Initialize overloads overwrite it with the outcome of their calls;
        /// ExecuteFunction sets Error while it is false.
        /// </summary>
        private bool _successfulConnection = true;

        #endregion ATTRIBUTES

        /// <summary>
        /// The order of steps matters: the GUID from InicializarComunicacion is needed to build the
        /// SetUrl parameter. If the configured value is "X/", the endpoint becomes "X/adminpaq" and
        /// SetUrl receives "X/adminpaq¬" followed by the GUID.
        /// </summary>
        public bool Initialize()
        {
            _columns = new List<string>();
            _comercial = new BriteVexComercial.Comercial();
            _config = new ConfigurationManagement.Config();
            _tTInterfazTabla = new TTInterfazTabla();
            string endPoint = _config.GetValueToString("ConfigurationClient", "SaciClient", "SaciEndPoint") + "adminpaq";
            _tTInterfazTabla.InicializarComunicacion(endPoint, "CONTPAQ I Comercial", 10, "", out _gGuidCom, out _lConfig);
            return _successfulConnection = ExecuteFunction("SetUrl", endPoint + kTokenSeparadorSACICOM + _gGuidCom, "", 0);
        }

        public bool Initialize(ref CompanyInitiator companyInitiator)
        {
            CompanyPath = companyInitiator.Path;

            if (Initialize())
            {
                // The query runs only after Initialize succeeds, and it asks for three columns
                // from admParametros against the path that was just set.
                if (_successfulConnection = ExecuteFunction("EjecutarConsulta", "select CGUIDDSL,CNOMBRECORTO, CRFCEMPRESA from admParametros", CompanyPath, 3))
                {
                    // A reply of only "~" counts as no data. Otherwise the fields are read in the
                    // order they were selected: GUID, short name, RFC.
                    if (!string.IsNullOrWhiteSpace(Result) && Result != "~")
                    {
                        var fields = Result.Split('~');
                        companyInitiator.Guid = fields[0];
                        companyInitiator.Alias = fields[1];
                        companyInitiator.RFC = fields[2];
                    }
                }
            }

            // False when the communication or the company's query failed.
            return _successfulConnection;
        }

        /// <summary>
        /// Only changes the path that later queries use; the session is not reopened.
        /// </summary>
        public void SetCurrentCompany(CompanyInitiator companyInitiator)
        {
            CompanyPath = companyInitiator.Path;
        }

        public string Result
        {
            get
            {
                return _result;
            }
        }

        public bool GetColumns()
        {
            // Two columns come back: the document model id and its description, limited to natures
            // below 2 and sorted by description.
            return ExecuteFunction("EjecutarConsulta", "select CIDDOCUMENTODE, CDESCRIPCION from admDocumentosModelo where CNATURALEZA < 2 order by CDESCRIPCION", CompanyPath, 2);
        }

        public bool GetConcepts(string id)
        {
            // Doubling each quote keeps the id inside the SQL literal, so "a'b" becomes 'a''b'. A
            // null id concatenates as empty and gives ''.
            return ExecuteFunction("EjecutarConsulta", "select C.cidconceptodocumento, DM.cnaturaleza, C.cnombreconcepto, C.cescfd from admDocumentosModelo DM inner join admConceptos C on C.CIDDOCUMENTODE = DM.CIDDOCUMENTODE where DM.CNATURALEZA < 2 and C.CESCFD = 1 and C.CVERESQUE = '3.3' and DM.ciddocumentode = '" + id?.Replace("'", "''") + "'", CompanyPath, 4);
        }

        public bool GetClients()
        {
            // Returns a single row holding the lowest and the highest client code among active
            // clients with a type below 3.
            return ExecuteFunction("EjecutarConsulta", "SELECT MIN(CCODIGOCLIENTE), MAX(CCODIGOCLIENTE) FROM admClientes WHERE CTIPOCLIENTE < 3 and CESTATUS = 1", CompanyPath, 2);
        }

        public bool GetDocIdsMovs()
        {
            // One column: each distinct document model id that has movements and whose
            // CAFECTAEXISTENCIA is not 3.
            return ExecuteFunction("EjecutarConsulta", "SELECT distinct DM.ciddocumentode FROM admDocumentosModelo DM inner join admMovimientos M on M.CIDDOCUMENTODE = DM.CIDDOCUMENTODE  WHERE DM.CAFECTAEXISTENCIA <> 3", CompanyPath, 1);
        }

        public bool GetImpNames()
        {
            return ExecuteFunction("EjecutarConsulta", "SELECT CNOMBREIMPUESTO1, CNOMBREIMPUESTO2, CNOMBREIMPUESTO3 FROM admParametros", CompanyPath, 3);
        }

        public bool ExecuteQuery(string[] columns, List<TagDomain> tagDomains, IExcelPrinter printer)
        {
            // Lets the search builder run each SQL string it produces against the current
            // CompanyPath, with a column count that it chooses.
            Func<string, int, bool> funcInvoker = (query, size) =>
            {
                return ExecuteFunction("EjecutarConsulta", query, CompanyPath, size);
            };

            if (this.SearchBuilder.IsPaginable)
            {
                // Reads _listResult when it is called, so the builder sees the rows from its most
                // recent invocation.
                Func<ICollection<object[]>> dataResult = () =>
                {
                    return _listResult;
                };

                // The paged path gets both the invoker and the row reader. The last argument is
                // false here, while PayrollConnector passes true.
                return this.SearchBuilder.ExecuteQuery2(columns, tagDomains, funcInvoker, dataResult, printer, false);
            }
            else
            {
                return this.SearchBuilder.ExecuteQuery(funcInvoker, true);
            }
        }

        /// <summary>
        /// The company is closed before communication ends. Any exception from either step is
        /// swallowed, so the release in finally still runs.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                if (_comercial != null)
                {
                    _comercial.empresaCerrar(out _lResultado);
                }

                if (_tTInterfazTabla != null)
                {
                    _lResultado = _tTInterfazTabla.TerminarComunicacion();
                }
            }
            catch (Exception) { }
            finally
            {
                // Only objects that are actually COM wrappers are released.
                if (_comercial != null && Marshal.IsComObject(_comercial)) Marshal.ReleaseComObject(_comercial);
                if (_tTInterfazTabla != null && Marshal.IsComObject(_tTInterfazTabla)) Marshal.ReleaseComObject(_tTInterfazTabla);
                if (_config != null && Marshal.IsComObject(_config)) Marshal.ReleaseComObject(_config);
            }
        }

        /// <summary>
        /// Sends one named function to the COM component. paramStr carries the SQL or other
        /// argument, rutaEmp is the company path, and nColumns tells how to split the reply into
        /// rows.
        /// </summary>
        private bool ExecuteFunction(string functionName, string paramStr, string rutaEmp, int nColumns)
        {
            if (!_successfulConnection)
            {
                Error = "El conector no está inicializado";
            }

            _comercial.ProcesarUnaFuncion(functionName, paramStr, rutaEmp, out _result, out _lResultado);

            // A blank result is a query with no rows. Callers should check the return value
            // before reading it.
            if (nColumns > 0)
            {
                _listResult = StringUtilities.ToDoubleCollection(_result, nColumns, '~');
            }

            // Success means only that the COM status is 0.
            return _lResultado == 0;
        }

        /// <summary>
        /// FactorySystemConnector uses this to pick the commercial connector.
        /// </summary>
        public bool IsTypeOf(SystemName systemName)
        {
            return systemName == SystemName.Commercial;
        }
    }

    /// <summary>
    /// Esta clase se usa para construir las cadenas de filtro para el SQL de COM que corresponden a
    /// los filtros lógicos realizados en el ADD, cuando se interactua con las columnas modeladas en un documento
    /// </summary>
    public class ModelDocumentFilters
    {
        /// <summary>
        /// Estos son los Ids de los documentos que tienen movimientos asociados
        /// </summary>
        public static ICollection<object> DocIdsHaveMovs;

        /// <summary>
        /// Determina si el identificador de un documento NO tiene movimientos asociados.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool NotHasMovements(int id)
        {
            // While the id set is not loaded, this overload reports false, which means it treats
            // the document as having movements.
            if (DocIdsHaveMovs == null)
                return false;

            // Compares text forms, so the id 7 matches a stored 7 as well as a stored "7".
            return !DocIdsHaveMovs.Any(x => x.ToString() == id.ToString());
        }

        /// <summary>
        /// Determina si el identificador de un documento NO tiene movimientos asociados.
        /// </summary>
        /// <param name="idObj"></param>
        /// <returns></returns>
        public static bool NotHasMovements(string idObj)
        {
            // Also compares text forms: "12" matches a stored 12 or "12".
            return !DocIdsHaveMovs.Any(x => x.ToString() == idObj);
        }
    }
}
