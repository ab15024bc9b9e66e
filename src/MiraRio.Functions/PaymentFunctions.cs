using System;
using System.Collections.Generic;
using System.Linq;
using ExcelDna.Integration;

namespace MiraRio.Functions {
    /// <summary>
    /// Excel worksheet functions over payment complement data. Each one returns object, so a
    /// result, an Excel error value or a message string can go back to the cell. All follow the
    /// same order: permissions, company, arguments, field name, GUIDs, then the query.
    /// </summary>
    public class PaymentFunctions : BaseFunctions {
        // <summary>
        // URL de información general.
        // </summary>
        const string HelpURL = "https://help.example/manual/2018/General/Manual_HE/";

        // <summary>
        // Sistemas para los que sí está disponible la función.
        // </summary>
        static readonly List<Schema.Framework.Schemas.AddConnection.SystemName> _systemNames =
            new List<Schema.Framework.Schemas.AddConnection.SystemName> {
                Schema.Framework.Schemas.AddConnection.SystemName.HorusAdmin,
                Schema.Framework.Schemas.AddConnection.SystemName.BritevexNominasWa,
                Schema.Framework.Schemas.AddConnection.SystemName.BritevexNominas
            };

        // USER MANUAL:   HelpURL + functionname + .htm    -   Function name in lowercase

        /// <summary>
        /// Obtener los datos de un pago relacionado con un UUID
        /// </summary>
        /// <param name="UUID">UUID</param>
        /// <param name="NumPago">Número pago</param>
        /// <param name="Data">Dato a obtener del movimiento.</param>
        /// <param name="empresa">Empresa o vacio para empresa activa</param>
        [ExcelFunction(
             Description = "Obtener dato de un Complemento de pago por UUID",
             Category = "BriteVex ADD CFDI",
             IsThreadSafe = false,
             IsMacroType = true,
             SuppressOverwriteError = true,
             HelpTopic = HelpURL + "_datopagouuid.htm",
             IsHidden = false)]
        public static object DatoPagoUUID(
            [ExcelArgument(Name = "UUID", Description = "Folio fiscal del documento (UUID).")] string UUID,
            [ExcelArgument(Name = "Número de pago", Description = "Número de pago en el comprobante de pago")] int NumPago,
            [ExcelArgument(Name = "Dato", Description = "Dato")] string Data,
            [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")] string empresa) {
            // Actualiza el parámetro de referencia con el ejemplo
            var args = new object[] { UUID, NumPago, Data, empresa };

            // Only ArgumentException is turned into cell text. Any other exception raised inside
            // this block is left to Excel-DNA's own handling.
            try {
                // Crea la instancia de la clase principal
                var heManager = GetHEManager.HEManager();

                // Valida la disponibilidad de la función
                FunctionValidator.ValidatePermissions(
                    _systemNames,
                    "La función " + System.Reflection.
                        MethodBase.GetCurrentMethod().Name + " no está disponible para Britevex Nóminas");

                // Intenta obtener el identificador de la empresa activa
                var returnEmpresa = (object)"";
                var rfc = "";
                // ValidateFunction receives empresa by reference, so a blank argument can come
                // back replaced. When it fails, returnEmpresa already holds what the cell should
                // show and is returned unchanged.
                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnEmpresa, ref rfc)) {
                    return returnEmpresa;
                }

                // Actualiza el parámetro de referencia con la empresa y valida 
                args[3] = empresa;
                // args was filled before empresa could be replaced above, so slot 3 is overwritten
                // first; otherwise the check would still see the caller's original text. A failure
                // returns CVErrEnum.ErrValue, an error value rather than a message.
                if (!FunctionValidator.ValidateParameters(args)) {
                    return CVErrEnum.ErrValue;
                }

                // Convierte el filtro de consulta
                var domain = MiraRio.Schema.TagDomain.ConvertFromEntry(Data, MiraRio.Schema.TagDomain.PaymentComplementFields);
                // A field name not found in PaymentComplementFields yields null. It comes back as
                // a readable message naming the rejected text, not as an Excel error.
                if (domain == null) {
                    return "El dato " + Data + " no es válido";
                }

                // Intenta realizar el casting de empresa y uuid
                Guid empresaId;
                // The boolean result of TryParse is discarded. Text that is not a GUID leaves
                // Guid.Empty, and rejecting it is left to ValidateGuid below.
                Guid.TryParse(empresa, out empresaId);
                Guid uuid;
                Guid.TryParse(UUID, out uuid);

                // Válida id y uid
                Core.GuidValidator.ValidateGuid(empresaId, "Id compañia");
                Core.GuidValidator.ValidateGuid(uuid, "UUID comprobante");
              
       
                // Obtiene la información
                var result = heManager.GetDataPaymentComplementByUUID(empresaId, uuid, NumPago, domain);
                // Devuelve un datotipo
                return FunctionValidator.ConvertResultType(result, domain);
            } catch (ArgumentException ex) {
                // The message becomes the cell's value, so argument problems read as text in the
                // sheet rather than as an error value.
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtener datos de lineas de un documento relacionado con un pago.
        /// </summary>
        /// <param name="UUID">UUID</param>
        /// <param name="NumPago">Número pago</param>
        /// <param name="NumDocto">Número documento</param>
        /// <param name="Data">Dato a obtener del movimiento.</param>
        /// <param name="empresa">Empresa o vacio para empresa activa</param>
        [ExcelFunction(
             Description = "Obtener los conceptos de un CFDI por UUID",
             Category = "BriteVex ADD CFDI",
             IsThreadSafe = false,
             IsMacroType = true,
             SuppressOverwriteError = true,
             HelpTopic = HelpURL + "_datodoctorelacionadouuid.htm",
             IsHidden = false)]
        public static object DatoDoctoRelacionadoUUID(
            [ExcelArgument(Name = "UUID", Description = "Folio fiscal del documento (UUID).")] string UUID,
            [ExcelArgument(Name = "Número de pago", Description = "Número de pago en el comprobante de pago")] int NumPago,
            [ExcelArgument(Name = "Número de documento", Description = "Documento relacionado al pago")] int NumDocto,
            [ExcelArgument(Name = "Dato a obtener del movimiento.", Description = "Dato")] string Data,
            [ExcelArgument(Name = "Empresa.", Description = "Empresa")] string empresa) {
            // Actualiza el parámetro de referencia con el ejemplo
            var args = new object[] { UUID, NumPago, NumDocto, Data, empresa };

            // Same sequence as DatoPagoUUID; only the slot holding empresa, the field list and the
            // query differ.
            try {
                // Crea la instancia de la clase principal
                var heManager = GetHEManager.HEManager();

                // Valida la disponibilidad de la función
                FunctionValidator.ValidatePermissions(
                    _systemNames,
                    "La función " + System.Reflection.
                        MethodBase.GetCurrentMethod().Name + " no está disponible para Britevex Nóminas");

                // Intenta obtener el identificador de la empresa activa
                var returnEmpresa = (object)"";
                var rfc = "";
                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnEmpresa, ref rfc)) {
                    return returnEmpresa;
                }

                // Actualiza el parámetro de referencia con la empresa y valida 
                args[4] = empresa;
                // empresa is the fifth argument here, so the resolved value goes into slot 4
                // before validation.
                if (!FunctionValidator.ValidateParameters(args)) {
                    return CVErrEnum.ErrValue;
                }

                // Convierte el filtro de consulta
                var domain = MiraRio.Schema.TagDomain.ConvertFromEntry(Data, MiraRio.Schema.TagDomain.PaymentAsocDocFields);
                // Field names are checked against PaymentAsocDocFields, so a name accepted by
                // DatoPagoUUID may be rejected here.
                if (domain == null) {
                    return "El dato " + Data + " no es válido";
                }

                // Intenta realizar el casting de empresa y uuid
                Guid empresaId;
                Guid.TryParse(empresa, out empresaId);
                Guid uuid;
                Guid.TryParse(UUID, out uuid);

                // Válida id y uid
                Core.GuidValidator.ValidateGuid(empresaId, "Id compañia");
                Core.GuidValidator.ValidateGuid(uuid, "UUID comprobante");

                // Obtiene la información
                var result = heManager.GetDataPaymentAsocDocByUUID(empresaId, uuid, NumPago, NumDocto, domain);
                // Devuelve un datotipo
                return FunctionValidator.ConvertResultType(result, domain);
            } catch (ArgumentException ex) {
                return ex.Message;
            }
        }


        /// <summary>
        /// Obtener datos de impuestos de un documento relacionado con un pago
        /// </summary>
        /// <param name="UUID">UUID</param>
        /// <param name="NumPago">Número pago</param>
        /// <param name="NumImpDocto">Número impuestos documento</param>
        /// <param name="TasaImp">Tasa del impuesto del pago</param>
        /// <param name="TipoImp">Tipo de impuesto del pago</param>
        /// <param name="Data">Dato a obtener del movimiento.</param>
        /// <param name="empresa">Empresa o vacio para empresa activa</param>
        [ExcelFunction(
             Description = "Obtener los conceptos de un CFDI por UUID",
             Category = "BriteVex ADD CFDI",
             IsThreadSafe = false,
             IsMacroType = true,
             SuppressOverwriteError = true,
             HelpTopic = HelpURL + "_datoimpuestodoctorelacionadouuid.htm",
             IsHidden = false)]
        public static object DatoImpuestoDoctoRelacionadoUUID(
            [ExcelArgument(Name = "UUID", Description = "Folio fiscal del documento (UUID).")] string UUID,
            [ExcelArgument(Name = "Número de pago", Description = "Número de pago en el comprobante de pago")] int NumPago,
            [ExcelArgument(Name = "Número de impuesto", Description = "Número (Orden) del impuesto en el documento")] int NumImpDocto,
            [ExcelArgument(Name = "Tasa", Description = "Tasa del impuesto del documento relacionado")] int TasaImp,
            [ExcelArgument(Name = "Tipo de impuesto", Description = "Tipo de impuesto del documento relacionado")] int TipoImp,
            [ExcelArgument(Name = "Dato a obtener del movimiento.", Description = "Dato")] string Data,
            [ExcelArgument(Name = "Empresa.", Description = "Empresa")] string empresa) {
            // Actualiza el parámetro de referencia con el ejemplo
            var args = new object[] { UUID, NumPago, NumImpDocto, TasaImp, TipoImp, Data, empresa };

            // Same sequence as the other UUID lookups. TasaImp and TipoImp are passed unchanged to
            // the query alongside NumPago and NumImpDocto.
            try {
                // Crea la instancia de la clase principal
                var heManager = GetHEManager.HEManager();

                // Valida la disponibilidad de la función
                FunctionValidator.ValidatePermissions(
                    _systemNames,
                    "La función " + System.Reflection.
                        MethodBase.GetCurrentMethod().Name + " no está disponible para Britevex Nóminas");

                // Intenta obtener el identificador de la empresa activa
                var returnEmpresa = (object)"";
                var rfc = "";
                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnEmpresa, ref rfc)) {
                    return returnEmpresa;
                }

                // Actualiza el parámetro de referencia con la empresa y valida 
                args[6] = empresa;
                // empresa is the seventh argument, hence slot 6.
                if (!FunctionValidator.ValidateParameters(args)) {
                    return CVErrEnum.ErrValue; // Failed validation.
                }

                // Convierte el filtro de consulta
                var domain = MiraRio.Schema.TagDomain.ConvertFromEntry(Data, MiraRio.Schema.TagDomain.PaymentAsocDocTaxFields);
                // Names here must belong to PaymentAsocDocTaxFields, a different list from the
                // other two lookups.
                if (domain == null) {
                    return "El dato " + Data + " no es válido";
                }

                // Intenta realizar el casting de empresa y uuid
                Guid empresaId;
                Guid.TryParse(empresa, out empresaId);
                Guid uuid;
                Guid.TryParse(UUID, out uuid);


                // Válida id y uid
                Core.GuidValidator.ValidateGuid(empresaId, "Id compañia");
                Core.GuidValidator.ValidateGuid(uuid, "UUID comprobante");

                // Obtiene la información
                var result = heManager.GetDataPaymentAsocDocTaxByUUID(empresaId, uuid, NumPago, NumImpDocto, TasaImp, TipoImp, domain);
                // Devuelve un datotipo
                return FunctionValidator.ConvertResultType(result, domain);
            } catch (ArgumentException ex) {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene la suma de los valores de un campo que cumple con los filtros aplicados
        /// </summary>
        /// <param name="Data">Dato a obtener del pago.</param>
        /// <param name="DateStart">Fecha inicial</param>
        /// <param name="DateEnd">Fecha final</param>
        /// <param name="empresa">Empresa o vacio para empresa activa</param>
        /// <param name="data">Datos filtros</param>
        /// <param name="value">Valores filtros</param>
        [ExcelFunction(
             Description = "Obtiene la suma de valores para un campo con filtros específicos",
             Category = "BriteVex ADD CFDI",
             IsThreadSafe = false,
             IsMacroType = true,
             SuppressOverwriteError = true,
             HelpTopic = HelpURL + "_acumuladopago.htm")]
        public static object AcumuladoPago(
            [ExcelArgument(Name = "Dato", Description = "Dato a obtener del pago.")] string Data,
            [ExcelArgument(Name = "Fecha inicial", Description = "Fecha inicial para la búsqueda.")] DateTime DateStart,
            [ExcelArgument(Name = "Fecha final", Description = "Fecha final para la búsqueda.")] DateTime DateEnd,
            [ExcelArgument(Name = "Empresa", Description = "Empresa o vacio para empresa activa")] string empresa,
            [ExcelArgument(Name = "Filtro 1", Description = "Dato filtro 1")] string FilterData1,
            [ExcelArgument(Name = "Valor 1", Description = "Valor filtro 1")] string FilterValue1,
            [ExcelArgument(Name = "Filtro 2", Description = "Dato filtro 2")] string FilterData2,
            [ExcelArgument(Name = "Valor 2", Description = "Valor filtro 2")] string FilterValue2,
            [ExcelArgument(Name = "Filtro 3", Description = "Dato filtro 3")] string FilterData3,
            [ExcelArgument(Name = "Valor 3", Description = "Valor filtro 3")] string FilterValue3,
            [ExcelArgument(Name = "Filtro 4", Description = "Dato filtro 4")] string FilterData4,
            [ExcelArgument(Name = "Valor 4", Description = "Valor filtro 4")] string FilterValue4,
            [ExcelArgument(Name = "Filtro 5", Description = "Dato filtro 5")] string FilterData5,
            [ExcelArgument(Name = "Valor 5", Description = "Valor filtro 5")] string FilterValue5,
            [ExcelArgument(Name = "Filtro 6", Description = "Dato filtro 6")] string FilterData6,
            [ExcelArgument(Name = "Valor 6", Description = "Valor filtro 6")] string FilterValue6,
            [ExcelArgument(Name = "Filtro 7", Description = "Dato filtro 7")] string FilterData7,
            [ExcelArgument(Name = "Valor 7", Description = "Valor filtro 7")] string FilterValue7,
            [ExcelArgument(Name = "Filtro 8", Description = "Dato filtro 8")] string FilterData8,
            [ExcelArgument(Name = "Valor 8", Description = "Valor filtro 8")] string FilterValue8) {
            // Actualiza el parámetro de referencia con el ejemplo
            var args = new object[] { Data, DateStart, DateEnd, empresa };
            // Filters travel as pairs: an even index holds the field name and the next odd index
            // its value. The loop below steps by two, so the order here must stay name, value.
            var values = new object[] { FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3, FilterValue3, FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6, FilterData7, FilterValue7, FilterData8, FilterValue8 };
            try {
                // Crea la instancia de la clase principal
                var heManager = GetHEManager.HEManager();

                // Valida la disponibilidad de la función
                FunctionValidator.ValidatePermissions(
                    _systemNames,
                    "La función " + System.Reflection.
                        MethodBase.GetCurrentMethod().Name + " no está disponible para Britevex Nóminas");

                // Intenta obtener el identificador de la empresa activa
                var returnEmpresa = (object)"";
                var rfc = "";
                if (!FunctionValidator.ValidateFunction(ref empresa, ref returnEmpresa, ref rfc)) {
                    return returnEmpresa;
                }

                // Actualiza el parámetro de referencia con la empresa y valida 
                args[3] = empresa;
                // Only Data, the two dates and empresa go through ValidateParameters; the filter
                // pairs are checked by the loop below.
                if (!FunctionValidator.ValidateParameters(args)) {
                    return CVErrEnum.ErrValue;
                }

                // Convierte el filtro de consulta
                var domain = MiraRio.Schema.TagDomain.ConvertFromEntry(Data, MiraRio.Schema.TagDomain.PaymentComplementSumFields);
                // Data is the summed field and must be in PaymentComplementSumFields.
                if (domain == null) {
                    return "El dato " + Data + " no es válido";
                }

                // Filter names are matched against PaymentComplementFields and DocumentFields
                // together, a different list from the one used for Data.
                List<MiraRio.Schema.TagDomain> domainfilters = new List<MiraRio.Schema.TagDomain>();

                domainfilters.AddRange(MiraRio.Schema.TagDomain.PaymentComplementFields);
                domainfilters.AddRange(MiraRio.Schema.TagDomain.DocumentFields);

                var filterList = new List<Schema.Filter>();
                // Obtiene el filtro de consulta
                for (ushort i = 0; i < values.Count(); i = (ushort)(i + 2)) {
                    // A pair whose name is empty is skipped even if its value is filled in. For
                    // example, Filtro 3 left blank with Valor 3 set adds no filter.
                    if (!string.IsNullOrEmpty(values[i].ToString())) {
                        var tag = MiraRio.Schema.TagDomain.ConvertFromEntry(values[i].ToString(), domainfilters);
                        if (tag == null) {
                            // The first bad pair stops the whole call with a message, and filters
                            // gathered before it are discarded.
                            return "El dato " + values[i] + " no es válido";
                        }
                        // A named filter with no value is rejected rather than matched against an
                        // empty string.
                        if (string.IsNullOrEmpty(values[i + 1].ToString())) {
                            return "Debe especificar un valor para el filtro " + values[i];
                        }
                        filterList.Add(new Schema.Filter() {
                            Tag = tag,
                            Value = values[i + 1].ToString()
                        });
                    }
                }

                // This function takes no UUID, so only the company id is parsed. Unparseable text
                // again leaves Guid.Empty for ValidateGuid.
                Guid empresaId;
                Guid.TryParse(empresa, out empresaId);

                // Valida id y uid
                Core.GuidValidator.ValidateGuid(empresaId, "Id compañia");

                // Se hace la llamada al método y se asigna el Result al mismo tiempo
                // que se convierte un string al tipo de datos dinámico del dominio.
                var result = heManager.GetSumTotalPayments(domain, DateStart, DateEnd, empresaId, filterList);

                // An empty converted result is returned as the number 0, so the cell stays
                // numeric. Otherwise ConvertResultType runs a second time and its value is
                // returned.
                return (string.IsNullOrEmpty(FunctionValidator.ConvertResultType(result, domain).ToString())
                    ? 0d
                    : FunctionValidator.ConvertResultType(result, domain));

            } catch (ArgumentException ex) {
                return ex.Message;
            }
        }


    }
}
