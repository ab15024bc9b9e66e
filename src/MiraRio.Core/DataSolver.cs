/*
 * Static helpers that turn metadata JSON responses into schema objects and read a field's value
 * from them. Field values are looked up by reflection, using TagDomain.SchemaProperty as the
 * property name. The per-movement parsers take a 1-based index into Data. The GetDataFrom… readers
 * return "" for null data and otherwise the property's value. GetDataFromGlobal and
 * GetDataFromQueryData also normalise the value by name and data type.
 */
using MiraRio.Schema;
using ConfigurationManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SDKCONTPAQNGLib;
using SdkHojaElectronica;
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Web;


namespace MiraRio.Core
{
    public class DataSolver
    {
        /// <summary>
        /// Returns null for empty input or no Data. It reads only the first Data element and splits
        /// Fecha into a "dd/MM/yyyy" date and a 24-hour "HH:mm:ss" Hora.
        /// </summary>
        public static Global GetInvoiceFromJson(string res)
        {
            if (string.IsNullOrEmpty(res))
                return null;

            // Deserialization runs outside any try, so malformed JSON throws to the caller. A null
            // Data throws as well.
            var invoceApi = JsonConvert.DeserializeObject<GetMetadataResponse>(res);

            // If Data is empty, clsGlobal is null and is returned as no document.
            var clsGlobal = invoceApi.Data.FirstOrDefault();
            if (clsGlobal?.Fecha != null)
            {
                clsGlobal.Hora = Convert.ToDateTime(clsGlobal.Fecha).ToString("HH:mm:ss");
                // Hora must be taken first, because Fecha is overwritten with the date only. Both
                // use the current culture's separators.
                clsGlobal.Fecha = Convert.ToDateTime(clsGlobal.Fecha).ToString("dd/MM/yyyy");

            }
            return clsGlobal;

        }

        /// <summary>
        /// movementNumber is 1-based: 1 reads Data[0]. Zero, a number past the end, or a null Data
        /// yields a new empty InvoiceConcept, not null. Null comes back only for empty input.
        /// </summary>
        public static InvoiceConcept GetInvoiceConceptFromJson(string res, int movementNumber)
        {
            var invoiceConcept = new InvoiceConcept();

            if (string.IsNullOrEmpty(res))
                return null;

            var invoceApi = JsonConvert.DeserializeObject<GetMetadataResponseConcept>(res);

            try
            {
                invoiceConcept = invoceApi.Data[movementNumber - 1];
            }
            catch
            {
                return invoiceConcept;
            }

            return invoiceConcept;
        }

        /// <summary>
        /// Same 1-based lookup and fallbacks as GetInvoiceConceptFromJson, for concept tax rows.
        /// </summary>
        public static InvoiceConceptTax GetInvoiceConceptTaxFromJson(string res, int movementNumber)
        {
            var invoiceConceptTax = new InvoiceConceptTax();

            if (string.IsNullOrEmpty(res))
                return null;

            var invoceApi = JsonConvert.DeserializeObject<GetMetadataResponseConceptTax>(res);

            try
            {
                invoiceConceptTax = invoceApi.Data[movementNumber - 1];
            }
            catch
            {
                return invoiceConceptTax;
            }

            return invoiceConceptTax;
        }

        /// <summary>
        /// Same pattern for local tax rows. An index out of range returns an empty InvoiceLocalTax.
        /// </summary>
        public static InvoiceLocalTax GetInvoiceLocalTaxFromJson(string res, int movementNumber)
        {
            var invoiceConceptTax = new InvoiceLocalTax();

            if (string.IsNullOrEmpty(res))
                return null;

            var invoceApi = JsonConvert.DeserializeObject<GetMetadataResponseLocalTax>(res);

            try
            {
                invoiceConceptTax = invoceApi.Data[movementNumber - 1];
            }
            catch
            {
                return invoiceConceptTax;
            }

            return invoiceConceptTax;
        }

        /// <summary>
        /// SchemaProperty must name a public property of Global. The value is then shaped by the
        /// field's DataType: integer kinds become Int32, decimal becomes decimal, and other text
        /// that parses as a number gets a leading apostrophe.
        /// </summary>
        public static object GetDataFromGlobal(Global data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(Global);
            var propertyName = field.SchemaProperty;
            // Hora is read from its own property, which GetInvoiceFromJson takes from the full
            // timestamp before Fecha keeps only the date; without it, from Fecha. Either is
            // formatted as the time below.
            propertyName = (propertyName == "Hora" && data.Hora == null ? "Fecha" : propertyName);
            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            if (rowValue != null)
            {
                if (field.SchemaProperty == "Fecha")
                {
                    var cultureMx = CultureInfo.CurrentCulture;
                    // The round trip through "dd/MM/yyyy" drops the time, so a Fecha at 14:22
                    // comes back as a DateTime at midnight of the same day.
                    rowValue = DateTime.ParseExact(Convert.ToDateTime(rowValue).ToString("dd/MM/yyyy"), "dd/MM/yyyy", cultureMx);
                }
                if (field.SchemaProperty == "Hora")
                {
                    rowValue = Convert.ToDateTime(rowValue).ToString("HH:mm:ss");
                }

            }

            object value = null;

            if (rowValue != null && !string.IsNullOrEmpty(rowValue.ToString()))
            {
                bool isDate;
                // DataType "int", "smallint" and "tinyint" all map to Int32. Unlisted types, such
                // as text, fall to the default branch.
                switch (field.DataType)
                {
                    case "int":
                    case "smallint":
                    case "tinyint":
                        value = Convert.ToInt32(rowValue);
                        break;

                    case "decimal":
                        value = Convert.ToDecimal(rowValue);
                        break;

                    case "date":
                        value = rowValue;
                        // Fecha and Hora are already normalised above. Other dates are re-parsed
                        // through a seconds-precision format, which drops fractional seconds.
                        isDate = field.SchemaProperty != "Fecha" && field.SchemaProperty != "Hora";
                        if (isDate)
                        {
                            var tnDateValue = Convert.ToDateTime(rowValue).ToString("dd/MM/yyyy HH:mm:ss");
                            var cultureMx = CultureInfo.CurrentCulture;
                            value = DateTime.ParseExact(tnDateValue, "dd/MM/yyyy HH:mm:ss", cultureMx);
                        }
                        break;

                    default:
                        double n;
                        // TryParse uses the current culture. For example, "00123" becomes
                        // "'00123", while "ABC" passes through unchanged.
                        if (double.TryParse(rowValue.ToString(), out n))
                            value = "'" + rowValue.ToString();
                        else
                            value = rowValue;
                        break;
                }
            }
            else
            {
                // A null or empty value is returned as it is (null or ""), with no type
                // conversion.
                value = rowValue;
            }
            return value;
        }
        /// <summary>
        /// Looks up the lower-cased property name as a JSON key. A missing key gives null, not "".
        /// </summary>
        public static string GetDataFromInvoiceDynamic(JObject data, TagDomain field)
        {
            if (data == null)
                return "";
            var propertyName = field.SchemaProperty.ToLower();
            var rowValue = data[propertyName]?.ToString();

            return rowValue;
        }

        /// <summary>
        /// Returns the property's raw ToString text, or "" when it is null. Fecha and Hora come
        /// back as GetInvoiceFromJson left them.
        /// </summary>
        public static string GetDataFromInvoice(Global data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(Global);
            var propertyName = field.SchemaProperty;

            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            return rowValue == null ? string.Empty : rowValue.ToString();
        }

        /// <summary>
        /// Reflection uses the static type T rather than the runtime type, so a property that
        /// exists only on a derived type will not be found.
        /// </summary>
        public static object GetDataFromQueryData<T>(T data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(T);
            var propertyName = field.SchemaProperty;
            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            if (rowValue != null)
            {
                if (field.SchemaProperty == "Date")
                {
                    var invariantCulture = CultureInfo.InvariantCulture;
                    DateTime dateParsed;
                    try
                    {
                        // Day-first formats are tried first. "03/04/yyyy" is therefore read as 3
                        // April, and only a value like "02/13/yyyy" falls through to month-first
                        // and becomes "13/02/yyyy". If both attempts fail, the exception reaches
                        // the caller.
                        dateParsed = DateTime.ParseExact(rowValue.ToString(), new string[] { "dd/MM/yyyy", "d/M/yyyy" }, invariantCulture,
                            DateTimeStyles.None);
                    }
                    catch
                    {
                        dateParsed = DateTime.ParseExact(rowValue.ToString(), new string[] { "MM/dd/yyyy", "M/d/yyyy" }, invariantCulture,
                       DateTimeStyles.None);
                    }
                    rowValue = dateParsed.ToString("dd/MM/yyyy");
                }
                if (field.SchemaProperty == "BankAccount")
                {
                    // A BankAccount value is returned with a leading apostrophe, for example
                    // "'0123456789".
                    rowValue = "'" + rowValue.ToString();
                }
            }

            return rowValue ?? string.Empty;
        }

        /// <summary>
        /// This and the two readers that follow share one pattern: reflect on the named property
        /// and return its text, or "" for null.
        /// </summary>
        public static string GetDataFromInvoiceConcept(InvoiceConcept data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(InvoiceConcept);
            var propertyName = field.SchemaProperty;

            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            return rowValue == null ? string.Empty : rowValue.ToString();
        }

        public static string GetDataFromInvoiceConceptTax(InvoiceConceptTax data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(InvoiceConceptTax);
            var propertyName = field.SchemaProperty;

            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            return rowValue == null ? string.Empty : rowValue.ToString();
        }

        public static string GetDataFromInvoiceLocalTax(InvoiceLocalTax data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(InvoiceLocalTax);
            var propertyName = field.SchemaProperty;

            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            return rowValue == null ? string.Empty : rowValue.ToString();
        }

        //Payment Methods
        public static PaymentComplement GetPaymentComplementFromJson(string res, int paymentNumber)
        {
            var paymentComplement = new PaymentComplement();

            if (string.IsNullOrEmpty(res))
                return null;

            var paymetApi = JsonConvert.DeserializeObject<GetMetadataResponsePaymentComplement>(res);

            try
            {
                paymentComplement = paymetApi.Data[paymentNumber - 1];
            }
            catch
            {
                return paymentComplement;
            }

            return paymentComplement;
        }

        /// <summary>
        /// Same 1-based lookup for the documents linked to a payment.
        /// </summary>
        public static PaymentAsocDocument GetPaymentAsocDocFromJson(string res, int movementNumber)
        {
            var paymentAsocDoc = new PaymentAsocDocument();

            if (string.IsNullOrEmpty(res))
                return null;

            var payDocApi = JsonConvert.DeserializeObject<GetMetadataResponsePaymentAsocDoc>(res);

            try
            {
                paymentAsocDoc = payDocApi.Data[movementNumber - 1];
            }
            catch
            {
                return paymentAsocDoc;
            }

            return paymentAsocDoc;
        }

        /// <summary>
        /// Returns null when neither the withheld nor the transferred tax matches tipoImp and
        /// tasaImp, or when the record cannot be read, so callers can skip the movement.
        /// </summary>
        public static PaymentAsocDocumentTax GetPaymentAsocDocTaxFromJson(string res, int movementNumber, int tasaImp, int tipoImp)
        {
            var paymentAsocDocTax = new PaymentAsocDocumentTax();

            if (string.IsNullOrEmpty(res))
                return null;

            var payDocTaxApi = JsonConvert.DeserializeObject<GetMetadataResponsePaymentAsocDocTax>(res);

            try
            {
                // Empty type strings map to 0, so a tipoImp of 0 matches a record with a blank
                // type.
                paymentAsocDocTax = payDocTaxApi.Data[movementNumber - 1];

                var isRetTypeDifferent = false;
                var isTraTypeDifferent=false;
                int tipoRetencion = 0;
                int tipoImpuesto = 0;
                // The 0.1 default cannot equal any integer tasaImp, so a blank rate field never
                // matches.
                float tasaRetimp = 0.1f;
                float tasatrasimp = 0.1f;

                if (paymentAsocDocTax.Impuestoretdr.Equals(""))
                {
                    tipoRetencion = 0;
                }
                else
                {
                    tipoRetencion = int.Parse(paymentAsocDocTax.Impuestoretdr);
                }
                if (paymentAsocDocTax.Impuestotrasdr.Equals(""))
                {
                    tipoImpuesto = 0;
                }
                else
                {
                    tipoImpuesto = int.Parse(paymentAsocDocTax.Impuestotrasdr);
                }

                if (!paymentAsocDocTax.Tasaocuotaretdr.Equals(""))
                {
                    // Rates are scaled by 100 and rounded up. For example, "0.105" gives 10.5 and
                    // then 11. Parsing uses the current culture.
                    tasaRetimp = float.Parse(paymentAsocDocTax.Tasaocuotaretdr) * 100;
                    tasaRetimp = (float)Math.Ceiling(tasaRetimp);
                }
                    
                if(!paymentAsocDocTax.Tasaocuotatrasdr.Equals(""))
                {
                    tasatrasimp = float.Parse(paymentAsocDocTax.Tasaocuotatrasdr) * 100;
                    tasatrasimp = (float)Math.Ceiling(tasatrasimp);
                }

                // The type check comes first: if neither the withheld nor the transferred type
                // equals tipoImp, the record is rejected. The rate check runs only otherwise. The
                // matching type and the matching rate may come from different sides.
                if (tipoRetencion != tipoImp && tipoImpuesto != tipoImp)
                {
                   isRetTypeDifferent = true;
                }
                else
                {
                    if(tasaRetimp != tasaImp && tasatrasimp != tasaImp)
                    {
                        isTraTypeDifferent = true;
                    }
                }

                if (isRetTypeDifferent || isTraTypeDifferent )
                {
                    paymentAsocDocTax = null;
                }

            }
            catch
            {
                return null;
            }

            return paymentAsocDocTax;
        }

        /// <summary>
        /// The three payment readers below reflect on the named property and return its text, or ""
        /// when data or the value is null.
        /// </summary>
        public static string GetDataFromPaymentComplement(PaymentComplement data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(PaymentComplement);
            var propertyName = field.SchemaProperty;

            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            return rowValue == null ? string.Empty : rowValue.ToString();
        }

        public static string GetDataFromPaymentAsocDoc(PaymentAsocDocument data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(PaymentAsocDocument);
            var propertyName = field.SchemaProperty;

            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            return rowValue == null ? string.Empty : rowValue.ToString();
        }

        public static string GetDataFromPaymentASocDocTaxes(PaymentAsocDocumentTax data, TagDomain field)
        {
            if (data == null)
                return "";
            var myObjectType = typeof(PaymentAsocDocumentTax);
            var propertyName = field.SchemaProperty;

            PropertyInfo prop = myObjectType.GetProperty(propertyName);
            object rowValue = prop.GetValue(data);

            return rowValue == null ? string.Empty : rowValue.ToString();
        }

    }

}
