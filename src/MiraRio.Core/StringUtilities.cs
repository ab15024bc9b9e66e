/*
 * String helpers for joining with a separator, parsing to long, splitting into fixed-width rows
 * and converting text to a value according to a TagDomain's DataType.
 */
using MiraRio.Schema;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MiraRio.Core
{
	public static class StringUtilities
	{
		public static string GetFormatedString(IEnumerable<string> strings, string separator)
		{

			var list = strings.ToList();
			// Aggregate without a seed joins ["a","b","c"] with "," as "a,b,c"; an empty sequence
			// makes it throw InvalidOperationException.
			return list.Aggregate((workingSentence, next) => workingSentence + separator + next);
		}

        /// <summary>
        /// Returns false on null, non-numeric or out-of-range text, and leaves n unchanged because
        /// Parse throws before the assignment.
        /// </summary>
        public static bool ToInt(this string value, ref long n)
        {
            try
            {
                n = long.Parse(value);
            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Convierte la cadena a un arreglo bidimiensional separando los valores por el 
        /// caracter indicado y agrupándolos en filas de nColumns columnas
        /// </summary>
        public static ICollection<object[]> ToDoubleCollection(this string value, int nColumns, char separator = '~')
        {
            ICollection<object[]> ret = new List<object[]>();
            if (string.IsNullOrEmpty(value))
            {
                return ret;
            }

            if (value.EndsWith(separator.ToString()))
            {
                // Only one trailing separator is cut, so "a~~" splits to ["a", ""].
                value = value.Substring(0, value.LastIndexOf(separator));
            }

            string[] array = value.Split(separator);
            if (array != null && array.Count() > 0)
            {
                var zippedList = array.Select((s, i) => new { s, i });

                // The index divided by nColumns picks the row: "a~b~c~d~e~" with 2 columns gives
                // [a,b], [c,d], [e], so the last row can be shorter.
                var calculatedResult = zippedList.GroupBy(x => x.i / nColumns)
                                            .Select(grp => grp.Select(x => x.s).ToArray()).ToArray();
                

                ret = calculatedResult;
            }

            return ret;
        }

        /// <summary>
        /// Null or empty text and unlisted types come back unchanged. The int types become Int32,
        /// double and decimal both become decimal, and dates become formatted strings rather than
        /// DateTime values.
        /// </summary>
        public static object ConvertResultType(this string res, TagDomain doField)
        {
            object tRet = null;
            if (!String.IsNullOrEmpty(res))
            {
                switch (doField.DataType)
                {
                    case "int":
                    case "smallint":
                    case "tinyint":
                        tRet = Convert.ToInt32(res);
                        break;
                    case "double":
                    case "decimal":
                        tRet = Convert.ToDecimal(res);
                        break;
                    case "date":
                        try
                        {
                            // A "/" in the format string prints the current culture's date
                            // separator.
                            tRet = Convert.ToDateTime(res).ToString("dd/MM/yyyy");
                        }
                        catch
                        {
                            // Text the current culture cannot read is read month-first.
                            tRet = Convert.ToDateTime(res, System.Globalization.CultureInfo.InvariantCulture).ToString("MM/dd/yyyy");
                        }
                        break;
                    default:
                        tRet = res;
                        break;
                }
            }
            else
                tRet = res;

            return tRet;
        }
    }
}
