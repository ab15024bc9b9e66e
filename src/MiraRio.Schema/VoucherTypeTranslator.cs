using System.Collections.Generic;

namespace MiraRio.Schema
{
    /// <summary>
    /// Clase encargada de proveer de diccionarios y/o extensiones para facilitar la lectura del software.
    /// </summary>
    public class VoucherTypeTranslator
    {
        /// <summary>
        /// Public and mutable, so any caller can add keys; keys must already be lowercase and free
        /// of spaces to match the lookup below.
        /// </summary>
        public static Dictionary<string, VoucherType> StringToVoucherTypeDictionary;

        static VoucherTypeTranslator()
        {
            // Each voucher type is reachable by its full name or by its one-letter code, for
            // example "pago" or "p" for P.
            StringToVoucherTypeDictionary = new Dictionary<string, VoucherType>()
            {
                {"ingreso", VoucherType.I },
                {"i", VoucherType.I },
                {"egreso", VoucherType.E },
                {"e", VoucherType.E },
                {"pago", VoucherType.P },
                {"p", VoucherType.P },
                {"translado", VoucherType.T },
                {"t", VoucherType.T }
            };
        }

        /// <summary>
        /// Función que partiendo de un valor de entrada intenta convertirlo enumeración VoucherType.
        /// El valor de entrada se limpiará de caractares en blanco y se convertira a minuscula. Es necesario que esta coincida con alguna 
        /// llave correspondiente creada en el diccionario StringToVoucherTypeDictionary.
        /// </summary>
        /// <param name="entry">Tipo de comprobante a convertir como parámetro de entrada.</param>
        /// <returns></returns>
        public static VoucherType ConvertFromEntryToVoucherType(string entry)
        {
            // Removes only spaces and lowercases the text, so " Pago " becomes "pago". Tabs are
            // kept. A null entry throws here.
            string cleanString = entry.Replace(" ", "").ToLower();
            VoucherType voucherType;
            // When no key matches, TryGetValue sets the out value to the default of VoucherType,
            // so an unknown entry returns the enum's zero value instead of failing.
            StringToVoucherTypeDictionary.TryGetValue(cleanString, out voucherType);
            return voucherType;
        }
    }
}
