/*
 * Supports worksheet functions: it checks their arguments, decides whether a call should compute
 * at all, turns the company argument into a GUID and rfc, checks system permissions and converts
 * string results by a tag's data type. ValidateFunction writes back through its ref parameters, so
 * the caller continues only on true; on false, result holds a message or a value to show.
 */
using ExcelDna.Integration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;

namespace MiraRio.Functions
{
    public class FunctionValidator
    {
        const string NuevoADDError = "No se cuenta con un ADD activo en la última versión.";
        const string GUIDEmpresaError = "Las funciones de BriteVex® Hoja Electrónica del ADD solo estarán disponibles para ADD en base de datos SQL.";

        /// <summary>
        /// Set by ValidateFunction to true inside the function wizard and to false once a call
        /// passes the calculation-mode check; the mode-0 return leaves it unchanged.
        /// </summary>
        static bool Wizard = false;
        /// <summary>
        /// Returns false at the first null or empty string; whitespace-only strings pass, and an
        /// empty sequence returns true.
        /// </summary>
        public static bool ValidateParameters(IEnumerable<object> functParams)
        {
            foreach (var param in functParams)
            {
                if (param == null)
                    return false;
                if (param.GetType().Name == "String")
                {
                    if (string.IsNullOrEmpty(param.ToString()))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Unlike the sequence overload, this throws ArgumentException instead of returning false,
        /// also rejects whitespace-only strings, and names the offending key.
        /// </summary>
        public static void ValidateParameters(Dictionary<string, object> functParams)
        {
            if (functParams == null) throw new ArgumentException("Los parámetros ingresados están vacíos");

            foreach (var functParam in functParams)
            {
                if (functParam.Value == null || (functParam.Value.GetType().Name == "String" && string.IsNullOrWhiteSpace(functParam.Value.ToString()))) throw new ArgumentException("El parámetro " + functParam.Key + " está vacío.");
            }
        }

        public static bool ValidateFunction(ref string Empresa, ref object result, ref string rfc)
        {
            if (ExcelDnaUtil.IsInFunctionWizard())
            {
                Wizard = true;
                result = "";
                return false;
            }
            int modoCalculo = GetCompanyInfo.GetModoCalculo();
            // Mode 0 skips computing: the calling cell's current value is returned, or an empty
            // string when the caller is not a cell reference.
            if (modoCalculo == 0)
            {
                var xlRef = XlCall.Excel(XlCall.xlfCaller) as ExcelReference;
                result = xlRef?.GetValue() ?? "";
                return false;
            }
            Wizard = false;
            // An empty Empresa means the active company; without its GUID, the error message
            // becomes the result.
            if (string.IsNullOrEmpty(Empresa))
            {
                if (string.IsNullOrEmpty(GetCompanyInfo.GetGUID()))
                {
                    result = GUIDEmpresaError;
                    return false;
                }
                Empresa = GetCompanyInfo.GetGUID();
                rfc = GetCompanyInfo.GetRfc();
            }
            else
            {
                double pos;
                // A numeric Empresa is a position from 1 to 30; for example, "2.7" passes the
                // range check and the cast truncates it to position 2. Non-numeric text is kept as
                // given, and rfc is left unchanged.
                if (double.TryParse(Empresa, out pos))
                {
                    if (pos > 30 || pos < 1)
                    {
                        result = "La empresa debe ser un valor entre 1 y 30.";
                        return false;
                    }
                    Empresa = GetCompanyInfo.GetGUIDPos((int)pos);
                    rfc = GetCompanyInfo.GetRfcPos((int)pos);
                }


            }
            result = "";
            return true;
        }

        /// <summary>
        /// Debug.WriteLine is compiled only in DEBUG builds, so this tab-separated line of mode,
        /// parameters and Empresa appears only there.
        /// </summary>
        public static void FunctionDebug(string Empresa, IEnumerable<object> functParams)
        {
            string strFunction = "Módo de cálculo: ";
            strFunction += GetCompanyInfo.GetModoCalculo() + "\t";
            strFunction += "Parámetros: \t";
            foreach (var strParam in functParams)
            {
                strFunction += strParam + "\t";
            }
            strFunction += "Empresa: " + Empresa;
            Debug.WriteLine(strFunction);
        }

        /// <summary>
        /// Null or empty res is returned as is; otherwise "12" with DataType "int" yields the int
        /// 12, dates are rewritten as dd/MM/yyyy, and unparsable text throws from Convert.
        /// </summary>
        public static object ConvertResultType(string res, TagDomain doField)
        {
            object convertRes = null;
            if (!string.IsNullOrEmpty(res))
            {
                switch (doField.DataType)
                {
                    case "int":
                    case "smallint":
                    case "tinyint":
                        convertRes = Convert.ToInt32(res);
                        break;
                    case "decimal":
                        convertRes = Convert.ToDecimal(res);
                        break;
                    case "date":
                        convertRes = Convert.ToDateTime(res).ToString("dd/MM/yyyy");
                        break;
                    default:
                        convertRes = res;
                        break;
                }
            }
            else
            {
                convertRes = res;
            }

            return convertRes;
        }

        public static void ValidatePermissions(SystemName systemName)
        {
            if (!GetCompanyInfo.IsSystemInfo(systemName))
                throw new ArgumentException("El modelo electrónico no puede ejecutar esta Función.");
        }

        /// <summary>
        /// Returns at the first system that IsSystemInfo accepts; throws error when none does,
        /// including for an empty list.
        /// </summary>
        public static void ValidatePermissions(List<SystemName> systemNames, string error = "El modelo electrónico no puede ejecutar esta Función.")
        {
            foreach (var systemName in systemNames.Where(systemName => GetCompanyInfo.IsSystemInfo(systemName)))
                return;
            throw new ArgumentException(error);
        }
    }
}
