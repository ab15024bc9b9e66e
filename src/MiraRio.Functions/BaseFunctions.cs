using System;
using System.Collections.Generic;
using System.Linq;
using MiraRio.Core;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using ExcelDna.Integration;

namespace MiraRio.Functions
{
    public class BaseFunctions
    {
        internal const string DateFormat = "dd/MM/yyyy";

        /// <summary>
        /// Values match Excel's CVErr codes, so returning one shows the matching #DIV/0!, #VALUE!
        /// and similar error in the cell.
        /// </summary>
        internal enum CVErrEnum
        {
            ErrDiv0 = -2146826281,
            ErrGettingData = -2146826245,
            ErrNA = -2146826246,
            ErrName = -2146826259,
            ErrNull = -2146826288,
            ErrNum = -2146826252,
            ErrRef = -2146826265,
            ErrValue = -2146826273
        }

        public BaseFunctions()
        {
        }

        public static object ExecuteFunction(Func<HEManager, Guid, TagDomain, string, object> func, string empresa, ICollection<object> functParams, string mainData,
            List<TagDomain> tagDomains, string functionName, List<SystemName> systemNames, bool validateSum = false, string mainSystemName = "Nóminas", string excludeString = "solo")
        {
            try
            {
                //Validar permisos
                FunctionValidator.ValidatePermissions(systemNames, $"La función {functionName} {excludeString} está disponible para Britevex {mainSystemName}");

                //Se obtiene el manager
                var heManager = GetHEManager.HEManager();

                //Se imprime la información de las variables de la función si dentro del archivo de configuración así está indicado
                FunctionValidator.FunctionDebug(empresa, functParams);

                object err = "";
                string rfc = "";

                //Se valida que la función a usar sea la correcta, de lo contrario se regresa
                if (!FunctionValidator.ValidateFunction(ref empresa, ref err, ref rfc)) {
                    return err;
                    }

                if (!string.IsNullOrWhiteSpace(rfc))
                {
                    // Dashes are removed from the RFC before it reaches the query
                    // function.
                    rfc = rfc.Replace("-", "");
                }
                
                //Se agrega la empresa como último elemento al arreglo de parámetros para la query de la siguiente manera: (parámetros..., $id_compañia)
                functParams.Add(empresa);

                // Se realiza la validación de parámetros, en caso contrario se regresa ErrValue
                if (!FunctionValidator.ValidateParameters(functParams))
                {
                    return BaseFunctions.CVErrEnum.ErrValue;
                }

                //Se intenta convertir el Id de la compañía en un Guid, en caso de error se manda excepción
                Guid id_empresa;
                // The result of TryParse is ignored; on failure id_empresa stays Guid.Empty and
                // ValidateGuid is relied on to throw.
                Guid.TryParse(empresa, out id_empresa);
                GuidValidator.ValidateGuid(id_empresa, "Id compañia");

                //Se lee el campo a buscar, se toma de la lista de campos
                TagDomain mainDataTag = TagDomain.ConvertFromEntry(mainData, tagDomains);
                if (mainDataTag == null)
                {
                    return $"El dato {mainData} no es válido";
                }

                //la función de acumulado solo puede buscar datos acumulables
                if (validateSum)
                {
                    if (!mainDataTag.Sum)
                    {
                        return $"El dato {mainData} no es acumulable";
                    }
                }

                //Se ejecuta la función de la database
                return func(heManager, id_empresa, mainDataTag, rfc);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        public static List<Filter> GetFilters(string FilterData1, string FilterValue1, string FilterData2, string FilterValue2, string FilterData3, string FilterValue3,
            string FilterData4, string FilterValue4, string FilterData5, string FilterValue5, string FilterData6, string FilterValue6, string FilterData7, string FilterValue7,
            string FilterData8, string FilterValue8)
        {
            List<Filter> filters = new List<Filter>();

            // Pairs are laid out as data at even indexes and value at the following odd index, so
            // the loop steps by two and reads i + 1 as the value.
            object[] filtersArray = new object[] { FilterData1, FilterValue1, FilterData2, FilterValue2, FilterData3, FilterValue3,
                FilterData4, FilterValue4, FilterData5, FilterValue5, FilterData6, FilterValue6, FilterData7, FilterValue7, FilterData8, FilterValue8 };

            for (ushort i = 0; i < filtersArray.Length; i += 2)
            {
                // A pair is skipped only when its field text is empty; ToString is called on each
                // entry, so a null field argument throws rather than being skipped.
                if (!string.IsNullOrEmpty(filtersArray[i].ToString()))
                {
                    //Se agrega el filtro a la lista
                    TagDomain searchField = TagDomain.ConvertFromEntry(filtersArray[i].ToString(), TagDomain.AllFields);

                    if (searchField == null)
                    {
                        throw new ArgumentException($"El dato {filtersArray[i].ToString()} no es válido");
                    }

                    // A field given without a value is rejected instead of being skipped, so the
                    // user sees which filter is incomplete.
                    if (string.IsNullOrEmpty(filtersArray[i + 1].ToString()))
                    {
                        throw new ArgumentException($"Debe especificar un valor para el filtro {filtersArray[i].ToString()}");
                    }

                    var filterValue = filtersArray[i + 1].ToString();

                    // Values separated by '|' become one IN filter, e.g. "A|B|C" gives three
                    // values; a value without '|' splits into one element and stays a plain
                    // equality filter.
                    ICollection<string> multipleFilterValues = filterValue.Split('|');

                    if (multipleFilterValues.Count == 1)
                    {
                        filters.Add(new Filter
                        {
                            Tag = searchField,
                            Value = filtersArray[i + 1].ToString()
                        });
                    }
                    else
                    {
                        filters.Add(new Filter
                        {
                            Tag = searchField,
                            MultipleValue = multipleFilterValues.OfType<string>().ToList(),
                            O = (int)OperatorEnum.IN
                        });
                    }
                }
            }

            return filters;
        }      
    }
}
