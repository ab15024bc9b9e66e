/*
 * Queries payroll company data through an SDK session and returns rows as object arrays.
 * Initialize or Initialize(ref) must run first, because they create the session that every later
 * query binds to. ExecuteFunction creates an SdkNominas bound to that session, runs a prepared
 * statement and refills the shared _result list row by row. Values are converted using matching
 * tags, and status codes are turned into text. The paged query path gives the search builder an
 * invoker plus a reader of _result. SdkNominas exists so that the protected query method of the
 * SDK base class can be called.
 */
using MiraRio.Core.Framework.Commercial;
using MiraRio.Core.Framework.Interfaces;
using MiraRio.Schema.Framework.Interfaces;
using MiraRio.Schema.Framework.Schemas;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace MiraRio.Core.Framework.Payroll
{
    public class PayrollConnector : ISystemConnector, ITypeOf
    {
        public string CompanyPath { get; set; }

        public string Alias { get; set; }

        public string[] OtherInfo { get; set; }

        /// <summary>
        /// One list instance is reused: each ExecuteFunction clears it and refills it.
        /// </summary>
        private List<object[]> _result;

        /// <summary>
        /// Exposes that shared list, so rows read here are replaced by the next query.
        /// </summary>
        public List<object[]> Result
        {
            get
            {
                return _result;
            }
        }

        private SdkHojaElectronica.Sesion _sesion = null;

        #region DSL

        public ISearchBuilder SearchBuilder { get; }

        /// <summary>
        /// Key names passed to DatoEmpresa to read single company values.
        /// </summary>
        string EMPR_EJERCICIO = "Ejercicio";
        string EMPR_ZONASMG = "zonasalariogeneral";
        string EMPR_PORCSUBSIDIO = "porcentajesubsidio";
        string EMPR_NOMBRECORTO = "nombrecorto";
        string EMPR_RESPALDO = "rutarespaldo";
        string EMPR_LOCALIDAD = "localidad";
        string EMPR_FECHA = "fechainiciohistoria";
        string EMPR_RFC = "rfc";
        string EMPR_DIRECCION = "direccion";
        string EMPR_TEL1 = "telefono1";
        string EMPR_TEL2 = "telefono2";
        string EMPR_TEL3 = "telefono3";
        string EMPR_FAX = "fax";
        string EMPR_CP = "codigopostal";
        string EMPR_APPOSTAL = "apartadopostal";
        string EMPR_NOMBRERE = "nombrerepresentante";
        string EMPR_APPAT = "appaternorepresentante";
        string EMPR_APMAT = "apmaternorepresentante";
        string EMPR_REGIMSS = "registroimss";
        string EMPR_INFONAVIT = "registroinfonavit";
        string EMPR_FONACOT = "registrofonacot";
        string EMPR_CAMARA = "registrocamara";
        string EMPR_COMMIXTA = "registrocomisionmixta";
        string EMPR_SSA = "registrossa";
        string EMPR_FACTORNODEDUCEXENTO = "factornodeducexento";
        string EMPR_EMITIRRECIBO = "emitirrecibo";
        string EMPR_GUIDEMPRESA = "guidempresa";
        string EMPR_GUIDDSL = "guiddsl";
        string EMPR_REGIMENFISCAL = "regimenfiscal";
        string EMPR_ORIGENDSL = "origendsl";

        #endregion DSL

        public PayrollConnector()
        {
            SearchBuilder = MiraRio.Core.Framework.Commercial.SearchBuilder.GetInstance();
        }

        /// <summary>
        /// Only the session is released; the SDK objects created elsewhere are local to their
        /// methods.
        /// </summary>
        public void CloseConnection()
        {
            try
            {

            }
            catch { }
            finally
            {
                if (_sesion != null && Marshal.IsComObject(_sesion)) Marshal.ReleaseComObject(_sesion);
            }
        }

        /// <summary>
        /// OtherInfo needs at least three entries, because indexes 0 to 2 are passed along with
        /// Alias. Only _sesion is kept; the SdkNominas made here goes out of scope.
        /// </summary>
        public bool Initialize()
        {
            _sesion = new SdkHojaElectronica.Sesion();
            _sesion.setEmpresaServidorUsuario(Alias, OtherInfo[0], OtherInfo[1], OtherInfo[2]);

            var sdk = new SdkNominas();
            sdk.setSesion(_sesion);
            return true;
        }

        /// <summary>
        /// Fills Guid and RFC on the caller's CompanyInitiator from the company data. Other needs
        /// at least three entries.
        /// </summary>
        public bool Initialize(ref CompanyInitiator companyInitiator)
        {
            _sesion = new SdkHojaElectronica.Sesion();
            _sesion.setEmpresaServidorUsuario(companyInitiator.Alias, companyInitiator.Other[0], companyInitiator.Other[1], companyInitiator.Other[2]);

            var sdk = new SdkNominas();
            sdk.setSesion(_sesion);

            // The execution mode is switched to modoRapido only for the two DatoEmpresa reads and
            // then set back to modoNormal.
            sdk.setModoEjecucion(SdkHojaElectronica.TSdkHojaElectronica.modo.modoRapido);
            companyInitiator.Guid = sdk.DatoEmpresa(EMPR_GUIDDSL);
            companyInitiator.RFC = sdk.DatoEmpresa(EMPR_RFC);
            sdk.setModoEjecucion(SdkHojaElectronica.TSdkHojaElectronica.modo.modoNormal);

            return true;
        }

        public bool IsTypeOf(SystemName systemName)
        {
            return systemName == SystemName.Payroll;
        }

        public void SetCurrentCompany(CompanyInitiator companyInitiator)
        {
            CompanyPath = companyInitiator.Path;
        }

        public bool ExecuteQuery(string[] columns, List<CustomTag> tagDomains, IExcelPrinter printer)
        {
            // A single parameter object is shared by every query the builder runs in this call.
            var parameters = new SdkHojaElectronica.Parametros();

            Func<string, int, bool> funcInvoker = (query, size) =>
            {
                // The entry set is reset before each run, so every query starts from the same
                // parameter state.
                parameters?.getEntrySet().Reset();
                return ExecuteFunction(query, parameters, tagDomains);
            };

            if (SearchBuilder.IsPaginable)
            {
                Func<List<object[]>> dataResult = () =>
                {
                    return _result;
                };

                // The builder receives only the Tag of each CustomTag, while ExecuteFunction gets
                // the full list so it can match column names.
                return SearchBuilder.ExecuteQuery2(columns, tagDomains?.Select(x => x.Tag).ToList(), funcInvoker, dataResult, printer, true);
            }
            else
            {
                return SearchBuilder.ExecuteQuery(funcInvoker, true);
            }
        }

        public List<object[]> GetEmployeeCodes()
        {
            string query = "Select codigoempleado,nombrelargo from nom10001";
            SdkHojaElectronica.Parametros parameters = new SdkHojaElectronica.Parametros();

            if (ExecuteFunction(query, parameters))
            {
                // The list returned here is the shared _result, so a later query will clear it.
                return Result;
            }

            return null;
        }

        public List<object[]> GetPeriodTypes()
        {
            string query = "Select IdTipoPeriodo, nombretipoperiodo from nom10023";
            SdkHojaElectronica.Parametros parameters = new SdkHojaElectronica.Parametros();

            if (ExecuteFunction(query, parameters)) return Result;

            return null;
        }

        public object[] GetDepartments()
        {
            string query = "Select descripcion from nom10003";
            SdkHojaElectronica.Parametros parameters = new SdkHojaElectronica.Parametros();

            // Keeps only the first column of each row.
            if (ExecuteFunction(query, parameters))
                return Result.Select(x => x.First()).ToArray();

            return null;
        }

        public object[] GetRegistries()
        {
            string query = "Select cregistroimss from nom10035 where cregistroimss != '00000000000'";
            SdkHojaElectronica.Parametros parameters = new SdkHojaElectronica.Parametros();

            if (ExecuteFunction(query, parameters))
                return Result.Select(x => x.First()).ToArray();

            return null;
        }

        /// <summary>
        /// Returns false if any SDK call throws. Rows that were added before the exception stay in
        /// _result, because the list is cleared before reading starts.
        /// </summary>
        bool ExecuteFunction(string query, SdkHojaElectronica.Parametros parameters, List<CustomTag> tagDomains = null)
        {
            SdkHojaElectronica.ResultSet rs = null;
            try
            {
                var sdk = new SdkNominas();
                sdk.setSesion(_sesion);

                SdkHojaElectronica.SentenciaPreparada sentenciaPreparada = new SdkHojaElectronica.SentenciaPreparada(query);
                rs = sdk.EjecutaQueryBuffer(sentenciaPreparada, parameters);

                if (_result == null) _result = new List<object[]>();
                _result.Clear();
                while (rs.next())
                {
                    var row = new object[rs.getColumnCount()];

                    for (int j = 0; j < rs.getColumnCount(); j++)
                    {
                        // A tag matches when its DbColumnName contains the column name, ignoring
                        // case. For example, column "fecha" matches DbColumnName "FechaAlta"; the
                        // first match is used.
                        var customTag = tagDomains?.Where(x => x.DbColumnName.ToLower().Contains(rs.getColumnName(j).ToLower())).FirstOrDefault();

                        var correctTypeValue = customTag == null ? rs.getString(j) : StringUtilities.ConvertResultType(rs.getString(j), customTag.Tag);

                        // Columns tagged with the description "Estatus" have their code replaced
                        // by text from GetStatusDescr.
                        if (customTag != null && customTag.Tag.Description == "Estatus")
                        {
                            row[j] = GetStatusDescr(correctTypeValue);
                        }
                        else
                        {
                            row[j] = correctTypeValue;
                        }
                    }

                    _result.Add(row);
                }
                // The result set is closed on success here and on failure in the catch block.
                rs.close();
            }
            catch (Exception)
            {
                rs?.close();
                return false;
            }

            return true;
        }

        /// <summary>
        /// The patterns match only string values. A code of "99" gives "EN PROCESO DE CANCELACIÓN",
        /// "3" and "10" both give "TIMBRADO", and an unlisted code or a value that is not a string
        /// falls through to "SIN EMITIR".
        /// </summary>
        string GetStatusDescr(object str)
        {
            switch (str)
            {
                case "0":
                    {
                        return "SIN EMITIR";
                    }

                case "1":
                    {
                        return "EMITIDO";
                    }

                case "2":
                    {
                        return "EMITIDO (aún no está timbrado en el ADD)";
                    }

                case "3":
                    {
                        return "TIMBRADO";
                    }

                case "4":
                    {
                        return "CANCELADO";
                    }

                case "10":
                    {
                        return "TIMBRADO";
                    }

                case "99":
                    {
                        return "EN PROCESO DE CANCELACIÓN";
                    }
            }

            return "SIN EMITIR";
        }
    }

    /// <summary>
    /// This class is used to call protected methods from a class that inherit from TSdkHojaElectronica class
    /// </summary>
    class SdkNominas : SdkHojaElectronica.TSdkHojaElectronica
    {
        /// <summary>
        /// Passes the call straight to the protected base method; the caller gets the result set
        /// and must close it.
        /// </summary>
        public SdkHojaElectronica.ResultSet EjecutaQueryBuffer(SdkHojaElectronica.SentenciaPreparada aSentencia, SdkHojaElectronica.Parametros aParams)
        {
            return base.ejecutaQueryBuffer(aSentencia, aParams);
        }
    }
}
