/*
 * Server-side helpers for document upload and for the search grids. ProcessFileRequest.FileUpload
 * keeps the posted files whose extension matches a DocumentType name and compresses each one. It
 * writes the batch to a temporary file and hands that file's path to the stamp service, reporting
 * the outcome in an AjaxResult. SearchExtensions turns grid state into query text. GetFilters
 * parses the client's JSON filter list, maps each column through GetFilterNameByString with the
 * current base filter as context, and emits quoted clauses, turning date and numeric columns into
 * ranges. GetSortColumn and GetSortFieldType do the same mapping for sorting, and GetRange
 * computes the row count through the end of a page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Text;
using System.Web.UI.WebControls;
using Ext.Net;
using System.Collections.Generic;

using SaciEntities;
using SaciEntities.Sessions.Etc;
using DSLCommon;
using SaciReferences.SecurityService;
using SaciReferences.DigitalStorageServices;
using SaciReferences.DeliveryServices;
using SaciReferences.FiscalServices;
using Newtonsoft.Json;
using System.Linq;
using System.IO;
using DSLCommon.Utilities;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Web.UI.HtmlControls;

namespace HttpDefault.App_Code
{
    public class SaveItem
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public string Section { get; set; }
        public string Value { get; set; }        public bool IsReadOnly { get; set; }        public string LabelDescription { get; set; }
    }

    public class EmailItem
    {
        public string mailService { get; set; }
        public string servername { get; set; }
        public string smtp { get; set; }
        public string port { get; set; }
        public bool enableSSL { get; set; }
        public bool implicitSSL { get; set; }
        public string username { get; set; }
        public string password { get; set; }
    }

    public class ProcessFileRequest
    {
        #region Methods

        /// <summary>
        /// Returns an AjaxResult rather than throwing: an exception from the session, the temp file
        /// or the service is caught and its message appended to ObError. isIssued and metaData
        /// reach SetDocuments_web unchanged.
        /// </summary>
        public static AjaxResult FileUpload(HttpFileCollection files, ObSession session, int isIssued = 0, MetadataChargingProcess metaData = null)
        {
            AjaxResult result = new AjaxResult();
            List<string> extFiles = new List<string>();

            // Builds the accepted extensions from the DocumentType member names, so a member named
            // Foo accepts ".foo". The check below lowercases the upload's extension too, so ".FOO"
            // matches as well.
            foreach (string ext in Enum.GetNames(typeof(DocumentType)))
                extFiles.Add("." + ext.ToLower());

            try
            {
                if (session != null)
                {
                    // An RFC that is null, empty or whitespace stops the upload before any file is
                    // read. A null ControlTagSaci throws here and is reported through the outer
                    // catch.
                    if (string.IsNullOrWhiteSpace(session.ControlTagSaci.Rfc))
                    {
                        result.ObError = "La empresa no cuenta con un RFC asignado, no es posible trabajar con esta empresa. \n Favor de asignar un RFC desde la redefinición de su aplicación.";
                        return result;
                    }
                    StampServiceClient stamp = new StampServiceClient();
                    List<UploadDocument> uploadDocumentList = new List<UploadDocument>();

                    //  Leer todos los archivos para mandarlos a procesar
                    if (files.Count > 0)
                    {
                        // Enumerating an HttpFileCollection yields the form field keys, so each
                        // key is used to fetch its posted file.
                        foreach (string file in files)
                        {
                            HttpPostedFile postedFile = files[file];
                            string fileName = postedFile.FileName;
                            var fileNameInfo = new FileInfo(fileName);


                            // Files with any other extension are skipped without a message. If
                            // none remain, the "no valid documents" error is returned.
                            if (extFiles.Contains(fileNameInfo.Extension.ToLower()))
                            {
                                // A file that fails to read or compress is left out of the batch
                                // without an error, so the batch can be smaller than the number of
                                // accepted files.
                                try
                                {
                                    UploadDocument uploadDocument = new UploadDocument();

                                    // The whole stream is buffered in memory before compression,
                                    // so memory use grows with the file size.
                                    uploadDocument.fileCompressed = Serializer.Compress(ReadFully(postedFile.InputStream));
                                    uploadDocument.fileName = fileName;
                                    uploadDocumentList.Add(uploadDocument);
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }
                        //  Procesar si existen archivos válidos
                        if (uploadDocumentList.Count() > 0 && string.IsNullOrEmpty(result.ObError))
                        {
                            // GetTempFileName creates an empty, uniquely named file on disk. The
                            // serialized batch is written into it, and only its path is passed to
                            // the service, not the bytes.
                            string fileName = ((System.IO.Path.GetTempFileName()));
                            var utilityFile = new FileUtils(string.Empty, fileName);
                            utilityFile.WriteBinary<List<UploadDocument>>(uploadDocumentList);

                            // Result holds whatever SetDocuments_web returns; ObError stays null
                            // on this path.
                            result.Result = stamp.SetDocuments_web(session.Guid, fileName, isIssued, metaData);
                        }
                        else
                        {
                            // Reached when files were posted but none had an accepted extension or
                            // every accepted one failed to read.
                            result.ObError = "No Existen Documentos Válidos para Procesar.";
                        }
                    }
                    else
                    {
                        result.ObError = "No Existen Documentos Válidos para Procesar.";
                    }
                }
                else
                {
                    result.ObError = "No Existe una Sesión Activa";
                }
            }
            catch (Exception ex)
            {
                result.ObError = "No fue Posible Cargar los Documentos. " + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Copies from the stream's current position to its end; bytes already consumed are not
        /// included.
        /// </summary>
        private static byte[] ReadFully(Stream input)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }
        #endregion
    }

    public static class SearchExtensions
    {
        #region Methods
        /// <summary>
        /// Maps a grid column name to the field name used in query text. currentFilter, the active
        /// base filter, decides which RFC and name fields apply. rfc and razonsocial map to "" when
        /// currentFilter matches none of the four tests below.
        /// </summary>
        public static string GetFilterNameByString(string filter, string currentFilter)
        {
            string formattedFilter = "";
            string typeReference = "";
            // The first match wins. Example: a base filter containing "receptor rfc" sets
            // typeReference to "emisor rfc", so rfc maps to "emisor rfc" and razonsocial to
            // "emisor nombre".
            if (currentFilter.Contains("NOT Recibido"))
            {
                typeReference = "receptor rfc";
            }
            else if (currentFilter.Contains("receptor rfc"))
            {
                typeReference = "emisor rfc";
            }
            else if (currentFilter.Contains("appStatus:Recibido"))
            {
                typeReference = "emisor rfc";
            }
            else if (currentFilter.Contains("DocumentReferences"))
            {
                typeReference = "emisor rfc";
            }

            // Base filters containing "Nom NumEmpleado:[" return straight from this block, so the
            // ":Other", validationstatus, responsable and quote rules further down never apply to
            // them. Unknown columns get the "Nom " prefix, e.g. "Periodo" becomes "Nom Periodo".
            if (currentFilter.Contains("Nom NumEmpleado:[") && !string.IsNullOrEmpty(filter))
            {
                if (filter.ToLower() == "razonsocial")
                {
                    formattedFilter = typeReference;
                    formattedFilter = formattedFilter.Replace("rfc", "nombre");
                }
                else if (filter.ToLower() == "rfc")
                {
                    formattedFilter = typeReference;
                }
                else if (filter.ToLower() == "nombreempleado")
                {
                    formattedFilter = "receptor nombre";
                }
                else if (filter.ToLower() == "total" || filter.ToLower() == "fecha" || filter.ToLower() == "observaciones")
                {
                    formattedFilter = filter.ToLower();
                }
                else if (filter.ToLower() == "estatusdoc")
                {
                    formattedFilter = "appStatus";
                }
                else if (filter.ToLower() == "uuid")
                {
                    formattedFilter = "uuid";
                }
                else if (filter.ToLower() == "folio")
                {
                    formattedFilter = "folio";
                }
                else if (filter.ToLower() == "chconta" || filter.ToLower() == "chbancos")
                {
                    formattedFilter = filter.ToLower();
                }
                else
                {
                    formattedFilter = "Nom " + filter;
                }
                return formattedFilter;
            }
            // For every other base filter, rfc, razonsocial, estatusdoc and tipocomplemento are
            // mapped first, whatever else currentFilter contains.
            if (filter.ToLower() == "rfc")
            {
                formattedFilter = typeReference;
            }
            else if (filter.ToLower() == "razonsocial")
            {
                formattedFilter = typeReference;
                formattedFilter = formattedFilter.Replace("rfc", "nombre");
            }
            else if (filter.ToLower() == "estatusdoc")
            {
                formattedFilter = "appStatus";
            }
            else if (filter.ToLower() == "tipocomplemento")
            {
                formattedFilter = "ClaveDescripcion";
            }
            else if (currentFilter.Contains("ClaveDescripcion:["))
            {
                // Within a ClaveDescripcion base filter, clavedescripcion keeps its original
                // casing and folio maps to "folioStr"; every other name is lowercased.
                if (filter.ToLower() == "clavedescripcion")
                {
                    formattedFilter = filter;
                }
                else if (filter.ToLower() == "folio")
                {
                    formattedFilter = "folioStr";
                }
                else
                {
                    formattedFilter = filter.ToLower();
                }
            }
            else if (currentFilter.Contains("Mes:["))
            {
                // Within a "Mes:[" base filter, anio and mes keep their original casing and other
                // names map to specific fields. For example, "fecha" becomes "EmisionDate", which
                // GetFilters then treats as a date.
                if (filter.ToLower() == "anio" || filter.ToLower() == "mes")
                {
                    formattedFilter = filter;
                }
                else
                {
                    if (filter.ToLower() == "nooperacion")
                    {
                        formattedFilter = "noOperacion";
                    }
                    else if (filter.ToLower() == "tipo")
                    {
                        formattedFilter = "type";
                    }
                    else
                    {
                        if (filter.ToLower() == "periododesc" || filter.ToLower() == "periododescripcion")
                        {
                            formattedFilter = "periodoDesc";
                        }
                        else
                        {
                            if (filter.ToLower() == "fecha")
                            {
                                formattedFilter = "EmisionDate";
                            }
                            else
                            {
                                formattedFilter = filter.ToLower();
                            }
                        }
                    }
                }
            }
            else
            {
                formattedFilter = filter.ToLower();
            }

            // These overrides run after the branches above and replace their result. For example,
            // "fecha" under a ":Other" base filter becomes "timeStamp" instead of "fecha".
            if (currentFilter.Contains(":Other") && filter.ToLower() == "tipo")
            {
                formattedFilter = "documentType";
            }
            if (currentFilter.Contains(":Other") && filter.ToLower() == "fecha")
            {
                formattedFilter = "timeStamp";
            }
            if (currentFilter.Contains(":Other") && filter.ToLower() == "nombre")
            {
                formattedFilter = "archivo origen";
            }
            if (filter.ToLower() == "validationstatus")
            {
                formattedFilter = "estado validacion";
            }
            if (filter.ToLower() == "responsable")
            {
                formattedFilter = "usuarioresponsable";
            }
            // Only one leading double quote is removed; GetFilters wraps each name in its own
            // quotes.
            if (formattedFilter.StartsWith("\""))
            {
                return formattedFilter.Remove(0, 1);
            }
            return formattedFilter;
        }

        /// <summary>
        /// Example: page 3 with pageSize 20 gives (3-1)*20+20 = 60, the row count through the end
        /// of that page. Page 0 yields 0, which is kept; a negative result, such as -20 for page
        /// -1, is replaced by pageSize.
        /// </summary>
        public static int GetRange(int actualPage, int pageSize)
        {
            int range = 0;
            range = (actualPage - 1) * pageSize + pageSize;
            if (range < 0)
                range = pageSize;
            return range;
        }

        /// <summary>
        /// Extension form that ranges over the "fecha" field.
        /// </summary>
        public static string GetFilterDates(this DateTime dt1, DateTime dt2)
        {
            return GetFilterDates(dt1, dt2, "fecha");
        }
        //  2014_12_15: Agregar un filtro que nos permita definir la propiedad contra la que se quiere hacer el filtro por rango de fecha,
        //  No por defecto
        public static string GetFilterDates(DateTime dt1, DateTime dt2, string strFilter)
        {
            // Both ends are widened to whole days: dt1's time is reset to 00:00:00 and dt2's time
            // is set to 23:59:59. Passing the same day twice therefore covers that day up to its
            // last whole second.
            DateTime date1 = new DateTime(dt1.Year, dt1.Month, dt1.Day, 0, 0, 0);
            DateTime date2 = new DateTime(dt2.Year, dt2.Month, dt2.Day, 23, 59, 59);
            // Emits ticks rather than formatted dates, inside a quoted clause with a space on each
            // side, so successive clauses can be concatenated directly.
            return " \"" + strFilter + ":[" + date1.Ticks.ToString() + " TO " + date2.Ticks.ToString() + "]\" ";
        }

        /// <summary>
        /// Returns "" for a null or empty JSON string.
        /// </summary>
        public static string GetFilters(this string filtersJSON, string currentFilter)
        {
            string filters = "";
            List<Filters> search = new List<Filters>();

            if (!string.IsNullOrEmpty(filtersJSON))
            {
                search = Ext.Net.JSON.Deserialize<List<Filters>>(filtersJSON);
                var categoriesBuilder = new StringBuilder();
                // Entries are handled in array order, and each adds at most one clause to a single
                // concatenated string.
                foreach (var item in search.Where(w => !string.IsNullOrEmpty(w.Value)))
                {
                    var resultName = GetFilterNameByString(item.Filter, currentFilter);
                    switch (resultName)
                    {
                        case "fecha":
                        case "EmisionDate":
                        case "Nom FechaInicialPago":
                        case "Nom FechaFinalPago":
                        case "Nom FechaPago":
                        case "timeStamp":
                            // If the value doesn't parse, TryParse leaves DateTime.MinValue and
                            // the clause filters on that day instead of being dropped.
                            DateTime selectedDate;
                            DateTime.TryParse(item.Value, out selectedDate);
                            categoriesBuilder.Append(SearchExtensions.GetFilterDates(selectedDate, selectedDate, resultName));
                            break;
                        case "total":
                        case "folio":
                        case "Nom Periodo":
                        case "Nom Descuento":
                        case "Nom Retencion":
                        case "Nom Ejercicio":
                        case "Nom NetoRecibo":
                        case "Nom SubTotal":

                            // A value such as "10 a 20" or "10A20" becomes "10 TO 20", giving the
                            // clause "total#:[10 TO 20]". Any other value becomes an exact clause
                            // such as "total#:15".
                            string rangePatternMathch = @"(?<ran1>\d+)(\s*)(a|A)(\s*)(?<ran2>\d+)";
                            if (Regex.IsMatch(item.Value, rangePatternMathch))
                            {
                                string patternReplace = @"${ran1} TO ${ran2}";
                                var rangeValue = Regex.Replace(item.Value, rangePatternMathch, patternReplace);
                                categoriesBuilder.Append(" \"" + resultName + "#:[" + rangeValue + "]\"");
                            }
                            else
                                categoriesBuilder.Append(" \"" + resultName + "#:" + item.Value + "\"");
                            break;
                        // The value's last letter selects the clause: "A" includes the category,
                        // "N" excludes it, and any other ending adds nothing for this entry.
                        case "chconta":
                            if (item.Value.EndsWith("A"))
                                categoriesBuilder.Append(" \"appTypeReference:Contabilidad\"");
                            else if (item.Value.EndsWith("N"))
                                categoriesBuilder.Append(" \"appTypeReference:NOT Contabilidad\"");
                            break;
                        case "chbancos":
                            if (item.Value.EndsWith("A"))
                                categoriesBuilder.Append(" \"appTypeReference:Bancos\"");
                            else if (item.Value.EndsWith("N"))
                                categoriesBuilder.Append(" \"appTypeReference:NOT Bancos\"");
                            break;
                        case "chcomer":
                            if (item.Value.EndsWith("A"))
                                categoriesBuilder.Append(" \"appTypeReference:Comercial\"");
                            else if (item.Value.EndsWith("N"))
                                categoriesBuilder.Append(" \"appTypeReference:NOT Comercial\"");
                            break;
                        // A value ending in "V" filters to validation status OK and one ending in
                        // "I" to Error; other endings add nothing.
                        case "validstatus":
                            if (item.Value.EndsWith("V"))
                                categoriesBuilder.Append(" \"estado validacion:OK\"");
                            else if (item.Value.EndsWith("I"))
                                categoriesBuilder.Append(" \"estado validacion:Error\"");
                            break;
                        default:
                            // Text columns escape & as &amp; and get an asterisk appended after
                            // the value.
                            var itemValue = item.Value.Replace("&", "&amp;");
                            categoriesBuilder.Append(" \"" + resultName + ":" + itemValue + "*\"");
                            break;
                    }
                }
                filters = categoriesBuilder.ToString();
            }
            return filters;
        }

        public static string PrepareStringValueFilter(string aFilterValue)
        {
            return aFilterValue.Replace("&", "&amp;");
        }

        /// <summary>
        /// Returns "" for a null or empty sortValue.
        /// </summary>
        public static string GetSortColumn(string sortValue, string currentFilter)
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(sortValue))
            {
                if (sortValue.ToLower().Contains("rfc"))
                {
                    // Precondition: currentFilter must have its field name starting at index 1
                    // with a colon after it; "\"emisor rfc:X\"" gives "emisor rfc". With no colon,
                    // IndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
                    result = currentFilter.ToLower().Substring(1, currentFilter.IndexOf(":") - 1);
                }
                else if (sortValue.Contains("razonsocial"))
                {
                    // Unlike the rfc test, the razonsocial test is case-sensitive. A match turns,
                    // for example, "emisor rfc" into "emisor nombre".
                    result = currentFilter.ToLower().Substring(1, currentFilter.IndexOf(":") - 1);
                    result = result.Replace("rfc", "nombre");
                }
                else
                {
                    result = sortValue.ToLower();
                }
            }
            return result;
        }

        /// <summary>
        /// Only the columns that GetFilters treats as numeric ranges sort as Numeric; everything
        /// else sorts as String. "folio" is compared case-insensitively, while the other names must
        /// match exactly.
        /// </summary>
        public static SortFieldType GetSortFieldType(string sortName)
        {
            SortFieldType sftSortType = SortFieldType.String;
            if (sortName.ToLower() == "folio" || sortName == "total" || sortName == "Nom NetoRecibo" || sortName == "Nom SubTotal"
                || sortName == "Nom Descuento" || sortName == "Nom Retencion" || sortName == "Nom Periodo" || sortName == "Nom Ejercicio")
            {
                sftSortType = SortFieldType.Numeric;
            }
            return sftSortType;
        }
        #endregion
    }
}
