using MiraRio.Core;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using ExcelDna.Integration;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace MiraRio.Functions
{
    /// <summary>
    /// These are Excel worksheet functions. Each returns object so one cell can receive a number, a
    /// text message or an Excel error value. All are registered as macro-type and not thread-safe,
    /// so Excel calls them on its main thread.
    /// </summary>
    public class CFDIFunctions : BaseFunctions
    {
        #region Funciones      
        /// <summary>
        /// This is the shared system list for the functions that go through ExecuteFunction. The
        /// tax accumulators build their own list that also includes Payroll.
        /// </summary>
        static readonly List<SystemName> _systemNames = new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman };
        /// <summary>
        /// This is a constant so it can be concatenated into the HelpTopic attribute arguments,
        /// which must be compile-time values.
        /// </summary>
        private const string HelpURL = "https://help.example/2018/General/Manual_HE/";

        #region DatoComprobanteUUID
        /// <summary>
        /// Obtiene  la información de un documento mediante la UUID de este.
        /// </summary>
        /// <param name="UUID">Folio fiscal del documento (UUID).</param>
        /// <param name="Data">Dato</param>
        /// <returns>Retorna el  valor del dato solicitado, sino se encontro la factura, "El documento con Folio fiscal xxxx en la compañía  XXXXXXX no fue encontrado" </returns>
        [ExcelFunction(Description = "Obtener dato de un CFDI por UUID", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_datocomprobanteuuid_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object DatoComprobanteUUID(
        [ExcelArgument(Description = "Folio fiscal del documento (UUID).", Name = "UUID")] string UUID,
        [ExcelArgument(Description = "Dato", Name = "Dato")] string Data,
        [ExcelArgument(Description = "Empresa", Name = "Empresa")] string empresa)
        {
            // The array order matters: slot 2 is overwritten with the resolved company after
            // ValidateFunction.
            var parameters = new object[]
            {
                UUID, Data, empresa
            };

            try
            {
                var provider = GetHEManager.HEManager();

                FunctionValidator.FunctionDebug(empresa, parameters);
                FunctionValidator.ValidatePermissions(new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman }, $"La función {MethodBase.GetCurrentMethod().Name} no está disponible para Britevex Nóminas");

                object returnObj = "";
                string rfc = "";

                // When validation fails, returnObj holds what the cell should show, and it is
                // returned unchanged.
                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnObj, ref rfc))
                {
                    return returnObj;
                }

                // ValidateFunction can replace empresa through its ref parameter. The array is
                // refreshed so the parameter check and the GUID parse below see the resolved
                // company, not the text typed in the cell.
                parameters[2] = empresa;

                if (!FunctionValidator.ValidateParameters(parameters))
                {
                    // Invalid parameters give Excel's #VALUE! error, while an unknown Dato gives a
                    // readable message.
                    return CVErrEnum.ErrValue;
                }

                TagDomain doField;
                // Dato must name one of the document fields. An unknown name returns a text
                // message instead of throwing.
                doField = TagDomain.ConvertFromEntry(Data, TagDomain.DocumentFields);

                if (doField == null)
                {
                    return "El dato " + Data + " no es válido";
                }

                System.Guid Guidempresa;
                // If the text is not a GUID, TryParse leaves Guid.Empty, and that is the value
                // passed to ValidateGuid.
                Guid.TryParse(empresa, out Guidempresa);
                System.Guid GuidUUID;
                // A malformed UUID also becomes Guid.Empty here, before it reaches ValidateGuid.
                Guid.TryParse(UUID, out GuidUUID);

                GuidValidator.ValidateGuid(Guidempresa, "Id compañia");
                GuidValidator.ValidateGuid(GuidUUID, "UUID comprobante");

                var returnValue = provider.GetDataDocumentByUUID(Guidempresa, GuidUUID, doField);

                return FunctionValidator.ConvertResultType(returnValue, doField);

            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        #endregion

        #region DatoComprobante
        /// <summary>
        /// Obtiene la infromación de un comprobante mediante su serie, folio y tipo
        /// </summary>
        /// <param name="Serie">Serie </param>
        /// <param name="Folio">Folio</param>
        /// <param name="Tipo"> Tipo </param>
        /// <param name="Data">Dato </param>
        /// <returns>Retorna el  valor del dato solicitado, sino se encontro la factura, "El documento xxxx no fue encontrado". </returns>
        [ExcelFunction(Description = "Obtener dato de un CFDI por su serie, folio  y tipo.", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_datocomprobante_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object DatoComprobante(
                [ExcelArgument(Description = "Serie", Name = "Serie del documento")] string Serie,
                 [ExcelArgument(Description = "Folio", Name = "Folio del documento")] string Folio,
                   [ExcelArgument(Description = "Tipo", Name = "Tipo del documento")] string Tipo,
                [ExcelArgument(Description = "Dato", Name = "Dato")] string Data,
                [ExcelArgument(Description = "Empresa", Name = "Empresa")] string empresa)
        {
            var param = new object[]
             {
                Serie, Folio, Tipo, Data, empresa
             };


            var dicParam = new Dictionary<string, object>();

            try
            {
                var provider = GetHEManager.HEManager();

                FunctionValidator.ValidatePermissions(new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman }, $"La función {MethodBase.GetCurrentMethod().Name} no está disponible para Britevex Nóminas");

                object returnObj = "";
                string rfc = "";

                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnObj, ref rfc))
                {
                    return returnObj;
                }
                // ValidateFunction may have rewritten empresa, so the stored copy is updated to
                // match.
                param[4] = empresa;

                // At least one of Serie or Folio must be given. With Serie blank, the lookup
                // depends on Folio and Tipo.
                if (string.IsNullOrWhiteSpace(Serie) && string.IsNullOrWhiteSpace(Folio))
                {
                    return "No se ha ingresado valor ni en Serie ni en Folio";
                }

                // Serie is optional, so it is added only when present and a blank Serie is not
                // reported as a missing value. Folio, Tipo and Dato are always added.
                if (!string.IsNullOrWhiteSpace(Serie))
                    dicParam.Add("Serie", Serie);
                dicParam.Add("Folio", Folio);
                dicParam.Add("Tipo", Tipo);
                dicParam.Add("Dato", Data);

                FunctionValidator.ValidateParameters(dicParam);

                TagDomain doField;
                doField = TagDomain.ConvertFromEntry(Data, TagDomain.DocumentFields);

                if (doField == null)
                {
                    return "El dato " + Data + " no es válido";
                }

                System.Guid Guidempresa;
                // A company text that does not parse leaves Guid.Empty for the check below.
                Guid.TryParse(empresa, out Guidempresa);

                GuidValidator.ValidateGuid(Guidempresa, "Id compañia");

                var returnValue = provider.GetDataDocumentBySeriesNumberType(Guidempresa, Serie, Folio, Tipo, doField);

                return FunctionValidator.ConvertResultType(returnValue, doField);

            }
            catch (ArgumentException ex)
            {
                // Argument errors are shown as cell text rather than an Excel error value.
                return ex.Message;
            }
        }

        #endregion

        #region DatoConceptoUUID
        ///<summary>
        /// Obtiene la información de un movimiento de un comprobante a través del UUID del mismo.
        /// </summary>
        /// <param name="UUID">Folio fiscal del documento (UUID).</param>
        /// <param name="NumMovto">Número de movimiento en la factura.</param>
        /// <param name="Data">Dato a obtener del movimiento.</param>
        /// <param name="Empresa">Empresa.</param>
        /// <returns>Retorna el valor del dato solicitado, sino se encontro el concepto se retorna 0, sino se encontro la factura se retorna "UUID xxxx del comprobante no fue encontrado".</returns>
        [ExcelFunction(Description = "Obtener los conceptos de un CFDI por UUID", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_datoconceptouuid_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object DatoConceptoUUID(
         [ExcelArgument(Description = "UUID", Name = "Folio fiscal del documento (UUID).")] string UUID,
         [ExcelArgument(Description = "NumMovto", Name = "Número de movimiento en la factura.")] int NumMovto,
         [ExcelArgument(Description = "Dato", Name = "Dato a obtener del movimiento.")] string Data,
         [ExcelArgument(Description = "Empresa", Name = "Empresa.")] string Empresa)
        {

            var param = new List<object>()
            {
                UUID,
                NumMovto
            };
            return ExecuteFunction((
                       (HEManager provider, Guid guidAddGuid, TagDomain doField, string companyRfc) =>
                       {

                           // The document is always located by the UUID tag from the document
                           // fields, whatever field list is passed to ExecuteFunction for Data.
                           var tag = TagDomain.ConvertFromEntry("UUID", TagDomain.DocumentFields);
                           var filters = new List<Filter>() { new Filter() { Tag = tag, Value = UUID} };

                           // Only the requested field is fetched for each row of the matching
                           // document.
                           var resultDocuments = provider.GetDataInGeneral(filters, guidAddGuid, new List<TagDomain>() { doField });
                           if (resultDocuments == null)
                               return 0;

                           // NumMovto is 1-based. Zero, a negative value or one past the number of rows
                           // returns 0 instead of an error, so a formula copied past the last line
                           // shows zero.
                           if (NumMovto <= 0 || NumMovto > resultDocuments.Count())
                               return 0;

                           var result = resultDocuments.ElementAt(NumMovto - 1); //El primero es el 0 y el numero que reciba al final seria el último

                           if (result == null) return 0 ;

                           // The value is read from the selected row for the resolved field and
                           // then converted to the field's result type.
                           var returnValue = DataSolver.GetDataFromInvoiceDynamic(result, doField);
                           return FunctionValidator.ConvertResultType(returnValue, doField);
                           
                       }), Empresa, param, Data, TagDomain.ConceptFields, MethodBase.GetCurrentMethod().Name, _systemNames, false, "Nóminas", "no");

            
        }

        #endregion

        #region DatoConcepto
        /// <summary>
        /// Obtiene la información de un movimiento de un comprobante a través mediante su serie, folio y tipo.
        /// </summary>
        /// <param name="Serie">Serie del documento.</param>
        /// <param name="Folio">Folio del documento.</param>
        /// <param name="Tipo">Tipo del documento.</param>
        /// <param name="NumMovto">Número de movimiento en la factura.</param>
        /// <param name="Data">Dato a obtener del movimiento.</param>
        /// <param name="Empresa">Empresa.</param>
        /// <returns>Retorna el valor del dato solicitado, sino se encontro el concepto se retorna 0, sino se encontro la factura se retorna "El documento xxxx no fue encontrado".</returns>
        [ExcelFunction(Description = "Obtener los conceptos de un CFDI por su llave.", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_datoconcepto_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object DatoConcepto(
        [ExcelArgument(Description = "Serie", Name = "Serie del documento")] string Serie,
        [ExcelArgument(Description = "Folio", Name = "Folio del documento")] string Folio,
        [ExcelArgument(Description = "Tipo", Name = "Tipo del documento")] string Tipo,
        [ExcelArgument(Description = "NumMovto", Name = "Número de movimiento en la factura.")] int NumMovto,
        [ExcelArgument(Description = "Dato", Name = "Dato a obtener del movimiento.")] string Data,
        [ExcelArgument(Description = "Empresa", Name = "Empresa.")] string Empresa)
        {
            // The list holds only Folio, Tipo and Data, because Serie may be blank.
            var param = new List<object>()
            {
                Folio,
                Tipo,
                Data
            };

            var dicParam = new Dictionary<string, object>();
            // Serie is optional, so it is left out of the required values when blank.
            if (!string.IsNullOrWhiteSpace(Serie))
                dicParam.Add("Serie", Serie);
            dicParam.Add("Folio", Folio);
            dicParam.Add("Tipo del documento", Tipo);
            dicParam.Add("Dato", Data);

            // This runs before ExecuteFunction and outside any handler, so an exception from it
            // reaches Excel-DNA rather than being shown as cell text.
            FunctionValidator.ValidateParameters(dicParam);

            return ExecuteFunction((
                        (HEManager provider, System.Guid guidAddGuid, TagDomain doField, string companyRfc) =>
                        {
                            var tagSerie = TagDomain.ConvertFromEntry("Serie", TagDomain.DocumentFields);
                            var tagFolio = TagDomain.ConvertFromEntry("Folio", TagDomain.DocumentFields);
                            var tagTypeDoc = TagDomain.ConvertFromEntry("Tipo Comprobante", TagDomain.DocumentFields);
                            // All three filters are sent even when Serie is blank, so a blank
                            // Serie is matched as a value rather than dropped.
                            var filters = new List<Filter>() { new Filter() { Tag = tagSerie, Value = Serie}, new Filter() { Tag = tagFolio, Value = Folio }, new Filter() { Tag = tagTypeDoc, Value = Tipo} };

                            var resultDocuments = provider.GetDataInGeneral(filters, guidAddGuid, new List<TagDomain>() { doField });
                            if (resultDocuments == null)
                                return null;

                            // NumMovto is turned into a 0-based index. Here zero, negative or too
                            // large values return null, where the UUID variant returns 0.
                            NumMovto--;

                            if (resultDocuments == null || NumMovto < 0 || NumMovto >= resultDocuments.Count())
                            {
                                return null;
                            }
                            // Indexing directly requires the result to support an indexer, unlike
                            // the UUID variant, which uses ElementAt.
                            var returnValue = DataSolver.GetDataFromInvoiceDynamic(resultDocuments[NumMovto], doField);

                            return FunctionValidator.ConvertResultType(returnValue, doField);
                           
                        }), Empresa, param, Data, TagDomain.ConceptFields, MethodBase.GetCurrentMethod().Name, _systemNames, false, "Nóminas", "no");
        }

        #endregion

        #region ImpuestoConceptoUUID

        /// <summary>
        /// Obtinene la información de un impuesto en el concepto  a través del UUID del comprobante.
        /// </summary>
        /// <param name="UUID">Folio fiscal del documento (UUID).</param>
        /// <param name="NumMovto">Número de movimiento en la factura.</param>
        /// <param name="NumImp">Numero de impuesto</param>
        /// <param name="Data">Dato a obtener del movimiento.</param>
        /// <param name="empresa">Empresa.</param>
        /// <returns>Retorna el valor del dato solicitado, sino se encontro el concepto se retorna 0, sino se encontro la factura se retorna "UUID xxxx del comprobante no fue encontrado".</returns>
        [ExcelFunction(Description = "Obtener los conceptos de un CFDI por UUID", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_impuestoconceptouuid_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true, IsHidden = false)]
        public static object ImpuestoConceptoUUID(
        [ExcelArgument(Description = "Folio fiscal del documento (UUID).", Name = "UUID")] string UUID,
        [ExcelArgument(Description = "Número de movimiento en la factura.", Name = "Número de movimiento")] int NumMovto,
        [ExcelArgument(Description = "Numero de impuesto", Name = "Numero de impuesto")] int NumImp,
        [ExcelArgument(Description = "Dato", Name = "Dato a obtener del movimiento.")] string Data,
        [ExcelArgument(Description = "Empresa", Name = "Empresa.")] string empresa)
        {
            // The array order matters: slot 4 holds the company and is overwritten after
            // ValidateFunction.
            var parameters = new object[]
            {
                UUID, NumMovto, NumImp, Data, empresa
            };

            try
            {
                FunctionValidator.ValidatePermissions(new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman }, $"La función {MethodBase.GetCurrentMethod().Name} no está disponible para Britevex Nóminas");

                var provider = GetHEManager.HEManager();

                object returnObj = "";
                string rfc = "";

                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnObj, ref rfc))
                {
                    return returnObj;
                }

                // ValidateFunction may have rewritten empresa, so slot 4 is refreshed before the
                // parameters are validated.
                parameters[4] = empresa;

                if (!FunctionValidator.ValidateParameters(parameters))
                {
                    return CVErrEnum.ErrValue;
                }

                TagDomain doField;
                // The UUID variant accepts the concept tax sum field names, while ImpuestoConcepto
                // accepts the concept tax field names, so valid Dato names can differ between the
                // two.
                doField = TagDomain.ConvertFromEntry(Data, TagDomain.ConceptTaxSumFields);

                if (doField == null)
                {
                    return "El dato " + Data + " no es válido";
                }

                System.Guid Guidempresa;
                // A company text that does not parse leaves Guid.Empty for the check below.
                Guid.TryParse(empresa, out Guidempresa);
                System.Guid GuidUUID;
                // A UUID that does not parse leaves Guid.Empty for the check below.
                Guid.TryParse(UUID, out GuidUUID);

                GuidValidator.ValidateGuid(Guidempresa, "Id compañia");
                GuidValidator.ValidateGuid(GuidUUID, "UUID comprobante");

                var returnValue = provider.GetDataConceptTaxByUUID(Guidempresa, GuidUUID, NumMovto, NumImp, doField);

                return FunctionValidator.ConvertResultType(returnValue, doField);

            }
            catch (ArgumentException ex)
            {
                // Argument errors are shown as cell text rather than an Excel error value.
                return ex.Message;
            }
        }

        #endregion

        #region ImpuestoConcepto

        /// <summary>
        ///  Obtinene la información de un impuesto en el concepto  a través de su serie, folio y tipo del comprobante.
        /// </summary>
        /// <param name="Serie">Serie del documento</param>
        /// <param name="Folio">Folio del documento</param>
        /// <param name="Tipo"> Tipo del documento</param>
        /// <param name="NumMovto">Número de movimiento en la factura.</param>
        /// <param name="NumImp">Numero de impuesto</param>
        /// <param name="Data">Dato a obtener del movimiento.</param>
        /// <param name="empresa">Empresa.</param>
        /// <returns>Retorna el valor del dato solicitado, sino se encontro el concepto se retorna 0, sino se encontro la factura "El documento xxxx no fue encontrado".</returns>
        [ExcelFunction(Description = "Obtener los conceptos de un CFDI por su llave.", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_impuestoconcepto_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true, IsHidden = false)]
        public static object ImpuestoConcepto(
        [ExcelArgument(Description = "Serie", Name = "Serie del documento")] string Serie,
        [ExcelArgument(Description = "Folio", Name = "Folio del documento")] string Folio,
        [ExcelArgument(Description = "Tipo", Name = "Tipo del documento")] string Tipo,
        [ExcelArgument(Description = "Número de movimiento en la factura.", Name = "Número de movimiento")] int NumMovto,
        [ExcelArgument(Description = "Numero de impuesto", Name = "Numero de impuesto")] int NumImp,
        [ExcelArgument(Description = "Dato", Name = "Dato a obtener del movimiento.")] string Data,
        [ExcelArgument(Description = "Empresa", Name = "Empresa.")] string empresa)
        {
            var dicParam = new Dictionary<string, object>();



            try
            {
                FunctionValidator.ValidatePermissions(new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman }, $"La función {MethodBase.GetCurrentMethod().Name} no está disponible para Britevex Nóminas");

                var provider = GetHEManager.HEManager();

                object returnObj = "";
                string rfc = "";

                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnObj, ref rfc))
                {
                    return returnObj;
                }

                // Serie is optional, so it is left out of the required values when blank.
                if (!string.IsNullOrWhiteSpace(Serie))
                    dicParam.Add("Serie", Serie);
                dicParam.Add("Folio", Folio);
                dicParam.Add("Tipo del documento", Tipo);
                dicParam.Add("Dato", Data);

                FunctionValidator.ValidateParameters(dicParam);

                TagDomain doField;
                // Dato is resolved against the concept tax fields, not the sum fields used by the
                // UUID variant.
                doField = TagDomain.ConvertFromEntry(Data, TagDomain.ConceptTaxFields);

                if (doField == null)
                {
                    return "El dato " + Data + " no es válido";
                }

                System.Guid Guidempresa;
                // A company text that does not parse leaves Guid.Empty for the check below.
                Guid.TryParse(empresa, out Guidempresa);

                GuidValidator.ValidateGuid(Guidempresa, "Id compañia");
                var returnValue = provider.GetDataConceptTaxBySeriesNumberType(Guidempresa, Serie, Folio, Tipo, NumMovto, NumImp, doField);

                return FunctionValidator.ConvertResultType(returnValue, doField);

            }
            catch (ArgumentException ex)
            {
                // Argument errors are shown as cell text rather than an Excel error value.
                return ex.Message;
            }
        }
        #endregion

        #region ImpuestosLocalesUUID

        /// <summary>
        /// Obtiene la información de un impuesto local mediante el Folio fiscal (UUID) del comprobante.
        /// </summary>
        /// <param name="UUID">Folio fiscal del documento (UUID)</param>
        /// <param name="NumImp">Número de impuesto local.</param>
        /// <param name="Data">Dato a obtener del impuesto local.</param>
        /// <param name="Empresa">Empresa.</param>
        /// <returns>Retorna el  valor del dato solicitado, sino se encontro el impuesto local, retorna 0. sino se encontro la factura retorna "UUID xxxx del comprobante no fue encontrado".</returns>
        [ExcelFunction(Description = "Obtener los impuestos locales de un CFDI por UUID", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_impuestoslocalesuuid.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true, IsHidden = false)]
        public static object ImpuestosLocalesUUID(
        [ExcelArgument(Description = "Folio fiscal del documento (UUID).", Name = "UUID")] string UUID,
        [ExcelArgument(Description = "Numero de impuesto", Name = "Numero de impuesto")] int NumImp,
        [ExcelArgument(Description = "Dato", Name = "Dato a obtener del movimiento.")] string Data,
          [ExcelArgument(Description = "Empresa", Name = "Empresa.")] string Empresa)
        {
            var param = new List<object>()
            {
                UUID,
                NumImp
            };
            return ExecuteFunction((
                      (HEManager provider, Guid guidAddGuid, TagDomain doField, string companyRfc) =>
                      {

                          // As with concepts, the UUID tag comes from the document fields, not
                          // from the local tax fields passed for Data.
                          var tag = TagDomain.ConvertFromEntry("UUID", TagDomain.DocumentFields);
                          var filters = new List<Filter>() { new Filter() { Tag = tag, Value = UUID} };

                          var resultDocuments = provider.GetDataInGeneral(filters, guidAddGuid, new List<TagDomain>() { doField });

                          if (resultDocuments == null)
                              return 0;

                          // NumImp is 1-based. Zero, a negative number or one beyond the local taxes
                          // found returns 0.
                          if (NumImp <= 0 || NumImp > resultDocuments.Count())
                              return 0;

                          // Tax 1 maps to element 0. Elements are taken in the order the query
                          // returns them.
                          var result = resultDocuments.ElementAt(NumImp - 1); //El primero es el 0 y el numero que reciba al final seria el último

                          if (result == null)
                              return 0;

                          var returnValue = DataSolver.GetDataFromInvoiceDynamic(result, doField);
                          return FunctionValidator.ConvertResultType(returnValue, doField);

                      }), Empresa, param, Data, TagDomain.LocalTaxFields, MethodBase.GetCurrentMethod().Name, _systemNames, false, "Nóminas", "no");


        }
        #endregion

        #region ImpuestosLocales

        /// <summary>
        /// Obtiene la información de un impuesto local mediante la Serie, Folio y Tipo del comprobante.
        /// </summary>
        /// <param name="Serie">Serie del documento</param>
        /// <param name="Folio">Folio del documento</param>
        /// <param name="Tipo">Tipo del documento</param>
        /// <param name="NumImp">Número de impuesto local.</param>
        /// <param name="Data">Dato a obtener del impuesto local.</param>
        /// <param name="empresa">Empresa.</param>
        /// <returns>Retorna el  valor del dato solicitado, sino se encontro el impuesto local, retorna 0. Sino se encontro la factura  "El documento xxxx no fue encontrado".</returns>
        [ExcelFunction(Description = "Obtener los impuestos locales de un CFDI por su llave.", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_impuestoslocales.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true, IsHidden = false)]
        public static object ImpuestosLocales(
        [ExcelArgument(Description = "Serie", Name = "Serie del documento")] string Serie,
        [ExcelArgument(Description = "Folio", Name = "Folio del documento")] string Folio,
        [ExcelArgument(Description = "Tipo", Name = "Tipo del documento")] string Tipo,
        [ExcelArgument(Description = "Numero de impuesto", Name = "Numero de impuesto")] int NumImp,
        [ExcelArgument(Description = "Dato", Name = "Dato a obtener del movimiento.")] string Data,
        [ExcelArgument(Description = "Empresa", Name = "Empresa.")] string empresa)
        {
            // The array order matters: slot 5 holds the company and is overwritten after
            // ValidateFunction.
            var parameters = new object[]
             {
                Serie, Folio, Tipo, NumImp, Data, empresa
             };

            try
            {
                FunctionValidator.ValidatePermissions(new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman }, $"La función {MethodBase.GetCurrentMethod().Name} no está disponible para Britevex Nóminas");

                object returnObj = "";
                string rfc = "";

                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnObj, ref rfc))
                {
                    return returnObj;

                }
                // ValidateFunction may have rewritten empresa, so slot 5 is refreshed before the
                // parameters are validated.
                parameters[5] = empresa;

                var provider = GetHEManager.HEManager();

                if (!FunctionValidator.ValidateParameters(parameters))
                {
                    return CVErrEnum.ErrValue;
                }


                TagDomain doField;
                // Dato must name one of the local tax fields.
                doField = TagDomain.ConvertFromEntry(Data, TagDomain.LocalTaxFields);

                if (doField == null)
                {
                    return "El dato " + Data + " no es válido";
                }
                System.Guid Guidempresa;
                // A company text that does not parse leaves Guid.Empty for the check below.
                Guid.TryParse(empresa, out Guidempresa);

                GuidValidator.ValidateGuid(Guidempresa, "Id compañia");
                var returnValue = provider.GetDataLocalTaxBySeriesNumberType(Guidempresa, Serie, Folio, Tipo, NumImp, NumImp, doField);

                return FunctionValidator.ConvertResultType(returnValue, doField);

            }
            catch (ArgumentException ex)
            {
                // Argument errors are shown as cell text rather than an Excel error value.
                return ex.Message;
            }
        }
        #endregion

        #region AcunuladoComprobante
        /// <summary>
        /// Obtiene la suma de valores para un campo con filtros específicos del comprobante.
        /// </summary>
        /// <param name="data">Dato a obtener del comprobante.</param>
        /// <param name="dateStart">Fecha inicial para la búsqueda.</param>
        /// <param name="dateEnd">Fecha final para la búsqueda.</param>
        /// <param name="companyId">Empresa</param>
        /// <param name="FilterData1">Dato filtro 1.</param>
        /// <param name="FilterValue1">Valor filtro 1.</param>
        /// <param name="FilterData2">Dato filtro 2.</param>
        /// <param name="FilterValue2">Valor filtro 2.</param>
        /// <param name="FilterData3">Dato filtro 3.</param>
        /// <param name="FilterValue3">Valor filtro 3.</param>
        /// <param name="FilterData4">Dato filtro 4.</param>
        /// <param name="FilterValue4">Valor filtro 4.</param>
        /// <param name="FilterData5">Dato filtro 5.</param>
        /// <param name="FilterValue5">Valor filtro 5.</param>
        /// <param name="FilterData6">Dato filtro 6.</param>
        /// <param name="FilterValue6">Valor filtro 6.</param>
        /// <param name="FilterData7">Dato filtro 7.</param>
        /// <param name="FilterValue7">Valor filtro 7.</param>
        /// <param name="FilterData8">Dato filtro 8.</param>
        /// <param name="FilterValue8">Valor filtro 8.</param>
        /// <returns>Retorna la suma de la información del documento según los criterios de búsqueda.</returns>
        [ExcelFunction(Description = "Obtiene la suma de valores para un campo con filtros específicos", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_acumuladocomprobante_3.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object AcumuladoComprobante(
        [ExcelArgument(Description = "Dato a obtener del comprobante.", Name = "Dato")] string data,
        [ExcelArgument(Description = "Fecha inicial para la búsqueda.", Name = "Fecha inicial")] DateTime dateStart,
        [ExcelArgument(Description = "Fecha final para la búsqueda.", Name = "Fecha final")] DateTime dateEnd,
        [ExcelArgument(Description = "Empresa o vacio para empresa activa", Name = "Empresa")] string companyId,
        [ExcelArgument(Description = "Dato filtro 1", Name = "Filtro 1")] string FilterData1,
        [ExcelArgument(Description = "Valor filtro 1", Name = "Valor 1")] string FilterValue1,
        [ExcelArgument(Description = "Dato filtro 2", Name = "Filtro 2")] string FilterData2,
        [ExcelArgument(Description = "Valor filtro 2", Name = "Valor 2")] string FilterValue2,
        [ExcelArgument(Description = "Dato filtro 3", Name = "Filtro 3")] string FilterData3,
        [ExcelArgument(Description = "Valor filtro 3", Name = "Valor 3")] string FilterValue3,
        [ExcelArgument(Description = "Dato filtro 4", Name = "Filtro 4")] string FilterData4,
        [ExcelArgument(Description = "Valor filtro 4", Name = "Valor 4")] string FilterValue4,
        [ExcelArgument(Description = "Dato filtro 5", Name = "Filtro 5")] string FilterData5,
        [ExcelArgument(Description = "Valor filtro 5", Name = "Valor 5")] string FilterValue5,
        [ExcelArgument(Description = "Dato filtro 6", Name = "Filtro 6")] string FilterData6,
        [ExcelArgument(Description = "Valor filtro 6", Name = "Valor 6")] string FilterValue6,
        [ExcelArgument(Description = "Dato filtro 7", Name = "Filtro 7")] string FilterData7,
        [ExcelArgument(Description = "Valor filtro 7", Name = "Valor 7")] string FilterValue7,
        [ExcelArgument(Description = "Dato filtro 8", Name = "Filtro 8")] string FilterData8,
        [ExcelArgument(Description = "Valor filtro 8", Name = "Valor 8")] string FilterValue8)
        {

            var param = new List<object>()
            {
                data,
                dateStart,
                dateEnd,

            };

            return ExecuteFunction((
                (HEManager provider, Guid guidAddGuid, TagDomain doField, string companyRfc) =>
                {

                    var filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3, FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6, FilterData7, FilterValue7, FilterData8, FilterValue8);
                    // The date range is one Between filter whose two values are the start and end
                    // dates formatted with DateFormat, in that order. It is kept apart from the
                    // user filters built by GetFilters.
                    var listdate = new List<Filter>()
                        {
                            new Filter(){ Tag= TagDomain.ConvertFromEntry("Fecha Comprobante", TagDomain.DocumentFields), MultipleValue = new List<string> () {dateStart.ToString(DateFormat), dateEnd.ToString(DateFormat)}, O = (short) EOperator.Between}
                        };
                    // The summed field is given both as the field to total and as the only column
                    // requested.
                    var returnValue = provider.GetSumGeneral(doField, listdate, filters, guidAddGuid, new List<TagDomain> { doField });

                    // An empty converted sum is shown as 0.0 so a range with no matching documents
                    // still yields a number.
                    return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(returnValue, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(returnValue, doField);
                }), companyId, param, data, TagDomain.DocumentFields, MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");


        }
        #endregion

        #region AcumuladoConcepto
        /// <summary>
        /// Obtiene la suma de valores para un campo de concepto con filtros específicos.
        /// </summary>
        /// <param name="data">Dato a obtener del concepto.</param>
        /// <param name="dateStart">Fecha inicial para la búsqueda.</param>
        /// <param name="dateEnd">Fecha final para la búsqueda.</param>
        /// <param name="companyId">Empresa</param>
        /// <param name="FilterData1">Dato filtro 1.</param>
        /// <param name="FilterValue1">Valor filtro 1.</param>
        /// <param name="FilterData2">Dato filtro 2.</param>
        /// <param name="FilterValue2">Valor filtro 2.</param>
        /// <param name="FilterData3">Dato filtro 3.</param>
        /// <param name="FilterValue3">Valor filtro 3.</param>
        /// <param name="FilterData4">Dato filtro 4.</param>
        /// <param name="FilterValue4">Valor filtro 4.</param>
        /// <param name="FilterData5">Dato filtro 5.</param>
        /// <param name="FilterValue5">Valor filtro 5.</param>
        /// <param name="FilterData6">Dato filtro 6.</param>
        /// <param name="FilterValue6">Valor filtro 6.</param>
        /// <param name="FilterData7">Dato filtro 7.</param>
        /// <param name="FilterValue7">Valor filtro 7.</param>
        /// <param name="FilterData8">Dato filtro 8.</param>
        /// <param name="FilterValue8">Valor filtro 8.</param>
        /// <returns>Retorna la suma de los valores solicitados tomando en cuenta criterios, sino se encuentra movimiento se retorna 0.</returns>

        [ExcelFunction(Description = "Obtiene la suma de valores para un campo de concepto con filtros específicos", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_acumuladoconcepto_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object AcumuladoConcepto(
        [ExcelArgument(Description = "Dato a obtener del movimiento.", Name = "Dato")] string data,
        [ExcelArgument(Description = "Fecha inicial para la búsqueda.", Name = "Fecha inicial")] DateTime dateStart,
        [ExcelArgument(Description = "Fecha final para la búsqueda.", Name = "Fecha final")] DateTime dateEnd,
        [ExcelArgument(Description = "Empresa o vacio para empresa activa", Name = "Empresa")] string companyId,
        [ExcelArgument(Description = "Dato filtro 1", Name = "Filtro 1")] string FilterData1,
        [ExcelArgument(Description = "Valor filtro 1", Name = "Valor 1")] string FilterValue1,
        [ExcelArgument(Description = "Dato filtro 2", Name = "Filtro 2")] string FilterData2,
        [ExcelArgument(Description = "Valor filtro 2", Name = "Valor 2")] string FilterValue2,
        [ExcelArgument(Description = "Dato filtro 3", Name = "Filtro 3")] string FilterData3,
        [ExcelArgument(Description = "Valor filtro 3", Name = "Valor 3")] string FilterValue3,
        [ExcelArgument(Description = "Dato filtro 4", Name = "Filtro 4")] string FilterData4,
        [ExcelArgument(Description = "Valor filtro 4", Name = "Valor 4")] string FilterValue4,
        [ExcelArgument(Description = "Dato filtro 5", Name = "Filtro 5")] string FilterData5,
        [ExcelArgument(Description = "Valor filtro 5", Name = "Valor 5")] string FilterValue5,
        [ExcelArgument(Description = "Dato filtro 6", Name = "Filtro 6")] string FilterData6,
        [ExcelArgument(Description = "Valor filtro 6", Name = "Valor 6")] string FilterValue6,
        [ExcelArgument(Description = "Dato filtro 7", Name = "Filtro 7")] string FilterData7,
        [ExcelArgument(Description = "Valor filtro 7", Name = "Valor 7")] string FilterValue7,
        [ExcelArgument(Description = "Dato filtro 8", Name = "Filtro 8")] string FilterData8,
        [ExcelArgument(Description = "Valor filtro 8", Name = "Valor 8")] string FilterValue8)
        {

            var param = new List<object>()
            {
                data,
                dateStart,
                dateEnd,

            };


            return ExecuteFunction((
                (HEManager provider, Guid guidAddGuid, TagDomain doField, string companyRfc) =>
                {

                    var filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3, FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6, FilterData7, FilterValue7, FilterData8, FilterValue8);
                    var listdate = new List<Filter>()
                        {
                            new Filter(){ Tag= TagDomain.ConvertFromEntry("Fecha Comprobante", TagDomain.DocumentFields), MultipleValue = new List<string> () {dateStart.ToString(DateFormat), dateEnd.ToString(DateFormat)}, O = (short) EOperator.Between}
                        };
                    // Concept sums use the same invoice-date range as document sums, but Data is
                    // resolved against the concept fields.
                    var returnValue = provider.GetSumGeneral(doField, listdate, filters, guidAddGuid, new List<TagDomain> { doField });

                    // An empty converted sum is shown as 0.0, just as for documents.
                    return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(returnValue, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(returnValue, doField);
                }), companyId, param, data, TagDomain.ConceptFields, MethodBase.GetCurrentMethod().Name, _systemNames, true, "Nóminas", "solo");


        }
        #endregion

        #region AcumuladoImpuesto
        /// <summary>
        /// Obtiene la suma de valores para un campo de concepto con filtros específicos.
        /// </summary>
        /// <param name="data">Dato a obtener del concepto.</param>
        /// <param name="dateStart">Fecha inicial para la búsqueda.</param>
        /// <param name="dateEnd">Fecha final para la búsqueda.</param>
        /// <param name="taxType">Tipo de Impuesto (0 = Traslado, 1 = Retenido).</param>
        /// <param name="strTax">Clave Impuesto.</param>
        /// <param name="companyId">Empresa</param>
        /// <param name="FilterData1">Dato filtro 1.</param>
        /// <param name="FilterValue1">Valor filtro 1.</param>
        /// <param name="FilterData2">Dato filtro 2.</param>
        /// <param name="FilterValue2">Valor filtro 2.</param>
        /// <param name="FilterData3">Dato filtro 3.</param>
        /// <param name="FilterValue3">Valor filtro 3.</param>
        /// <param name="FilterData4">Dato filtro 4.</param>
        /// <param name="FilterValue4">Valor filtro 4.</param>
        /// <param name="FilterData5">Dato filtro 5.</param>
        /// <param name="FilterValue5">Valor filtro 5.</param>
        /// <param name="FilterData6">Dato filtro 6.</param>
        /// <param name="FilterValue6">Valor filtro 6.</param>
        /// <param name="FilterData7">Dato filtro 7.</param>
        /// <param name="FilterValue7">Valor filtro 7.</param>
        /// <param name="FilterData8">Dato filtro 8.</param>
        /// <param name="FilterValue8">Valor filtro 8.</param>
        /// <returns>Retorna la suma de la información del documento según los criterios de búsqueda.</returns>

        [ExcelFunction(Description = "Obtiene la suma de valores para un campo de concepto con filtros específicos", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_acumuladoimpuesto_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object AcumuladoImpuesto(
        [ExcelArgument(Description = "Dato a obtener del impuesto.", Name = "Dato")] string data,
        [ExcelArgument(Description = "Fecha inicial para la búsqueda.", Name = "Fecha inicial")] DateTime dateStart,
        [ExcelArgument(Description = "Fecha final para la búsqueda.", Name = "Fecha final")] DateTime dateEnd,
        [ExcelArgument(Description = "Tipo de Impuesto (0 = Traslado, 1 = Retenido).", Name = "Tipo de Impuesto")] int taxType,
         [ExcelArgument(Description = "Clave Impuesto.", Name = "Clave Impuesto")] string strTax,
        [ExcelArgument(Description = "Empresa o vacio para empresa activa", Name = "Empresa")] string companyId,
        [ExcelArgument(Description = "Dato filtro 1", Name = "Filtro 1")] string FilterData1,
        [ExcelArgument(Description = "Valor filtro 1", Name = "Valor 1")] string FilterValue1,
        [ExcelArgument(Description = "Dato filtro 2", Name = "Filtro 2")] string FilterData2,
        [ExcelArgument(Description = "Valor filtro 2", Name = "Valor 2")] string FilterValue2,
        [ExcelArgument(Description = "Dato filtro 3", Name = "Filtro 3")] string FilterData3,
        [ExcelArgument(Description = "Valor filtro 3", Name = "Valor 3")] string FilterValue3,
        [ExcelArgument(Description = "Dato filtro 4", Name = "Filtro 4")] string FilterData4,
        [ExcelArgument(Description = "Valor filtro 4", Name = "Valor 4")] string FilterValue4,
        [ExcelArgument(Description = "Dato filtro 5", Name = "Filtro 5")] string FilterData5,
        [ExcelArgument(Description = "Valor filtro 5", Name = "Valor 5")] string FilterValue5,
        [ExcelArgument(Description = "Dato filtro 6", Name = "Filtro 6")] string FilterData6,
        [ExcelArgument(Description = "Valor filtro 6", Name = "Valor 6")] string FilterValue6,
        [ExcelArgument(Description = "Dato filtro 7", Name = "Filtro 7")] string FilterData7,
        [ExcelArgument(Description = "Valor filtro 7", Name = "Valor 7")] string FilterValue7,
        [ExcelArgument(Description = "Dato filtro 8", Name = "Filtro 8")] string FilterData8,
        [ExcelArgument(Description = "Valor filtro 8", Name = "Valor 8")] string FilterValue8)
        {
            var param = new List<object>()
            {
                data,
                dateStart,
                dateEnd,
                taxType,
                strTax
            };

            // Unlike the document and concept accumulators, this list also includes Payroll, so
            // the tax sum is offered to that system too.
            var listPermissions = new List<SystemName> { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman, SystemName.Payroll };


            return ExecuteFunction((
               (HEManager provider, Guid guidAddGuid, TagDomain doField, string companyRfc) =>
               {

                   var filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3, FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6, FilterData7, FilterValue7, FilterData8, FilterValue8);
                   var listdate = new List<Filter>()
                        {
                            new Filter(){ Tag= TagDomain.ConvertFromEntry("Fecha Comprobante", TagDomain.DocumentFields), MultipleValue = new List<string> () {dateStart.ToString(DateFormat), dateEnd.ToString(DateFormat)}, O = (short) EOperator.Between}
                        };

                   // Only 0 selects the transferred tax key. Any other number, not just 1, selects
                   // the retained key.
                   if (taxType == 0)
                   {
                       listdate.Add(new Filter() { Tag = TagDomain.ConvertFromEntry("Clave Impuesto Tras.", TagDomain.ConceptTaxFields), Value = strTax });
                   }
                   else
                   { listdate.Add(new Filter() { Tag = TagDomain.ConvertFromEntry("Clave Impuesto Ret.", TagDomain.ConceptTaxFields), Value = strTax }); }

                   var returnValue = provider.GetSumGeneral(doField, listdate, filters, guidAddGuid, new List<TagDomain> { doField });


                   // An empty converted sum is shown as 0.0 so the cell stays numeric.
                   return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(returnValue, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(returnValue, doField);
               }), companyId, param, data, TagDomain.ConceptTaxSumFields, MethodBase.GetCurrentMethod().Name, listPermissions, true, "no", "solo");


        }
        #endregion

        #region AcumuladoPagoImpuesto
        /// <summary>
        /// Obtiene la acumulación de los importes pagados del total de los documentos relacionados a un comprobante de pago con filtros específicos.
        /// </summary>
        /// <param name="data">Dato a obtener del comprobante.</param>
        /// <param name="dateStart">Fecha inicial para la búsqueda.</param>
        /// <param name="dateEnd">Fecha final para la búsqueda.</param>
        /// <param name="strTax">Clave Impuesto.</param>
        /// <param name="companyId">Id de la compañía</param>
        /// <param name="FilterData1">Dato filtro 1.</param>
        /// <param name="FilterValue1">Valor filtro 1.</param>
        /// <param name="FilterData2">Dato filtro 2.</param>
        /// <param name="FilterValue2">Valor filtro 2.</param>
        /// <param name="FilterData3">Dato filtro 3.</param>
        /// <param name="FilterValue3">Valor filtro 3.</param>
        /// <param name="FilterData4">Dato filtro 4.</param>
        /// <param name="FilterValue4">Valor filtro 4.</param>
        /// <param name="FilterData5">Dato filtro 5.</param>
        /// <param name="FilterValue5">Valor filtro 5.</param>
        /// <param name="FilterData6">Dato filtro 6.</param>
        /// <param name="FilterValue6">Valor filtro 6.</param>
        /// <param name="FilterData7">Dato filtro 7.</param>
        /// <param name="FilterValue7">Valor filtro 7.</param>
        /// <param name="FilterData8">Dato filtro 8.</param>
        /// <param name="FilterValue8">Valor filtro 8.</param>
        /// <returns>Retorna la suma de la información del documento según los criterios de búsqueda.</returns>

        [ExcelFunction(Description = "Obtiene la suma de acumulación de impuestos pagados de documentos relacionados a un pago para un campo de concepto con filtros específicos", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_acumuladoimpuesto_2.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true)]
        public static object AcumuladoImpuestoPago(
        [ExcelArgument(Description = "Dato a obtener del impuesto.", Name = "Dato")] string data,
        [ExcelArgument(Description = "Fecha inicial para la búsqueda.", Name = "Fecha inicial")] DateTime dateStart,
        [ExcelArgument(Description = "Fecha final para la búsqueda.", Name = "Fecha final")] DateTime dateEnd,
        [ExcelArgument(Description = "Clave Impuesto.", Name = "Clave Impuesto")] string strTax,
        [ExcelArgument(Description = "Empresa o vacio para empresa activa", Name = "Empresa")] string companyId,
        [ExcelArgument(Description = "Dato filtro 1", Name = "Filtro 1")] string FilterData1,
        [ExcelArgument(Description = "Valor filtro 1", Name = "Valor 1")] string FilterValue1,
        [ExcelArgument(Description = "Dato filtro 2", Name = "Filtro 2")] string FilterData2,
        [ExcelArgument(Description = "Valor filtro 2", Name = "Valor 2")] string FilterValue2,
        [ExcelArgument(Description = "Dato filtro 3", Name = "Filtro 3")] string FilterData3,
        [ExcelArgument(Description = "Valor filtro 3", Name = "Valor 3")] string FilterValue3,
        [ExcelArgument(Description = "Dato filtro 4", Name = "Filtro 4")] string FilterData4,
        [ExcelArgument(Description = "Valor filtro 4", Name = "Valor 4")] string FilterValue4,
        [ExcelArgument(Description = "Dato filtro 5", Name = "Filtro 5")] string FilterData5,
        [ExcelArgument(Description = "Valor filtro 5", Name = "Valor 5")] string FilterValue5,
        [ExcelArgument(Description = "Dato filtro 6", Name = "Filtro 6")] string FilterData6,
        [ExcelArgument(Description = "Valor filtro 6", Name = "Valor 6")] string FilterValue6,
        [ExcelArgument(Description = "Dato filtro 7", Name = "Filtro 7")] string FilterData7,
        [ExcelArgument(Description = "Valor filtro 7", Name = "Valor 7")] string FilterValue7,
        [ExcelArgument(Description = "Dato filtro 8", Name = "Filtro 8")] string FilterData8,
        [ExcelArgument(Description = "Valor filtro 8", Name = "Valor 8")] string FilterValue8)
        {
            var param = new List<object>()
            {
                data,
                dateStart,
                dateEnd,
                strTax
            };

            var systemNames = new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman, SystemName.Payroll };

            // Whether the data name contains the whole word "Traslado" decides between the
            // transferred and the retained tax key. The match is case-sensitive, so "traslado" or
            // "Traslados" select the retained key. This runs before ExecuteFunction, on the raw
            // data text.
            var regex = new Regex(@"\bTraslado\b");
            var taxMatch = regex.Match(data);
            return ExecuteFunction((
               (HEManager provider, Guid guidAddGuid, TagDomain doField, string companyRfc) =>
               {
                   var filters = GetFilters(FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3, FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6, FilterData7, FilterValue7, FilterData8, FilterValue8);
                   var listdate = new List<Filter>()
                    {
                        new Filter(){ Tag = TagDomain.ConvertFromEntry("Fecha Pago", TagDomain.PaymentAsocDocTaxFields), MultipleValue = new List<string> () {dateStart.ToString(DateFormat), dateEnd.ToString(DateFormat)}, O = (short) EOperator.Between}
                    };

                   if (taxMatch.Success)
                   {
                       // The tax key filter goes into the same list as the date range, not into
                       // the user filters. Both lists are handed to GetSumGeneral separately.
                       listdate.Add(new Filter() { Tag = TagDomain.ConvertFromEntry("DR Clave Impuesto Tras", TagDomain.PaymentAsocDocTaxFields), Value = strTax });
                   }
                   else
                   {
                       listdate.Add(new Filter() { Tag = TagDomain.ConvertFromEntry("DR Clave Impuesto Ret.", TagDomain.PaymentAsocDocTaxFields), Value = strTax });
                   }
                   var returnValue = provider.GetSumGeneral(doField, listdate, filters, guidAddGuid, new List<TagDomain> { doField });
                   // An empty converted sum is shown as 0.0 so the cell stays numeric.
                   return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(returnValue, doField).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(returnValue, doField);
               }), companyId, param, data, TagDomain.PaymentAsocDocTaxSumFields, MethodBase.GetCurrentMethod().Name, systemNames, true, "no", "solo");
        }
        #endregion

        #region AcumuladoImpuestosLocales
        /// <summary>
        /// Obtiene la suma de valores para un campo de concepto con filtros específicos.
        /// </summary>
        /// <param name="Data">Dato a obtener del impuesto local.</param>
        /// <param name="DateStart">Fecha inicial para la búsqueda.</param>
        /// <param name="DateEnd">Fecha final para la búsqueda.</param>
        /// <param name="empresa">Id de la compañía</param>
        /// <param name="FilterData1">Dato filtro 1.</param>
        /// <param name="FilterValue1">Valor filtro 1.</param>
        /// <param name="FilterData2">Dato filtro 2.</param>
        /// <param name="FilterValue2">Valor filtro 2.</param>
        /// <param name="FilterData3">Dato filtro 3.</param>
        /// <param name="FilterValue3">Valor filtro 3.</param>
        /// <param name="FilterData4">Dato filtro 4.</param>
        /// <param name="FilterValue4">Valor filtro 4.</param>
        /// <param name="FilterData5">Dato filtro 5.</param>
        /// <param name="FilterValue5">Valor filtro 5.</param>
        /// <param name="FilterData6">Dato filtro 6.</param>
        /// <param name="FilterValue6">Valor filtro 6.</param>
        /// <param name="FilterData7">Dato filtro 7.</param>
        /// <param name="FilterValue7">Valor filtro 7.</param>
        /// <param name="FilterData8">Dato filtro 8.</param>
        /// <param name="FilterValue8">Valor filtro 8.</param>
        /// <returns>Retorna la suma de la información del documento según los criterios de búsqueda.</returns>
        [ExcelFunction(Description = "Obtiene la suma de valores para un impuesto local con filtros específicos", Category = "BriteVex ADD CFDI", HelpTopic = HelpURL + "_acumuladoimpuestoslocales.htm", IsThreadSafe = false, IsMacroType = true, SuppressOverwriteError = true, IsHidden = true)]
        public static object AcumuladoImpuestosLocales(
            [ExcelArgument(Description = "Dato a obtener del impuesto local.", Name = "Dato")] string Data,
            [ExcelArgument(Description = "Fecha inicial para la búsqueda.", Name = "Fecha inicial")] DateTime DateStart,
            [ExcelArgument(Description = "Fecha final para la búsqueda.", Name = "Fecha final")] DateTime DateEnd,
            [ExcelArgument(Description = "Empresa o vacio para empresa activa", Name = "Empresa")] string empresa,
            [ExcelArgument(Description = "Dato filtro 1", Name = "Filtro 1")] string FilterData1,
            [ExcelArgument(Description = "Valor filtro 1", Name = "Valor 1")] string FilterValue1,
            [ExcelArgument(Description = "Dato filtro 2", Name = "Filtro 2")] string FilterData2,
            [ExcelArgument(Description = "Valor filtro 2", Name = "Valor 2")] string FilterValue2,
            [ExcelArgument(Description = "Dato filtro 3", Name = "Filtro 3")] string FilterData3,
            [ExcelArgument(Description = "Valor filtro 3", Name = "Valor 3")] string FilterValue3,
            [ExcelArgument(Description = "Dato filtro 4", Name = "Filtro 4")] string FilterData4,
            [ExcelArgument(Description = "Valor filtro 4", Name = "Valor 4")] string FilterValue4,
            [ExcelArgument(Description = "Dato filtro 5", Name = "Filtro 5")] string FilterData5,
            [ExcelArgument(Description = "Valor filtro 5", Name = "Valor 5")] string FilterValue5,
            [ExcelArgument(Description = "Dato filtro 6", Name = "Filtro 6")] string FilterData6,
            [ExcelArgument(Description = "Valor filtro 6", Name = "Valor 6")] string FilterValue6,
            [ExcelArgument(Description = "Dato filtro 7", Name = "Filtro 7")] string FilterData7,
            [ExcelArgument(Description = "Valor filtro 7", Name = "Valor 7")] string FilterValue7,
            [ExcelArgument(Description = "Dato filtro 8", Name = "Filtro 8")] string FilterData8,
            [ExcelArgument(Description = "Valor filtro 8", Name = "Valor 8")] string FilterValue8)
        {
            // The array order matters: slot 3 holds the company and is overwritten after
            // ValidateFunction. The filter pairs are validated separately in the loop below.
            var parameters = new object[]
            {
                Data, DateStart, DateEnd, empresa
            };

            // This is a mutable object array so the product/service pass can overwrite name and
            // value slots in place before the tag loop reads them again.
            var filters = new object[]
            {
                FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3, FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6, FilterData7, FilterValue7, FilterData8, FilterValue8
            };

            try
            {

                var provider = GetHEManager.HEManager();
                FunctionValidator.ValidatePermissions(new List<SystemName>() { SystemName.AddIn, SystemName.Invoice, SystemName.Salesman }, $"La función {MethodBase.GetCurrentMethod().Name} no está disponible para Britevex Nóminas");

                object returnObj = "";

                string rfc = "";

                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnObj, ref rfc))
                {
                    return returnObj;
                }

                // ValidateFunction may have rewritten empresa, so slot 3 is refreshed before the
                // parameters are validated.
                parameters[3] = empresa;

                if (!FunctionValidator.ValidateParameters(parameters))
                {
                    return CVErrEnum.ErrValue;
                }

                TagDomain fieldTodo;

                // Only local-tax sum fields can be summed. Filter names are checked against a
                // wider set below.
                fieldTodo = TagDomain.ConvertFromEntry(Data, TagDomain.LocalTaxSumFields);
                if (fieldTodo == null)
                {
                    return "El dato " + Data + " no es válido";
                }

                //Tags de filtros

                var filterTags = new List<TagDomain>();
                // Filter names may come from document, concept, concept tax or local tax fields.
                // The summed Dato, however, must be one of the local-tax sum fields.
                filterTags.AddRange(TagDomain.DocumentFields);
                filterTags.AddRange(TagDomain.ConceptFields);
                filterTags.AddRange(TagDomain.ConceptTaxFields);
                filterTags.AddRange(TagDomain.LocalTaxFields);

                // These start empty and are filled only if a product/service key filter appears
                // among the pairs.
                var filtersAdd = new List<Filter>();
                string strValueStart = "";
                string strValueEnd = "";

                //Add Filters
                for (ushort i = 0; i < filters.Count(); i += 2)
                {

                    // A pair with an empty name is skipped even if it has a value. Each entry must
                    // be non-null, because ToString is called on it directly and only
                    // ArgumentException is caught below.
                    if (string.IsNullOrEmpty(filters[i].ToString()))
                        continue;
                    // Spaces and dots are removed and the text is lower-cased, so "Clave
                    // Prod/Serv." and "clave prod/serv" both match. Other filter names are passed
                    // to ConvertFromEntry exactly as typed.
                    var strClean = filters[i].ToString().Replace(" ", "").Replace(".", "").ToLower();
                    if (strClean == "claveprod/serv")
                    {
                        int intMaxCount = 0;
                        string strAdding;

                        var intStrLen = filters[i + 1].ToString().Length;
                        if (intStrLen > 8)
                        {
                            filters[i + 1] = filters[i + 1].ToString().Left(8);
                        }

                        // After truncation the length is 0 to 8, so this pad count is never
                        // negative. An empty value gives 8, which makes the range "00000000" to
                        // "99999999".
                        intMaxCount = 8 - filters[i + 1].ToString().Length;

                        // This normalizes the slot name, which is then blanked at the end of this
                        // block.
                        filters[i] = "claveprod/serv";
                        strAdding = new string('0', intMaxCount);

                        // Expands a product/service key prefix into an eight-digit range. For
                        // "5010", intMaxCount is 4, so the start is "50100000" and the end is
                        // "50109999". An eight-character value gives intMaxCount 0, so start and
                        // end are the same value. A longer value is cut to eight characters first.
                        // If several filters name this key, the last one sets the range.
                        strValueStart = filters[i + 1].ToString().Left(8 - intMaxCount) + strAdding;
                        strAdding = new string('9', intMaxCount);
                        strValueEnd = filters[i + 1].ToString().Left(8 - intMaxCount) + strAdding;

                        strAdding = null;

                        // Both slots are blanked so the block below does not also look up this
                        // pair as an ordinary tag filter. The key reaches the query only through
                        // strValueStart and strValueEnd.
                        filters[i] = "";
                        filters[i + 1] = "";
                    }

                    if (!string.IsNullOrEmpty(filters[i].ToString()))
                    {
                        var tag = TagDomain.ConvertFromEntry(filters[i].ToString(), filterTags);

                        //Indicar que hay un error en la función si el tag no se encontró
                        if (tag == null)
                        {
                            // An unknown filter name stops the whole sum and shows this text in
                            // the cell, instead of quietly ignoring that filter.
                            return "El dato " + filters[i] + " no es válido";
                        }
                        // A filter name with no value is rejected rather than matched against an
                        // empty value.
                        if (string.IsNullOrEmpty(filters[i + 1].ToString()))
                        {
                            return "Debe especificar un valor para el filtro " + filters[i];
                        }
                        // Each remaining pair becomes an equality filter on the tag, with the
                        // value as text.
                        filtersAdd.Add(new Filter() { Tag = tag, Value = filters[i + 1].ToString() });
                        tag = null;
                    }
                }

                System.Guid Guidempresa;
                // A company text that does not parse leaves Guid.Empty for the check below.
                Guid.TryParse(empresa, out Guidempresa);
                GuidValidator.ValidateGuid(Guidempresa, "Id compañia");
                // Here the dates are passed directly rather than as a Between filter. The
                // product/service range travels as two separate strings, which stay empty when no
                // such filter was given.
                string returnValue = provider.GetSumTotalLocalTax(fieldTodo, DateStart, DateEnd, Guidempresa, filtersAdd, strValueStart, strValueEnd);

                // An empty converted result becomes 0.0, so the cell shows a numeric zero that
                // other formulas can add. The result is converted twice, once for the test and
                // once for the return value.
                return string.IsNullOrEmpty(FunctionValidator.ConvertResultType(returnValue, fieldTodo).ToString()) ? 0.0 : FunctionValidator.ConvertResultType(returnValue, fieldTodo);

            }
            catch (ArgumentException ex)
            {
                // Argument errors are shown as cell text rather than an Excel error value.
                return ex.Message;
            }
        }
        #endregion

        #endregion

    }
}
