/*
 * Reads document metadata for a company from a document service and returns single field values,
 * lists of rows or numeric sums. Single-value lookups work by UUID or by series, number and type.
 * Each one first checks one of three per-instance memory caches. On a miss it builds a query,
 * fetches JSON through a private helper, lets DataSolver pick one row, caches that row with a
 * five-minute sliding expiry and reads the requested field. List and sum methods fetch 300 rows
 * per page until the collected count reaches the service total. InitializeTags fills the static
 * TagDomain field lists that these queries send, and ServerURL must be set before any service
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using MiraRio.Schema;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Memory;
using MiraRio.Core.Schema;

namespace MiraRio.Core
{
    /// <summary>
    /// Besides its three caches, the shared entry options and ServerURL, the class keeps no state
    /// of its own. The TagDomain lists it reads and assigns are static, so running InitializeTags
    /// on one instance changes the fields that every instance asks for.
    /// </summary>
    public class HEManager
    {
        /// <summary>
        /// Holds Global rows from the document lookups. Keys are either the UUID text alone or
        /// company, series, number and type, and both key shapes live in this one cache.
        /// </summary>
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache voucherInfoCache;
        /// <summary>
        /// Holds the rows picked by movement or payment number: concepts, local taxes and payment
        /// complements, plus the series-based concept-tax rows. Entries of these several types
        /// share this cache.
        /// </summary>
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache voucherConceptsCache;
        /// <summary>
        /// Holds concept-tax rows found by UUID, and payment related-document rows and their taxes.
        /// Their keys start with the UUID and a movement or payment number, followed by values read
        /// from the parent row.
        /// </summary>
        private readonly Microsoft.Extensions.Caching.Memory.IMemoryCache voucherConceptsTaxCache;
        /// <summary>
        /// A single options object is used by every Set in the class. Its sliding expiration of
        /// 300000 ms (five minutes) restarts each time an entry is read, so an entry that keeps
        /// being read keeps living.
        /// </summary>
        private readonly MemoryCacheEntryOptions cacheEntryOptions;        
        /// <summary>
        /// Page numbers are kept as text because the service helpers take them that way. The paging
        /// loops convert this value into a numeric counter, starting at 1 and incremented before
        /// each further request.
        /// </summary>
        private const string initialPageNumber = "1";
        /// <summary>
        /// Page size for every service request. The single-document lookups ask for page 1 with
        /// this size, and the paging loops compare the growing row count against the total reported
        /// by the service.
        /// </summary>
        private const string itemsPerPage = "300";
        private const string _DefaultValue = "0";

        /// <summary>
        /// Each instance gets its own three caches, so rows cached by one HEManager are never seen
        /// by another.
        /// </summary>
        public HEManager()
        {
            // Each cache is a LocalMemoryCache built with default MemoryCacheOptions; no size
            // limit is set here.
            voucherInfoCache = new LocalMemoryCache(new MemoryCacheOptions());
            voucherConceptsCache = new LocalMemoryCache(new MemoryCacheOptions());
            voucherConceptsTaxCache = new LocalMemoryCache(new MemoryCacheOptions());
            // 300000 ms is 5 minutes. This is a sliding expiry, not an absolute one.
            cacheEntryOptions = new MemoryCacheEntryOptions().SetSlidingExpiration(TimeSpan.FromMilliseconds(300000));
        }

        /// <summary>
        /// Base address handed to every service factory or helper the class creates. It is read at
        /// each call, so it must be set before the first lookup, and changing it affects only later
        /// calls.
        /// </summary>
        public string ServerURL { get; set; }

        #region Metodos
        /// <summary>
        /// Obtiene la propiedad indicada de los datos generales del comprobante
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataDocumentByUUID(Guid addCompanyID, Guid uuid, TagDomain field)
        {
            try
            {
                // This new Global is overwritten by TryGetValue's out value on both a hit and a
                // miss. The row actually used comes from the cache or from the fetch below.
                Global global = new Global();
                // An ArgumentException from either validator is caught at the end and its message
                // returned as the result. Callers therefore get an error text in the same string
                // slot as a field value.
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(uuid, "UUID comprobante");
                // Keyed by the UUID text only. The company ID is used for the fetch but is not
                // part of the key.
                bool isInDictionary = voucherInfoCache.TryGetValue(uuid.ToString(), out global);
                if (!isInDictionary)
                {
                    // Calls the private two-argument overload. It asks the service for
                    // DocumentFields of the document matching this UUID, page 1 with up to 300
                    // rows.
                    string jsonResponse = GetDataDocumentByUUID(addCompanyID, uuid);
                    Global invoice = DataSolver.GetInvoiceFromJson(jsonResponse);
                    // When no row can be parsed, an empty string is returned and nothing is
                    // cached, so the next call for the same UUID asks the service again.
                    if (invoice == null)
                    {
                        return string.Empty;
                    }
                    else
                    {
                        global = invoice;
                        // Caching happens only after a successful parse. Any call made within five
                        // minutes of the last read of this key skips the service.
                        voucherInfoCache.Set(uuid.ToString(), invoice, cacheEntryOptions);
                    }
                }
                // Hits and misses both end here, and DataSolver reads the requested field from the
                // row.
                return DataSolver.GetDataFromInvoice(global, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtiene la propiedad indicada de los datos generales del comprobante
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="series"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataDocumentBySeriesNumberType(Guid addCompanyID, string series, string number, string type, TagDomain field)
        {
            // A null or empty type returns this fixed message before any validation or service
            // call. The type is needed to build a VoucherType for the query and is part of the
            // cache key.
            if (string.IsNullOrEmpty(type))
            {
                return "El tipo de documento es incorrecto";
            }

            try
            {
                Global global = new Global();
                // Only the company ID is validated; series and number go into the key and the
                // query as given.
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // The key joins company, series, number and type with '|' between series, number and
                // type, so "A"+"12"+"I" and "A1"+"2"+"I" give different keys.
                bool isInDictionary = voucherInfoCache.TryGetValue(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type), out global);
                if (!isInDictionary)
                {
                    // The private overload translates type through VoucherTypeTranslator and
                    // queries by series, number and that voucher type, asking for DocumentFields.
                    string jsonResponse = GetDataDocumentBySeriesNumberType(addCompanyID, series, number, type);
                    Global invoice = DataSolver.GetInvoiceFromJson(jsonResponse);
                    // As in the UUID lookup, a miss with no parsed row returns an empty string and
                    // leaves the cache unchanged.
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    global = invoice;
                    // This key is built exactly like the one in TryGetValue above. If either is
                    // changed without the other, stored entries are never found again.
                    voucherInfoCache.Set(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type), invoice, cacheEntryOptions);
                }
                // The field is read from the row, which came either from the cache or from the
                // fetch.
                return DataSolver.GetDataFromInvoice(global, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtiene los datos del concepto con la propiedad indicada usando el UUID
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <param name="movementNumber"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataConceptDocumentByUUID(Guid addCompanyID, Guid uuid, int movementNumber, TagDomain field)
        {
            try
            {
                InvoiceConcept invoiceConcept = new InvoiceConcept();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(uuid, "UUID comprobante");
                // The key is the UUID text followed directly by movementNumber. For example,
                // movement 3 appends "3" to the UUID string.
                bool isInDictionary = voucherConceptsCache.TryGetValue(string.Concat(uuid.ToString(), movementNumber.ToString()), out invoiceConcept);
                if (!isInDictionary)
                {
                    // The fetch asks for ConceptFields of the whole document.
                    // GetInvoiceConceptFromJson then picks the entry for movementNumber out of the
                    // response.
                    string jsonResponse = GetDataDocumentConceptByUUID(addCompanyID, uuid);
                    InvoiceConcept invoice = DataSolver.GetInvoiceConceptFromJson(jsonResponse, movementNumber); ;
                    // A movementNumber with no matching entry gives null. The method returns an
                    // empty string and caches nothing.
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    invoiceConcept = invoice;
                    // Each movement is cached under its own key. Asking for another movement of
                    // the same document fetches the full concept list again.
                    voucherConceptsCache.Set(string.Concat(uuid.ToString(), movementNumber.ToString()), invoice, cacheEntryOptions);
                }
                return DataSolver.GetDataFromInvoiceConcept(invoiceConcept, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtiene los datos del concepto con la propiedad indicada usando la serie y folio
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="series"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <param name="movementNumber"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataConceptDocumentBySeriesNumberType(Guid addCompanyID, string series, string number, string type, int movementNumber, TagDomain field)
        {
            try
            {
                InvoiceConcept invoiceConcept = new InvoiceConcept();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                bool isInDictionary = voucherConceptsCache.TryGetValue(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type, movementNumber.ToString()), out invoiceConcept);
                if (!isInDictionary)
                {
                    // This is the same query as the series lookup for the document itself, except
                    // that it asks for ConceptFields.
                    string jsonResponse = GetDataDocumentConceptBySeriesNumberType(addCompanyID, series, number, type);
                    InvoiceConcept invoice = DataSolver.GetInvoiceConceptFromJson(jsonResponse, movementNumber); ;
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    invoiceConcept = invoice;
                    // This must stay identical to the key built in TryGetValue above.
                    voucherConceptsCache.Set(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type, movementNumber.ToString()), invoice, cacheEntryOptions);
                }
                return DataSolver.GetDataFromInvoiceConcept(invoiceConcept, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene un dato relacionado a un impuesto usando el UUID
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <param name="movementNumber"></param>
        /// <param name="NumImp"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataConceptTaxByUUID(Guid addCompanyID, Guid uuid, int movementNumber, int NumImp, TagDomain field)
        {
            try
            {
                InvoiceConceptTax invoiceConceptTax = new InvoiceConceptTax();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(uuid, "UUID comprobante");
                // The seven concept values are read through GetDataConceptDocumentByUUID, so they
                // come from the concept cache when present. They have to be read before the tax
                // query, because that query finds the concept by these values rather than by its
                // position.
                string cantidad = GetDataConceptDocumentByUUID(addCompanyID, uuid, movementNumber, TagDomain.ConvertFromEntry("cantidad", TagDomain.ConceptFields));
                string numidentificacion = GetDataConceptDocumentByUUID(addCompanyID, uuid, movementNumber, TagDomain.ConvertFromEntry("numidentificacion", TagDomain.ConceptFields));
                string descripcion = GetDataConceptDocumentByUUID(addCompanyID, uuid, movementNumber, TagDomain.ConvertFromEntry("descripcion", TagDomain.ConceptFields));
                string valorunitario = GetDataConceptDocumentByUUID(addCompanyID, uuid, movementNumber, TagDomain.ConvertFromEntry("valorunitario", TagDomain.ConceptFields));
                string importe = GetDataConceptDocumentByUUID(addCompanyID, uuid, movementNumber, TagDomain.ConvertFromEntry("importe", TagDomain.ConceptFields));
                string claveprodserv = GetDataConceptDocumentByUUID(addCompanyID, uuid, movementNumber, TagDomain.ConvertFromEntry("claveprod/serv", TagDomain.ConceptFields));
                string claveunidad = GetDataConceptDocumentByUUID(addCompanyID, uuid, movementNumber, TagDomain.ConvertFromEntry("claveunidad", TagDomain.ConceptFields));

                // Joins the seven values and NumImp with no separator. A concept lookup that found
                // nothing gives empty strings, which still produce a key.
                string conceptKey = string.Concat(cantidad, numidentificacion, descripcion, valorunitario, importe, claveprodserv, claveunidad, NumImp.ToString());

                // The tax cache key is the UUID, then movementNumber, then conceptKey, which
                // already ends in NumImp.
                bool isInDictionary = voucherConceptsTaxCache.TryGetValue(string.Concat(uuid.ToString(), movementNumber.ToString(), conceptKey), out invoiceConceptTax);
                if (!isInDictionary)
                {
                    // The private overload asks for ConceptTaxFields, filtered by the UUID and all
                    // seven concept values.
                    string jsonResponse = GetDataConceptTaxByUUID(addCompanyID, uuid, cantidad, numidentificacion, descripcion, valorunitario, importe, claveprodserv, claveunidad);
                    // NumImp picks which tax entry of the response is returned. If no entry
                    // matches, the result is null and an empty string is returned below.
                    InvoiceConceptTax invoice = DataSolver.GetInvoiceConceptTaxFromJson(jsonResponse, NumImp);
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    invoiceConceptTax = invoice;
                    // Stored under the same key that TryGetValue used above.
                    voucherConceptsTaxCache.Set(string.Concat(uuid.ToString(), movementNumber.ToString(), conceptKey), invoice, cacheEntryOptions);
                }
                // The requested field is read from the chosen tax entry.
                return DataSolver.GetDataFromInvoiceConceptTax(invoiceConceptTax, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtiene un dato relacionado a un impuesto usando el folio y serie
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="series"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <param name="movementNumber"></param>
        /// <param name="NumImp"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataConceptTaxBySeriesNumberType(Guid addCompanyID, string series, string number, string type, int movementNumber, int NumImp, TagDomain field)
        {
            try
            {
                InvoiceConceptTax invoiceConceptTax = new InvoiceConceptTax();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // The same seven concept values as in the UUID version, here read through the
                // series-based concept lookup and its cache.
                string cantidad = GetDataConceptDocumentBySeriesNumberType(addCompanyID, series, number, type, movementNumber, TagDomain.ConvertFromEntry("cantidad", TagDomain.ConceptFields));
                string numidentificacion = GetDataConceptDocumentBySeriesNumberType(addCompanyID, series, number, type, movementNumber, TagDomain.ConvertFromEntry("numidentificacion", TagDomain.ConceptFields));
                string descripcion = GetDataConceptDocumentBySeriesNumberType(addCompanyID, series, number, type, movementNumber, TagDomain.ConvertFromEntry("descripcion", TagDomain.ConceptFields));
                string valorunitario = GetDataConceptDocumentBySeriesNumberType(addCompanyID, series, number, type, movementNumber, TagDomain.ConvertFromEntry("valorunitario", TagDomain.ConceptFields));
                string importe = GetDataConceptDocumentBySeriesNumberType(addCompanyID, series, number, type, movementNumber, TagDomain.ConvertFromEntry("importe", TagDomain.ConceptFields));
                string claveprodserv = GetDataConceptDocumentBySeriesNumberType(addCompanyID, series, number, type, movementNumber, TagDomain.ConvertFromEntry("claveprod/serv", TagDomain.ConceptFields));
                string claveunidad = GetDataConceptDocumentBySeriesNumberType(addCompanyID, series, number, type, movementNumber, TagDomain.ConvertFromEntry("claveunidad", TagDomain.ConceptFields));

                // Built the same way as in the UUID version: seven values, then NumImp, with no
                // separators.
                string conceptKey = string.Concat(cantidad, numidentificacion, descripcion, valorunitario, importe, claveprodserv, claveunidad, NumImp.ToString());

                // This lookup reads and writes voucherConceptsCache. The key is company, series,
                // number, type, movementNumber and conceptKey.
                bool isInDictionary = voucherConceptsCache.TryGetValue(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type, movementNumber.ToString(), conceptKey), out invoiceConceptTax);
                if (!isInDictionary)
                {
                    // The query filters by series, number, the translated voucher type and the
                    // seven concept values, asking for ConceptTaxFields.
                    string jsonResponse = GetDataConceptTaxBySeriesNumberType(addCompanyID, series, number, type, cantidad, numidentificacion, descripcion, valorunitario, importe, claveprodserv, claveunidad);
                    InvoiceConceptTax invoice = DataSolver.GetInvoiceConceptTaxFromJson(jsonResponse, NumImp); ;
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    invoiceConceptTax = invoice;
                    // Written with the same key that TryGetValue used above.
                    voucherConceptsCache.Set(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type, movementNumber.ToString(), conceptKey), invoice, cacheEntryOptions);
                }
                return DataSolver.GetDataFromInvoiceConceptTax(invoiceConceptTax, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtiene un dato relacionado a un impuesto local usando el UUID
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <param name="movementNumber"></param>
        /// <param name="NumImp"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataLocalTaxByUUID(Guid addCompanyID, Guid uuid, int movementNumber, int NumImp, TagDomain field)
        {
            try
            {
                InvoiceLocalTax invoiceLocalTax = new InvoiceLocalTax();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(uuid, "UUID comprobante");
                bool isInDictionary = voucherConceptsCache.TryGetValue(string.Concat(uuid.ToString(), movementNumber.ToString()), out invoiceLocalTax);
                if (!isInDictionary)
                {
                    // Fetches LocalTaxFields for the document. movementNumber is passed to
                    // GetInvoiceLocalTaxFromJson, which picks the entry.
                    string jsonResponse = GetDataLocalTaxByUUID(addCompanyID, uuid);
                    InvoiceLocalTax invoice = DataSolver.GetInvoiceLocalTaxFromJson(jsonResponse, movementNumber); ;
                    // If no entry matches, an empty string is returned without caching.
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    invoiceLocalTax = invoice;
                    voucherConceptsCache.Set(string.Concat(uuid.ToString(), movementNumber.ToString()), invoice, cacheEntryOptions);
                }
                // The field is read from the chosen local-tax entry.
                return DataSolver.GetDataFromInvoiceLocalTax(invoiceLocalTax, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtiene un dato relacionado a un impuesto local usando la serie y folio
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="series"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <param name="movementNumber"></param>
        /// <param name="NumImp"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataLocalTaxBySeriesNumberType(Guid addCompanyID, string series, string number, string type, int movementNumber, int NumImp, TagDomain field)
        {
            try
            {
                InvoiceLocalTax invoiceLocalTax = new InvoiceLocalTax();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                bool isInDictionary = voucherConceptsCache.TryGetValue(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type, movementNumber.ToString()), out invoiceLocalTax);
                if (!isInDictionary)
                {
                    // Fetches LocalTaxFields by series, number and translated type. movementNumber
                    // then picks the entry from the response.
                    string jsonResponse = GetDataLocalTaxBySeriesNumberType(addCompanyID, series, number, type);
                    InvoiceLocalTax invoice = DataSolver.GetInvoiceLocalTaxFromJson(jsonResponse, movementNumber);
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    invoiceLocalTax = invoice;
                    // Written with the same key that TryGetValue used above.
                    voucherConceptsCache.Set(string.Concat(addCompanyID.ToString(), series, "|", number, "|", type, movementNumber.ToString()), invoice, cacheEntryOptions);
                }
                return DataSolver.GetDataFromInvoiceLocalTax(invoiceLocalTax, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Obtiene una colección de comprobantes con respecto al filtro de documentos
        /// </summary>
        /// <param name="filterWindowModel"><see cref="FilterDocumentModel" /> Filtro con la consulta y los datos ADD</param>
        /// <returns><see cref="List{Global}" /></returns>
        public List<Global> GetDocumentDataByFilterDocumentModel(FilterDocumentModel filterWindowModel)
        {
            // The tags resolved from the caller's names, in request order. These, not a fixed
            // TagDomain list, are the columns asked of the service.
            List<TagDomain> documentFields = new List<TagDomain>();
            // There is no try block here. A validation ArgumentException reaches the caller, and
            // so does the exception thrown below for an unknown field name.
            GuidValidator.ValidateGuid(filterWindowModel.CompanyID, "Id compañia");
            // A requested name may come from any of five groups: document, concept, concept-tax,
            // local-tax or related-CFDI fields.
            List<TagDomain> f3Domain = new List<TagDomain>();
            f3Domain.AddRange(TagDomain.DocumentFields);
            f3Domain.AddRange(TagDomain.ConceptFields);
            f3Domain.AddRange(TagDomain.ConceptTaxFields);
            f3Domain.AddRange(TagDomain.LocalTaxFields);
            f3Domain.AddRange(TagDomain.RelatedCfdiFields);
            filterWindowModel.Fields.ForEach(x =>
            {
                // One name that cannot be resolved stops the whole request before any service
                // call. For example, one bad name among ten fields throws and nothing is fetched.
                TagDomain tag = TagDomain.ConvertFromEntry(x, f3Domain);
                if (tag == null)
                {
                    throw new ArgumentException("El dato solicitado no es válido " + x);
                }
                documentFields.Add(TagDomain.ConvertFromEntry(x, f3Domain));
            });

            // Paging starts at page 1 and continues with pages 2, 3 and so on until the collected
            // rows reach TotalItems. With a total of 650 and 300 per page, pages 1, 2 and 3 are
            // read.
            short numPage = Convert.ToInt16(initialPageNumber);
            string jsonResponse = GetDataDocumentByFilterWindow(filterWindowModel, documentFields, numPage.ToString(), itemsPerPage);
            // A blank first reply gives an empty list, not null.
            if (string.IsNullOrEmpty(jsonResponse))
            {
                return new List<Global>();
            }
            GetMetadataResponse mdResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(jsonResponse);

            List<Global> invoiceList = mdResponse.Data;
            // An empty first page returns an empty list without looking at TotalItems.
            if (!invoiceList.Any()) return new List<Global>();

            while (invoiceList.Count < mdResponse.TotalItems)
            {
                numPage++;
                string nextResponse = GetDataDocumentByFilterWindow(filterWindowModel, documentFields, numPage.ToString(), itemsPerPage);
                // A blank later page discards the pages already read and returns an empty list, so
                // the caller never gets part of the rows.
                if (string.IsNullOrEmpty(nextResponse))
                {
                    return new List<Global>();
                }
                GetMetadataResponse nextPayload = JsonConvert.DeserializeObject<GetMetadataResponse>(nextResponse);
                // TotalItems is taken from the first reply only. Later replies are used just for
                // their Data.
                invoiceList.AddRange(nextPayload.Data);
            }

            return invoiceList;
        }
        /// <summary>
        /// Obtiene una colección de documentos de tipo pago
        /// </summary>
        /// <param name="filterWindowModel">Modelo del filtro</param>
        /// <returns></returns>
        public List<Global> GetPaymentDocumentDataByDocumentFilter(FilterDocumentModel filterWindowModel)
        {
            List<TagDomain> documentFields = new List<TagDomain>();
            GuidValidator.ValidateGuid(filterWindowModel.CompanyID, "Id compañia");
            // Names are resolved against PaymentFields only, so a concept or local-tax field name
            // throws here.
            filterWindowModel.Fields.ForEach(x =>
            {
                // A fresh copy of PaymentFields is made for each requested name.
                List<TagDomain> paymentFields = new List<TagDomain>();
                paymentFields.AddRange(TagDomain.PaymentFields);
                TagDomain tag = TagDomain.ConvertFromEntry(x, paymentFields);
                if (tag == null)
                {
                    throw new ArgumentException("El dato solicitado no es válido " + x);
                }
                documentFields.Add(TagDomain.ConvertFromEntry(x, paymentFields));
            });
            short numPage = Convert.ToInt16(initialPageNumber);
            // Uses the same request and paging as GetDocumentDataByFilterDocumentModel; only the
            // set of allowed fields differs.
            string jsonResponse = GetDataDocumentByFilterWindow(filterWindowModel, documentFields, numPage.ToString(), itemsPerPage);
            if (string.IsNullOrEmpty(jsonResponse))
            {
                return new List<Global>();
            }
            GetMetadataResponse mdResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(jsonResponse);

            List<Global> invoiceList = mdResponse.Data;
            if (!invoiceList.Any()) return new List<Global>();

            while (invoiceList.Count < mdResponse.TotalItems)
            {
                numPage++;
                string nextResponse = GetDataDocumentByFilterWindow(filterWindowModel, documentFields, numPage.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(nextResponse))
                {
                    return new List<Global>();
                }
                GetMetadataResponse nextPayload = JsonConvert.DeserializeObject<GetMetadataResponse>(nextResponse);
                invoiceList.AddRange(nextPayload.Data);
            }

            return invoiceList;
        }
        /// <summary>
        /// Obtiene una colección de polizas
        /// </summary>
        /// <param name="filterWindowModel">Modelo del filtro</param>
        /// <returns></returns>
        public List<JournalEntry> GetJournalEntryDataByFilter(JournalEntryFilterWindowModel filterWindowModel)
        {
            List<TagDomain> journalEntryFields = new List<TagDomain>();
            // Names must resolve in JournalFields. An unknown name throws before any login.
            filterWindowModel.Fields.ForEach(x =>
            {
                List<TagDomain> journalFields = new List<TagDomain>();
                journalFields.AddRange(TagDomain.JournalFields);
                TagDomain tag = TagDomain.ConvertFromEntry(x, journalFields);
                if (tag == null)
                {
                    throw new ArgumentException("El dato solicitado no es válido " + x);
                }
                journalEntryFields.Add(TagDomain.ConvertFromEntry(x, journalFields));
            });

            short numPage = Convert.ToInt16(initialPageNumber);
            // One call, with no paging loop here. The helper logs in and opens the company each
            // time this method runs.
            List<JournalEntry> journalEntryList = GetJournalEntryDataByFilterWindow(filterWindowModel, journalEntryFields, numPage.ToString(), itemsPerPage);

            return journalEntryList;
        }
        /// <summary>
        /// Obtiene una colección de movimientos de polizas
        /// </summary>
        /// <param name="filterWindowModel">Modelo del filtro</param>
        /// <returns></returns>
        public List<JournalEntryMovement> GetJournalEntryMovementDataByFilter(JournalEntryMovementFilterWindowModel filterWindowModel)
        {
            List<TagDomain> journalEntryMovementFields = new List<TagDomain>();
            // Names must resolve in JournalMovementFields. An unknown name throws before any
            // login.
            filterWindowModel.Fields.ForEach(x =>
            {
                List<TagDomain> journalMovementFields = new List<TagDomain>();
                journalMovementFields.AddRange(TagDomain.JournalMovementFields);
                TagDomain tag = TagDomain.ConvertFromEntry(x, journalMovementFields);
                if (tag == null)
                {
                    throw new ArgumentException("El dato solicitado no es válido " + x);
                }
                // Adds the tag that was already resolved, instead of resolving the name a second
                // time.
                journalEntryMovementFields.Add(tag);
            });

            short numPage = Convert.ToInt16(initialPageNumber);
            // One call; the helper does its own login and company opening.
            List<JournalEntryMovement> movementList = GetJournalEntryMovementDataByFilterWindow(filterWindowModel, journalEntryMovementFields, numPage.ToString(), itemsPerPage);

            return movementList;
        }
        /// <summary>
        /// Obtiene una colección de documentos bancarios dependiendo del filtro
        /// </summary>
        /// <param name="filterWindowModel">Modelo del filtro</param>
        /// <returns></returns>
        public List<BankDocument> GetBankDocumentDataByFilter(BankDocumentFilterWindowModel filterWindowModel)
        {
            List<TagDomain> bankDocumentFields = new List<TagDomain>();
            // Names must resolve in BankDocumentFields. An unknown name throws before the banking
            // helper is called.
            filterWindowModel.Fields.ForEach(x =>
            {
                List<TagDomain> bankDocFields = new List<TagDomain>();
                bankDocFields.AddRange(TagDomain.BankDocumentFields);
                TagDomain tag = TagDomain.ConvertFromEntry(x, bankDocFields);
                if (tag == null)
                {
                    throw new ArgumentException("El dato solicitado no es válido " + x);
                }
                bankDocumentFields.Add(TagDomain.ConvertFromEntry(x, bankDocFields));
            });
            // No page values are passed. Whatever list the banking helper returns is passed back
            // unchanged.
            List<BankDocument> bankDocList = GetBankDocumentDataByFilterWindow(filterWindowModel, bankDocumentFields);

            return bankDocList;
        }
        /// <summary>
        /// Obtiene el total por filtro, siempre que el campo a sumar sea numerico.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        public string GetSumTotalDocuments(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters)
        {
            try
            {
                // Returned when there is nothing to sum: a blank first reply, an empty first page
                // or a blank later page.
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Asks for DocumentFields of documents in the date range that match Filters, with
                // empty product-service bounds.
                string response = GetDataDocumentByDates(addCompanyID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                GetMetadataResponse metaResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(response);
                List<Global> invoiceList = metaResponse.Data;
                if (!invoiceList.Any())
                {
                    return total;
                }

                // Pages are read as in the filter methods until the row count reaches the first
                // reply's TotalItems.
                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataDocumentByDates(addCompanyID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        // A blank later page returns "0" rather than a sum over only the pages
                        // read so far.
                        return total;
                    }
                    GetMetadataResponse nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // Each row's field is read as text and parsed with Double.TryParse under the
                // current culture; text that does not parse counts as 0. For example, "10.5", ""
                // and "4" sum to 14.5 where "." is the decimal separator.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoice(x, field), out v) ? v : 0; });
                // Formatted with the current culture, so the decimal separator in the result
                // follows the machine's settings.
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene el total de impuestos, siempre que el campo a sumar sea numerico.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <param name="ProdServIni"></param>
        /// <param name="ProdServFin"></param>
        /// <returns></returns>
        public string GetSumTotalConcepts(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters, string ProdServIni, string ProdServFin)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Asks for concept rows, one per concept line, in the date range. ProdServIni and
                // ProdServFin are handed to the query builder as bounds.
                string response = GetDataConceptByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                // Read as concept responses, which matches the ConceptFields that were requested.
                GetMetadataResponseConcept metaResponse = JsonConvert.DeserializeObject<GetMetadataResponseConcept>(response);
                List<InvoiceConcept> invoiceList = metaResponse.Data;

                if (!invoiceList.Any())
                {
                    return total;
                }
                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataConceptByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponseConcept nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponseConcept>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // Sums over every concept line, so a document with three lines adds three values.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoiceConcept(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene el total de impuestos de los conceptos, siempre que el campo a sumar sea numerico.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <param name="ProdServIni"></param>
        /// <param name="ProdServFin"></param>
        /// <returns></returns>
        public string GetSumTotalConceptsTax(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters, string ProdServIni, string ProdServFin)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Same date and product-service query as the concept sum, but asking for
                // ConceptTaxFields.
                string response = GetDataConceptTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                // Read as concept-tax responses, which matches the fields requested.
                GetMetadataResponseConceptTax metaResponse = JsonConvert.DeserializeObject<GetMetadataResponseConceptTax>(response);
                List<InvoiceConceptTax> invoiceList = metaResponse.Data;

                if (!invoiceList.Any())
                {
                    return total;
                }
                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataConceptTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponseConceptTax nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponseConceptTax>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // One value per tax entry; entries that do not parse add 0.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoiceConceptTax(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene el total de impuestos a nivel comprobante, siempre que el campo a sumar sea numerico.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <param name="ProdServIni"></param>
        /// <param name="ProdServFin"></param>
        /// <returns></returns>
        public string GetSumTotalLocalTax(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters, string ProdServIni, string ProdServFin)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Same date and product-service query, asking for LocalTaxFields.
                string response = GetDataLocalTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                // Read as local-tax responses, which matches the fields requested.
                GetMetadataResponseLocalTax metaResponse = JsonConvert.DeserializeObject<GetMetadataResponseLocalTax>(response);
                List<InvoiceLocalTax> invoiceList = metaResponse.Data;

                if (!invoiceList.Any())
                {
                    return total;
                }
                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataLocalTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponseLocalTax nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponseLocalTax>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // One value per local-tax entry; entries that do not parse add 0.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoiceLocalTax(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene el total por rfc que recibe el comprobante y filtra por tipo de comprobante.
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="rfcReceptor"></param>
        /// <param name="voucherType"></param>
        /// <returns></returns>
        public string GetSumTotalDocumentsByRFCReciever(Guid addCompanyID, string rfcReceptor, string voucherType)
        {
            try
            {
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Asks for documents whose receiver RFC is rfcReceptor and whose voucher type
                // matches. Only the first page of up to 300 rows is requested and summed; there is
                // no paging loop.
                string response = GetDataDocumentByRFCReceiver(addCompanyID, rfcReceptor, voucherType);
                if (string.IsNullOrEmpty(response))
                {
                    // A blank reply is returned as it is, so the caller may get null or an empty
                    // string, not "0".
                    return response;
                }
                GetMetadataResponse metaResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(response);
                List<Global> invoiceList = metaResponse.Data;
                if (!invoiceList.Any())
                {
                    // An empty list also gives an empty string.
                    return "";
                }

                // Sums the Total property as decimal, without DataSolver or a field tag, so there
                // is no double rounding here.
                decimal sumValue = invoiceList.Sum(x => Convert.ToDecimal(x.Total));
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene un dato relacionado a un pago
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <param name="paymentNumber"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataPaymentComplementByUUID(Guid addCompanyID, Guid uuid, int paymentNumber, TagDomain field)
        {
            try
            {
                PaymentComplement paymentComplement = new PaymentComplement();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(uuid, "UUID comprobante");

                bool isInDictionary = voucherConceptsCache.TryGetValue(string.Concat(uuid.ToString(), paymentNumber.ToString()), out paymentComplement);
                if (!isInDictionary)
                {
                    // Fetches PaymentComplementFields for the document, and paymentNumber picks
                    // the payment entry from the response.
                    string jsonResponse = GetDataPaymentComplementByUUID(addCompanyID, uuid);
                    PaymentComplement invoice = DataSolver.GetPaymentComplementFromJson(jsonResponse, paymentNumber); ;
                    // If no payment entry matches, an empty string is returned and nothing is
                    // cached.
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    paymentComplement = invoice;
                    voucherConceptsCache.Set(string.Concat(uuid.ToString(), paymentNumber.ToString()), invoice, cacheEntryOptions);
                }
                // The field is read from the chosen payment entry.
                return DataSolver.GetDataFromPaymentComplement(paymentComplement, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene un dato relacionado a un documento asociado del pago
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <param name="paymentNumber"></param>
        /// <param name="docNumber"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public string GetDataPaymentAsocDocByUUID(Guid addCompanyID, Guid uuid, int paymentNumber, int docNumber, TagDomain field)
        {
            try
            {
                PaymentAsocDocument paymentAsocDocument = new PaymentAsocDocument();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(uuid, "UUID comprobante");

                // The six payment values are read through GetDataPaymentComplementByUUID first.
                // The payment row is therefore fetched or taken from the cache before the
                // related-document query, which filters on these values.
                string fechaPago = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("FechaPago", TagDomain.PaymentComplementFields));
                string numeroOperacion = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("NumOperacionPago", TagDomain.PaymentComplementFields));
                string monto = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("MontoPago", TagDomain.PaymentComplementFields));
                string formaPago = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("FormaPago", TagDomain.PaymentComplementFields));
                string cuentaBen = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("CtaBancoBenef", TagDomain.PaymentComplementFields));
                string cuentaOrd = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("CtaBancoOrden", TagDomain.PaymentComplementFields));

                // These six values come after the UUID and payment number in the cache key,
                // and docNumber after them.
                string paymentKey = string.Concat(fechaPago, numeroOperacion, monto, formaPago, cuentaBen, cuentaOrd);

                bool isInDictionary = voucherConceptsTaxCache.TryGetValue(string.Concat(uuid.ToString(), paymentNumber.ToString(), paymentKey, docNumber.ToString()), out paymentAsocDocument);
                if (!isInDictionary)
                {
                    // The query finds the payment by the UUID and the six values. docNumber then
                    // picks the related document from the response.
                    string jsonResponse = GetDataPaymentAsocDocByUUID(addCompanyID, uuid, fechaPago, numeroOperacion, monto, formaPago, cuentaBen, cuentaOrd);
                    PaymentAsocDocument invoice = DataSolver.GetPaymentAsocDocFromJson(jsonResponse, docNumber);
                    // If no related document matches docNumber, an empty string is returned
                    // without caching.
                    if (invoice == null)
                    {
                        return string.Empty;
                    }

                    paymentAsocDocument = invoice;
                    voucherConceptsTaxCache.Set(string.Concat(uuid.ToString(), paymentNumber.ToString(), paymentKey, docNumber.ToString()), invoice, cacheEntryOptions);
                }
                // The field is read from the chosen related document.
                return DataSolver.GetDataFromPaymentAsocDoc(paymentAsocDocument, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns one field of a tax on a related document of a payment. docNumber, tasaImp and
        /// tipoImp pick the tax inside the response. The cache key holds the UUID, payment number,
        /// the six payment values and those three.
        /// </summary>
        public string GetDataPaymentAsocDocTaxByUUID(Guid addCompanyID, Guid uuid, int paymentNumber, int docNumber, int tasaImp, int tipoImp, TagDomain field)
        {
            try
            {
                PaymentAsocDocumentTax paymentAsocDocument = new PaymentAsocDocumentTax();
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(uuid, "UUID comprobante");

                // The same six payment values as in GetDataPaymentAsocDocByUUID, read through the
                // payment lookup and its cache.
                string fechaPago = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("FechaPago", TagDomain.PaymentComplementFields));
                string numeroOperacion = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("NumOperacionPago", TagDomain.PaymentComplementFields));
                string monto = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("MontoPago", TagDomain.PaymentComplementFields));
                string formaPago = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("FormaPago", TagDomain.PaymentComplementFields));
                string cuentaBen = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("CtaBancoBenef", TagDomain.PaymentComplementFields));
                string cuentaOrd = GetDataPaymentComplementByUUID(addCompanyID, uuid, paymentNumber, TagDomain.ConvertFromEntry("CtaBancoOrden", TagDomain.PaymentComplementFields));

                string paymentKey = string.Concat(fechaPago, numeroOperacion, monto, formaPago, cuentaBen, cuentaOrd);

                bool isInDictionary = voucherConceptsTaxCache.TryGetValue(string.Concat(uuid.ToString(), paymentNumber.ToString(), paymentKey, docNumber.ToString(), tasaImp.ToString(), tipoImp.ToString()), out paymentAsocDocument);
                if (!isInDictionary)
                {
                    // Asks for PaymentAsocDocTaxFields, using the same payment filter as the
                    // related-document lookup.
                    string jsonResponse = GetDataPaymentAsocDocTaxByUUID(addCompanyID, uuid, fechaPago, numeroOperacion, monto, formaPago, cuentaBen, cuentaOrd);
                    PaymentAsocDocumentTax invoice = DataSolver.GetPaymentAsocDocTaxFromJson(jsonResponse, docNumber, tasaImp, tipoImp);
                    if (invoice == null)
                    {
                        // If docNumber, tasaImp and tipoImp match no tax entry, an empty string is
                        // returned and nothing is cached.
                        return string.Empty;
                    }

                    paymentAsocDocument = invoice;
                    voucherConceptsTaxCache.Set(string.Concat(uuid.ToString(), paymentNumber.ToString(), paymentKey, docNumber.ToString(), tasaImp.ToString(), tipoImp.ToString()), invoice, cacheEntryOptions);
                }
                // The field is read from the chosen tax entry.
                return DataSolver.GetDataFromPaymentASocDocTaxes(paymentAsocDocument, field);
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene el total de pagos siempre que el campo a sumar sea numerico.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        public string GetSumTotalPayments(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // field is handed to the fetch as well as used in the sum below, and every page
                // sends it again.
                string response = GetDataPaymentByDates(addCompanyID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage, field);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                // Rows are read as payment complements.
                GetMetadataResponsePaymentComplement metaResponse = JsonConvert.DeserializeObject<GetMetadataResponsePaymentComplement>(response);
                List<PaymentComplement> invoiceList = metaResponse.Data;
                if (!invoiceList.Any())
                {
                    return total;
                }

                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataPaymentByDates(addCompanyID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage, field);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponsePaymentComplement nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponsePaymentComplement>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // One value per payment row; text that does not parse adds 0.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromPaymentComplement(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene el total de pagos que sean del comprobante seleccionado siempre que el campo a sumar sea numerico
        /// </summary>
        /// <param name="field"></param>
        /// <param name="UUID"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        public string GetSumTotalPaymentsAsocDoc(TagDomain field, Guid UUID, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                // Only the company ID is validated here.
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Asks for related-document rows of payments in the date range that refer to UUID.
                // The fetch helper may replace the end date first.
                string response = GetDataPaymentByDatesUUID(addCompanyID, UUID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                // Read as related-document responses, which matches PaymentAsocDocFields.
                GetMetadataResponsePaymentAsocDoc metaResponse = JsonConvert.DeserializeObject<GetMetadataResponsePaymentAsocDoc>(response);
                List<PaymentAsocDocument> invoiceList = metaResponse.Data;
                if (!invoiceList.Any())
                {
                    return total;
                }

                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataPaymentByDatesUUID(addCompanyID, UUID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponsePaymentAsocDoc nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponsePaymentAsocDoc>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // One value per related-document row; text that does not parse adds 0.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromPaymentAsocDoc(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Obtiene los Tag de un documento especifico
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="document">Documento del cual se quieren obtener los tags</param>
        /// <returns></returns>
        public List<Tag> GetTags(Guid addCompanyID, string document)
        {
            // A new helper is created for each call and pointed at this instance's ServerURL.
            TagsManagerHelper helper = new TagsManagerHelper
            {
                ServerURL = this.ServerURL
            };
            return helper.GetTags(addCompanyID, document);
        }

        /// <summary>
        /// Replaces only the five lowercase acute vowels. Callers lowercase the text first, so
        /// "Operación" becomes "operacion", while "ñ" and "ü" are left as they are.
        /// </summary>
        private static string RemoveDiacritics(string text)
        {
            text = text.Replace("á", "a");
            text = text.Replace("é", "e");
            text = text.Replace("í", "i");
            text = text.Replace("ó", "o");
            text = text.Replace("ú", "u");
            return text;
        }

        /// <summary>
        /// Inicializa los tags de la compañia seleccioanda 
        /// </summary>
        /// <param name="addCompanyID">Id compañia</param>
        public void InitializeTags(Guid addCompanyID)
        {
            //Tags del Document
            const string documentTag = "Factura";
            // Three tag sets are fetched: the document set and the payment set here, and the
            // payroll set further down.
            List<Tag> Documents = GetTags(addCompanyID, documentTag);
            List<Tag> Payments = GetTags(addCompanyID, "Pago");
            
            // Reset before any AssignTags call, because AssignTags appends every list it builds to
            // AllFields. A tag that lands in several lists appears in AllFields once per list.
            TagDomain.AllFields = new List<TagDomain>();

            // Each list is filtered from the fetched tags by group (agrupador), the visible flag
            // and the sum flag.
            TagDomain.PaymentFields = AssignTags(Payments, x => (x.agrupador.Equals("Comprobante") || x.agrupador.Equals("ADD") || x.agrupador.Equals("Complemento Pago") || x.agrupador.Equals("Documento Relacionado") || x.agrupador.Equals("DR Impuesto Retenido") || x.agrupador.Equals("DR Impuesto Trasladado") || x.agrupador.Equals("Totales Pago")) && x.visible);
            // "&&" binds tighter than "||". A tag qualifies if it is visible in one of the two
            // groups, or if its description is "DR Importe Pagado", whatever its group or
            // visibility.
            TagDomain.PaymentComplementFields = AssignTags(Payments, x => (x.agrupador.Equals("Complemento Pago") || x.agrupador.Equals("Totales Pago")) && x.visible || x.descripcion == "DR Importe Pagado");
            TagDomain.PaymentAsocDocFields = AssignTags(Payments, x => x.agrupador.Equals("Documento Relacionado") && x.visible);
            // By precedence, every tag of the two DR tax groups is taken regardless of visibility,
            // and the visible test applies only to the "Fecha Pago" description.
            TagDomain.PaymentAsocDocTaxFields = AssignTags(Payments, x => x.agrupador.Equals("DR Impuesto Retenido") || x.agrupador.Equals("DR Impuesto Trasladado") || x.descripcion.Equals("Fecha Pago") && x.visible);
            // By the same precedence, this takes visible summable tags of the payment group plus
            // any tag described "DR Importe Pagado".
            TagDomain.PaymentComplementSumFields = AssignTags(Payments, x => x.agrupador.Equals("Complemento Pago") && x.visible && x.suma || x.descripcion == "DR Importe Pagado");
            // Visible, summable related-document tags, without the one named SaldoInsolutoDR.
            TagDomain.PaymentAsocDocSumFields = AssignTags(Payments, x => x.agrupador.Equals("Documento Relacionado") && x.visible && x.suma && x.nombre != "SaldoInsolutoDR");
            
            //Información de cada apartado
            TagDomain.DocumentFields = AssignTags(Documents, x => x.agrupador == "Comprobante" || x.agrupador == "ADD" || x.agrupador == "Total Impuestos Comprobante");
            // Besides the concept group, ObjetoImp and ObjetoImpDesc are taken by name from any
            // group.
            TagDomain.ConceptFields = AssignTags(Documents, x => x.agrupador == "Concepto Factura" || x.nombre == "ObjetoImp" || x.nombre == "ObjetoImpDesc");
            // These tags are also part of DocumentFields, so they are appended to AllFields a
            // second time.
            TagDomain.DocumentTaxFields = AssignTags(Documents, x => x.agrupador == "Total Impuestos Comprobante");
            TagDomain.ConceptTaxFields = AssignTags(Documents, x => x.agrupador == "Concepto Impuesto Retenido" || x.agrupador== "Concepto Impuesto Trasladado");

            //Campos que suman
            TagDomain.DocumentSumFields = AssignTags(Documents, x => (x.agrupador == "Comprobante" || x.agrupador == "ADD" || x.agrupador == "Total Impuestos Comprobante") && x.suma);
            // Concept tags of the concept group that carry the sum flag.
            TagDomain.ConceptSumFields = AssignTags(Documents, x => x.agrupador == "Concepto Factura" && x.suma);
            // Takes every tag of the withheld group, then every tag of the transferred group, with
            // no sum-flag test.
            TagDomain.ConceptTaxSumFields = AssignTags(Documents, x => x.agrupador == "Concepto Impuesto Retenido");
            TagDomain.ConceptTaxSumFields.AddRange(AssignTags(Documents, x => x.agrupador == "Concepto Impuesto Trasladado"));
            // DR tax tags from the payment set that carry the sum flag, taken regardless of
            // visibility.
            TagDomain.PaymentAsocDocTaxSumFields = AssignTags(Payments, x => (x.agrupador == "DR Impuesto Retenido" || x.agrupador == "DR Impuesto Trasladado") && x.suma);

            // Local-tax tags are taken from the document set.
            TagDomain.LocalTaxFields = AssignTags(Documents, x => x.agrupador == "Impuestos Locales");
            TagDomain.LocalTaxSumFields = AssignTags(Documents, x => x.agrupador == "Impuestos Locales" && x.suma);

            //CFDi Relacionado
            TagDomain.RelatedCfdiFields = AssignTags(Documents, x => x.agrupador == "CFDI Relacionado");

            //Nomina
            const string PayrollTag = "Nomina";
            // The payroll set is fetched after the document lists, and the payroll lists below
            // reuse some of them.
            List<Tag> Payroll = GetTags(addCompanyID, PayrollTag);
            
            //Campos del documento nomina
            TagDomain.PayrollDocumentFields = AssignTags(Payroll, x => (x.agrupador == "Comprobante" || 
                                                                     x.agrupador == "Complemento Nomina" || x.agrupador == "Complemento Nómina" ||
                                                                     x.agrupador == "Datos Sobre Recibo" || 
                                                                     x.agrupador == "Subsidio al Empleo") ||
                                                                     x.agrupador == "Indemnización");
            // Tags of the "Compensación ISR" group are appended to the payroll document fields.
            TagDomain.PayrollDocumentFields.AddRange(AssignTags(Payroll, x => x.agrupador == "Compensación ISR"));
            // ADD tags come from the document set, not the payroll set, and go through AssignTags,
            // so they join AllFields again.
            TagDomain.PayrollDocumentFields.AddRange(AssignTags(Documents, x => x.agrupador == "ADD"));
            // Copies existing TagDomain objects from DocumentFields by description. These do not
            // pass through AssignTags and are not added to AllFields again, and DocumentFields
            // must already be built.
            TagDomain.PayrollDocumentFields.AddRange(TagDomain.DocumentFields.Where(x => x.Description == "Tipo Comprobante" || x.Description == "Tipo Comprobante Desc" || x.Description == "Total ISR Retenido"));

            //Campos de los movimentos de nomina
            TagDomain.PayrollConceptFields = AssignTags(Payroll, x => x.agrupador == "Movimientos Nómina" && (x.descripcion != "Gravado Deducción" && x.descripcion != "Exento Deducción"));

            //Campos del encabezado de nomina
            TagDomain.PayrollHeaderFields = AssignTags(Payroll, x => x.agrupador == "Complemento Nomina" || x.agrupador == "Complemento Nómina" && (x.descripcion != "Gravado Deducción" && x.descripcion != "Exento Deducción"));
            // PayrollAll is a plain union of four lists, and tags that appear in more than one of
            // them are kept each time.
            TagDomain.PayrollAll = new List<TagDomain>();
            TagDomain.PayrollAll.AddRange(TagDomain.PayrollDocumentFields);
            TagDomain.PayrollAll.AddRange(TagDomain.PayrollConceptFields);
            TagDomain.PayrollAll.AddRange(TagDomain.RelatedCfdiFields);
            // Related-document tags come from the payment set.
            TagDomain.PayrollAll.AddRange(TagDomain.PaymentAsocDocFields);
            // Set only after every list is assigned. An exception earlier leaves the flag as it
            // was, while some lists may already have been replaced.
            TagDomain.Initialized = true;
        }

        /// <summary>
        /// Gets the server environment information
        /// </summary>
        /// <param name="addCompanyID">Company id</param>
        /// <returns>Information about the selected environment</returns>
        public EnvironmentInformation GetEnvironment(Guid addCompanyID)
        {
            // Delegates to a new services helper that uses this instance's ServerURL; no GUID
            // validation happens here.
            DSLServicesManager helper = new DSLServicesManager
            {
                ServerURL = this.ServerURL
            };
            return helper.GetEnvironment(addCompanyID);
            
        }

        /// <summary>
        /// Gets the document types that can be treated in the SDK
        /// </summary>
        /// <param name="addCompanyID">Company ID</param>
        /// <returns>Document types that can be handled with SDK</returns>
        public List<DocumentType> GetDocumentTypes(Guid addCompanyID)
        {
            // Outside any try, so a validation ArgumentException reaches the caller.
            GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
            List<DocumentType> documentTypes = new List<DocumentType>();
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetDocumentTypes(addCompanyID);
            // A blank reply gives an empty list.
            if (string.IsNullOrEmpty(responseText))
            {
                return documentTypes;
            }
            documentTypes = JsonConvert.DeserializeObject<List<DocumentType>>(responseText);
            // A reply of JSON null deserializes to null and is replaced by an empty list, so this
            // method does not return null.
            return documentTypes ?? new List<DocumentType>();
        }
        
        /// <summary>
        /// Obtiene el string xml del id de comprobante
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="documentID"></param>
        /// <returns></returns>
        public string GetDocumentContent(Guid addCompanyID, Guid documentID)
        {
            // Holds the service reply, which is returned after the try when it is not blank.
            string response = string.Empty;
            try
            {
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                GuidValidator.ValidateGuid(documentID, "UUID comprobante");
                string responseText = string.Empty;
                var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
                response = docHelper.GetDocumentContent(addCompanyID, documentID);
                // A blank reply returns responseText, which is still empty at this point, so the
                // caller gets an empty string.
                if (string.IsNullOrEmpty(response))
                {
                    return responseText;
                }
            }
            catch (ArgumentException ex)
            {
                // Validation failures come back as message text in place of content.
                return ex.Message;
            }
            return response;
        }
        /// <summary>
        /// Regresa las referencias de un documento
        /// </summary>
        /// <param name="addCompanyID">Id compañía</param>
        /// <param name="documentID">Id documento con el que se está relacionado</param>
        /// <returns>Lista de referencias</returns>
        public List<Reference> GetDocumentReferences(Guid addCompanyID, Guid documentID)
        {
            // Both validations run outside any try, so their exceptions reach the caller.
            GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
            GuidValidator.ValidateGuid(documentID, "UUID comprobante");
            List<Reference> referenceList = new List<Reference>();
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetReferences(addCompanyID, documentID);
            if (string.IsNullOrEmpty(responseText))
            {
                return referenceList;
            }
            referenceList = JsonConvert.DeserializeObject<List<Reference>>(responseText);
            // As with document types, a JSON null reply becomes an empty list.
            return referenceList ?? new List<Reference>();
        }
        #endregion

        #region Ayuda

        /// <summary>
        /// Builds a TagDomain for each tag that matches predicate and appends the results to the
        /// static AllFields, so AllFields must be non-null before the first call.
        /// </summary>
        private List<TagDomain> AssignTags(IEnumerable<Tag> tags, Func<Tag, bool> predicate)
        {
            // The filter is applied once, on the calling thread, before the parallel conversion.
            List<Tag> filteredTags = tags.Where(predicate).ToList();
            ConcurrentBag<TagDomain> tempNewList = new ConcurrentBag<TagDomain>();
            // Tags are converted in parallel into a ConcurrentBag, so the returned list is not in
            // the order of the tags. Code that needs ordering must use Order, which carries orden.
            Parallel.ForEach(filteredTags, item => {
                // nombre must not be blank after trimming, since its first character is indexed
                // next.
                string tempName = item.nombre.Trim().ToLower();
                // SchemaProperty is the trimmed name in lowercase with only its first letter
                // upper. For example, " FechaPago" becomes "Fechapago", the form later lowercased
                // to read JSON properties.
                tempName = tempName[0].ToString().ToUpper() + tempName.Substring(1);
                // LoweredName lowercases the description, removes spaces and dots, then strips
                // acute accents. For example, "Núm. Operación" becomes "numoperacion".
                TagDomain nextTag = new TagDomain
                {
                    Name = item.nombre,
                    DataType = item.tipo,
                    Order = item.orden,
                    Description = item.descripcion,
                    Grouper = item.agrupador,
                    Visible = item.visible,
                    Sum = item.suma,
                    ADDID = item.idetiqueta,
                    SchemaProperty = tempName,
                    LoweredName = RemoveDiacritics(item.descripcion.ToLower().Replace(" ", "").Replace(".", ""))
                };
                tempNewList.Add(nextTag);
            });
            List<TagDomain> newList = tempNewList.ToList();

            // AllFields is a plain static List. The append runs after the parallel loop has
            // finished, on the calling thread.
            if (newList != null)
                TagDomain.AllFields.AddRange(newList);

            return newList;
        }

        /// <summary>
        /// Obtiene la respuesta en modo texto de los comprobantes
        /// </summary>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataDocumentByUUID(Guid addCompanyID, Guid uuid)
        {
            // Single-document queries always ask for page 1 with up to 300 rows; rows beyond that
            // are not fetched here.
            QuerySet querySetUUID = QueryBuilder.GetQueryByUUID(uuid);
            List<QuerySet> querySets = new List<QuerySet> { querySetUUID };
            List<TagDomain> fields = TagDomain.DocumentFields;
            // A new document-services object is created for each request from the current
            // ServerURL.
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta en modo texto de los comprobantes
        /// </summary>
        /// <param name="ADDCompanyID"></param>
        /// <param name="serie"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetDataDocumentBySeriesNumberType(Guid ADDCompanyID, string serie, string number, string type)
        {
            // VoucherTypeTranslator turns the type text into the VoucherType used in the query.
            VoucherType voucherType = VoucherTypeTranslator.ConvertFromEntryToVoucherType(type);
            List<QuerySet> querySets = QueryBuilder.GetQueryBySeriesNumberType(serie, number, voucherType);
            List<TagDomain> fields = TagDomain.DocumentFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(ADDCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los conceptos del comprobante con el uuid indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataDocumentConceptByUUID(Guid addCompanyID, Guid uuid)
        {
            QuerySet querySetUUID = QueryBuilder.GetQueryByUUID(uuid);
            List<QuerySet> querySets = new List<QuerySet> { querySetUUID };
            // Same UUID query as the document fetch, but asking for ConceptFields.
            List<TagDomain> fields = TagDomain.ConceptFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los conceptos del comprobante con el uuid indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataDocumentConceptByUUIDNoIDProd(Guid addCompanyID, Guid uuid, string noIdProd)
        {
            // The query builder narrows the concept query to one identification number within the
            // document.
            List<QuerySet> querySets = QueryBuilder.GetQueryByUUIDDocumentNoIdentificacionProd(uuid, noIdProd);
            List<TagDomain> fields = TagDomain.ConceptFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los conceptos del comprobante con la serie/folio indicada
        /// </summary>
        /// <param name="ADDCompanyID"></param>
        /// <param name="serie"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetDataDocumentConceptBySeriesNumberType(Guid ADDCompanyID, string serie, string number, string type)
        {
            VoucherType voucherType = VoucherTypeTranslator.ConvertFromEntryToVoucherType(type);
            // Series, number and voucher type form the query; the requested columns are
            // ConceptFields.
            List<QuerySet> querySets = QueryBuilder.GetQueryBySeriesNumberType(serie, number, voucherType);
            List<TagDomain> fields = TagDomain.ConceptFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(ADDCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los conceptos del comprobante con la serie/folio indicada
        /// </summary>
        /// <param name="ADDCompanyID"></param>
        /// <param name="serie"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetDataDocumentConceptBySeriesNumberTypeNoIDProd(Guid ADDCompanyID, string serie, string number, string type, string noIdProd)
        {
            VoucherType voucherType = VoucherTypeTranslator.ConvertFromEntryToVoucherType(type);
            // Adds the product identification number to the series query.
            List<QuerySet> querySets = QueryBuilder.GetQueryBySeriesNumberTypeNoIdProd(serie, number, voucherType, noIdProd);
            List<TagDomain> fields = TagDomain.ConceptFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(ADDCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene el json de impuestos del concepto con el uuid indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataConceptTaxByUUID(Guid addCompanyID, Guid uuid, string cantidad, string numidentificacion, string descripcion, string valorunitario, string importe, string claveprodserv, string claveunidad)
        {
            // The query finds the concept by all seven of its values, so the concept is matched by
            // what it contains.
            List<QuerySet> querySets = QueryBuilder.GetQueryByUUIDConceptKey(uuid, cantidad, numidentificacion, descripcion, valorunitario, importe, claveprodserv, claveunidad);
            List<TagDomain> fields = TagDomain.ConceptTaxFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene el json de impuestos del concepto con la serie/folio indicada
        /// </summary>
        /// <param name="ADDCompanyID"></param>
        /// <param name="serie"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetDataConceptTaxBySeriesNumberType(Guid ADDCompanyID, string serie, string number, string type, string cantidad, string numidentificacion, string descripcion, string valorunitario, string importe, string claveprodserv, string claveunidad)
        {
            VoucherType voucherType = VoucherTypeTranslator.ConvertFromEntryToVoucherType(type);
            // Series, number, voucher type and the seven concept values form the query, and the
            // requested columns are ConceptTaxFields.
            List<QuerySet> querySets = QueryBuilder.GetQueryBySeriesNumberTypeConceptKey(serie, number, voucherType, cantidad, numidentificacion, descripcion, valorunitario, importe, claveprodserv, claveunidad);
            List<TagDomain> fields = TagDomain.ConceptTaxFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(ADDCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la lista de comprobantes que son emitidas hacia la compañía indicada por su rfc.
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="rfc"></param>
        /// <param name="voucherType"></param>
        /// <returns></returns>
        private string GetDataDocumentByRFCReceiver(Guid addCompanyID, string rfc, string voucherType)
        {
            // The voucher type text is translated before the RFC query is built.
            VoucherType voucherTypeTag = VoucherTypeTranslator.ConvertFromEntryToVoucherType(voucherType);
            List<QuerySet> querySets = QueryBuilder.GetQueryByRFCReceiverVoucherType(rfc, voucherTypeTag);
            List<TagDomain> fields = TagDomain.DocumentFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los comprobantes dentro del rango de fechas indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Filters"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <returns></returns>
        private string GetDataDocumentByDates(Guid addCompanyID, DateTime DateStart, DateTime DateEnd, List<Filter> Filters, string pageNumber, string itemsPerPage)
        {
            // The two dates go into a DateRangeFilter. Empty strings are passed for the
            // product-service bounds.
            DateRangeFilter dateRangeFilter = new DateRangeFilter { InitialDate = DateStart, FinalDate = DateEnd };
            List<QuerySet> querySets = QueryBuilder.GetQueryByDateRangeFilters(dateRangeFilter, Filters, string.Empty, string.Empty);
            List<TagDomain> fields = TagDomain.DocumentFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los comprobantes dentro del rango de fechas indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Filters"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <returns></returns>
        private string GetDataConceptByDates(Guid addCompanyID, DateTime DateStart, DateTime DateEnd, List<Filter> Filters, string ProdServIni, string ProdServFin, string pageNumber, string itemsPerPage)
        {
            DateRangeFilter dateRangeFilter = new DateRangeFilter { InitialDate = DateStart, FinalDate = DateEnd };
            // ProdServIni and ProdServFin are passed to the query builder as bounds, and the page
            // values come from the caller.
            List<QuerySet> querySets = QueryBuilder.GetQueryByDateRangeFilters(dateRangeFilter, Filters, ProdServIni, ProdServFin);
            List<TagDomain> fields = TagDomain.ConceptFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los comprobantes dentro del rango de fechas indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Filters"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <returns></returns>
        private string GetDataConceptTaxByDates(Guid addCompanyID, DateTime DateStart, DateTime DateEnd, List<Filter> Filters, string ProdServIni, string ProdServFin, string pageNumber, string itemsPerPage)
        {
            DateRangeFilter dateRangeFilter = new DateRangeFilter { InitialDate = DateStart, FinalDate = DateEnd };
            List<QuerySet> querySets = QueryBuilder.GetQueryByDateRangeFilters(dateRangeFilter, Filters, ProdServIni, ProdServFin);
            // Same date query as the concept fetch, but asking for ConceptTaxFields.
            List<TagDomain> fields = TagDomain.ConceptTaxFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los comprobantes dentro del rango de fechas indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Filters"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <returns></returns>
        private string GetDataLocalTaxByDates(Guid addCompanyID, DateTime DateStart, DateTime DateEnd, List<Filter> Filters, string ProdServIni, string ProdServFin, string pageNumber, string itemsPerPage)
        {
            DateRangeFilter dateRangeFilter = new DateRangeFilter { InitialDate = DateStart, FinalDate = DateEnd };
            List<QuerySet> querySets = QueryBuilder.GetQueryByDateRangeFilters(dateRangeFilter, Filters, ProdServIni, ProdServFin);
            // Same date query, asking for LocalTaxFields.
            List<TagDomain> fields = TagDomain.LocalTaxFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta del impueso del comprobante de uuid
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataLocalTaxByUUID(Guid addCompanyID, Guid uuid)
        {
            QuerySet querySetUUID = QueryBuilder.GetQueryByUUID(uuid);
            List<QuerySet> querySets = new List<QuerySet> { querySetUUID };
            // Same UUID query, asking for LocalTaxFields.
            List<TagDomain> fields = TagDomain.LocalTaxFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los impesotso del comprobante de serie folio
        /// </summary>
        /// <param name="ADDCompanyID"></param>
        /// <param name="serie"></param>
        /// <param name="number"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetDataLocalTaxBySeriesNumberType(Guid ADDCompanyID, string serie, string number, string type)
        {
            VoucherType voucherType = VoucherTypeTranslator.ConvertFromEntryToVoucherType(type);
            // Series, number and voucher type form the query, and the requested columns are
            // LocalTaxFields.
            List<QuerySet> querySets = QueryBuilder.GetQueryBySeriesNumberType(serie, number, voucherType);
            List<TagDomain> fields = TagDomain.LocalTaxFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(ADDCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }
        /// <summary>
        /// Solicita el json de respuesta a los servicios ADD con respecto al filtro de documentos
        /// </summary>
        /// <param name="filterWindowModel"><see cref="FilterDocumentModel" /> Filtro de documentos ADD original</param>
        /// <returns><see cref="string" /> Respuesta en modo texto del servicio</returns> 
        private string GetDataDocumentByFilterWindow(FilterDocumentModel filterWindowModel, List<TagDomain> documentFields, string pageNumber, string itemsPerPage)
        {
            // The VoucherType on the filter model is translated before the query is built from the
            // whole model.
            VoucherType voucherTypeTag = VoucherTypeTranslator.ConvertFromEntryToVoucherType(filterWindowModel.VoucherType);
            List<QuerySet> querySets = QueryBuilder.GetQueryByFileterWindow(filterWindowModel, voucherTypeTag);
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            // This path calls GetMedatadaDocumentSync and sends the caller's resolved fields
            // rather than a fixed TagDomain list.
            var info = docHelper.GetMedatadaDocumentSync(filterWindowModel.CompanyID, documentFields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);

            return info;
        }

        private List<JournalEntry> GetJournalEntryDataByFilterWindow(JournalEntryFilterWindowModel filterWindowModel, List<TagDomain> documentFields, string pageNumber, string itemsPerPage)
        {
            // Services are built fresh on each call over the legacy providers. The session from
            // GetLogin is needed both to open the company under the alias from
            // AddOpenCompaniesManager and to run the query, so these three calls must stay in this
            // order.
            ILoginService loginService = new LoginService(new ContpaqLegacySessionProvider());
            ICompanyService companyService = new CompanyService(new ContpaqLegacyCompanyProvider());
            IJournalEntryTypeService journalEntryTypeService = new JournalEntryTypeService(new ContpaqLegacyJournalEntryTypeProvider());
            IJournalEntryService journalEntryService = new JournalEntryService(new ContpaqLegacyJournalEntryProvider());
            AccountingManager journalEntryManager = new AccountingManager(loginService, companyService, journalEntryTypeService, journalEntryService);
            Schema.Session lSession = journalEntryManager.GetLogin();
            journalEntryManager.OpenCompany(lSession, AddOpenCompaniesManager.GetAlias());
            return journalEntryManager.GetJournalEntry(lSession, filterWindowModel);
        }

        private List<JournalEntryMovement> GetJournalEntryMovementDataByFilterWindow(JournalEntryMovementFilterWindowModel filterWindowModel, List<TagDomain> documentFields, string pageNumber, string itemsPerPage)
        {
            // Same login, open-company and query order as the journal-entry helper, ending in the
            // movement query.
            ILoginService loginService = new LoginService(new ContpaqLegacySessionProvider());
            ICompanyService companyService = new CompanyService(new ContpaqLegacyCompanyProvider());
            IJournalEntryTypeService journalEntryTypeService = new JournalEntryTypeService(new ContpaqLegacyJournalEntryTypeProvider());
            IJournalEntryService journalEntryService = new JournalEntryService(new ContpaqLegacyJournalEntryProvider());
            AccountingManager journalEntryMovementManager = new AccountingManager(loginService, companyService, journalEntryTypeService, journalEntryService);
            Schema.Session lSession = journalEntryMovementManager.GetLogin();
            journalEntryMovementManager.OpenCompany(lSession, AddOpenCompaniesManager.GetAlias());
            return journalEntryMovementManager.GetJournalEntryMovement(lSession, filterWindowModel);
        }
        /// <summary>
        /// Cobtiene la respuesta a los datos del complmento de pago
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataPaymentComplementByUUID(Guid addCompanyID, Guid uuid)
        {
            QuerySet querySetUUID = QueryBuilder.GetQueryByUUID(uuid);
            List<QuerySet> querySets = new List<QuerySet> { querySetUUID };
            // Asks for PaymentComplementFields of the document with this UUID, page 1 with up to
            // 300 rows.
            List<TagDomain> fields = TagDomain.PaymentComplementFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Cobtiene la respuesta a los datos del documento asociado al pago
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataPaymentAsocDocByUUID(Guid addCompanyID, Guid uuid, string fechaPago, string numeroOperacion, string monto, string formaPago, string cuentaBen, string cuentaOrd)
        {
            // The payment is found by the UUID and the six payment values, and related-document
            // fields are requested.
            List<QuerySet> querySets = QueryBuilder.GetQueryByUUIDPaymentComplementKey(uuid, fechaPago, numeroOperacion, monto, formaPago, cuentaBen, cuentaOrd);
            List<TagDomain> fields = TagDomain.PaymentAsocDocFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Cobtiene la respuesta a los datos del impuesto
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="uuid"></param>
        /// <returns></returns>
        private string GetDataPaymentAsocDocTaxByUUID(Guid addCompanyID, Guid uuid, string fechaPago, string numeroOperacion, string monto, string formaPago, string cuentaBen, string cuentaOrd)
        {
            List<QuerySet> querySets = QueryBuilder.GetQueryByUUIDPaymentComplementKey(uuid, fechaPago, numeroOperacion, monto, formaPago, cuentaBen, cuentaOrd);
            // Same payment filter as the related-document fetch, asking for
            // PaymentAsocDocTaxFields.
            List<TagDomain> fields = TagDomain.PaymentAsocDocTaxFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, initialPageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// metodo para obtener la colección de documentos bancarios por filtro
        /// </summary>
        /// <param name="filterWindowModel"></param>
        /// <param name="documentFields"></param>
        /// <returns></returns>
        private List<BankDocument> GetBankDocumentDataByFilterWindow(BankDocumentFilterWindowModel filterWindowModel, List<TagDomain> documentFields)
        {
            // Builds the banking services fresh, logs in, opens the company under the alias from
            // AddOpenCompaniesManager and then queries, in that order.
            ILoginService loginService = new LoginService(new ContpaqLegacySessionProvider());
            ICompanyService companyService = new CompanyService(new ContpaqLegacyCompanyProvider());
            IBankDocumentService bankDocumentService = new BankDocumentService(new ContpaqLegacyBankDocumentProvider());
            BankingManager bankDocumentManager = new BankingManager(loginService, companyService, bankDocumentService);
            Schema.Session lSession = bankDocumentManager.GetLogin();
            bankDocumentManager.OpenCompany(lSession, AddOpenCompaniesManager.GetAlias());
            return bankDocumentManager.GetBankDocument(lSession, filterWindowModel);
        }

        /// <summary>
        /// Obtiene la respuesta de los comprobantes dentro del rango de fechas indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Filters"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <returns></returns>
        private string GetDataPaymentByDates(Guid addCompanyID, DateTime DateStart, DateTime DateEnd, List<Filter> Filters, string pageNumber, string itemsPerPage, TagDomain field)
        {
            DateRangeFilter dateRangeFilter = new DateRangeFilter { InitialDate = DateStart, FinalDate = DateEnd };
            List<QuerySet> querySets = QueryBuilder.GetQueryByPaymentDateRangeFilters(dateRangeFilter, Filters, string.Empty, string.Empty);
            // Only the summed field is asked, as in GetSumGeneral: a related-document column would give one row per
            // related document and count each payment's amount once for each of them.
            List<TagDomain> fields = new List<TagDomain> { field };
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Obtiene la respuesta de los comprobantes dentro del rango de fechas indicado
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="Filters"></param>
        /// <param name="pageNumber"></param>
        /// <param name="itemsPerPage"></param>
        /// <returns></returns>
        private string GetDataPaymentByDatesUUID(Guid addCompanyID, Guid UUID, DateTime DateStart, DateTime DateEnd, List<Filter> Filters, string pageNumber, string itemsPerPage)
        {
            // When DateEnd equals the first fixed date, parsed with the current culture, the range
            // ends at the second, later fixed date instead. Any other DateEnd is used as given.
            DateRangeFilter dateRangeFilter = new DateRangeFilter { InitialDate = DateStart, FinalDate = DateEnd == Convert.ToDateTime("1899/12/30") ? Convert.ToDateTime("2500/12/31") : DateEnd };
            List<QuerySet> querySets = QueryBuilder.GetQueryByPaymentDateRangeFiltersUUID(UUID, dateRangeFilter, Filters, string.Empty, string.Empty);
            // Asks for related-document fields, filtered by UUID, the date range and Filters.
            List<TagDomain> fields = TagDomain.PaymentAsocDocFields;
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyID, fields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        #region Reports - General Filters

        /// <summary>
        /// Builds the query from specificFilters plus an optional second filter list and returns
        /// the raw reply text. The page size is always itemsPerPage.
        /// </summary>
        private string GetDataByGeneralFilter(List<Filter> specificFilters, List<Filter> filters, Guid addCompanyId, string pageNumber, List<TagDomain> documentFields)
        {
            List<QuerySet> querySets = QueryBuilder.GetQueryGeneralSets(specificFilters, filters);
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(addCompanyId, documentFields, querySets, pageNumber, itemsPerPage, ADDocumentType.document);
            return responseText;
        }

        /// <summary>
        /// Fetches one page for the printing loop. On page 1 only, it prints the column header with
        /// the total row count, or 0 when no response object was read.
        /// </summary>
        private GetMetadataGenericResponse GetDataByGeneralFilterAndPrint(AddQueryInfoRequest request, int pageNumber)
        {
            List<QuerySet> querySets = QueryBuilder.GetQueryGeneralSets(request.SpecificFilters, request.Filters);
            var docHelper = DocumentServicesFactory.CreateDocumentServices(this.ServerURL);
            string responseText = docHelper.GetMedatadaDocument(request.AddCompanyId, request.DocumentFields, querySets, pageNumber.ToString(), itemsPerPage, ADDocumentType.document);

            var apiResponse = JsonConvert.DeserializeObject<GetMetadataGenericResponse>(responseText);

            // The header is printed once, before the first page's rows are printed by the caller.
            if (pageNumber == 1)
            {
                if (apiResponse == null)
                {
                    request.Printer.PrintColumns(request.Columns, request.DocumentFields, 0);
                }
                else
                {
                    request.Printer.PrintColumns(request.Columns, request.DocumentFields, apiResponse.TotalItems);
                }
            }

            // A blank reply returns null, which ends the caller's while loop.
            if (string.IsNullOrWhiteSpace(responseText))
                return null;
            else
                return apiResponse;
        }

        #endregion

        #endregion
        /// <summary>
        /// Returns only the first page, up to 300 rows. It returns null, not an empty list, for a
        /// blank reply or when there are no rows.
        /// </summary>
        public List<JObject> GetDataInGeneral(List<Filter> specificFilters, Guid addCompanyId, List<TagDomain> documentFields)
        {
            string response = GetDataByGeneralFilter(specificFilters, null, addCompanyId, initialPageNumber, documentFields);
            if (string.IsNullOrWhiteSpace(response))
                return null;

            GetMetadataGenericResponse apiResponse = JsonConvert.DeserializeObject<GetMetadataGenericResponse>(response);
            List<JObject> documents = apiResponse.Data;
            if (!documents.Any())
                return null;
            return documents;
        }

        /// <summary>
        /// Sends the same first request as GetDataInGeneral, then reads further pages until the row
        /// count reaches TotalItems.
        /// </summary>
        public List<JObject> GetAllDataInGeneral(List<Filter> specificFilters, Guid addCompanyId, List<TagDomain> documentFields)
        {
            string response = GetDataByGeneralFilter(specificFilters, null, addCompanyId, initialPageNumber, documentFields);
            if (string.IsNullOrWhiteSpace(response))
                return null;

            GetMetadataGenericResponse apiResponse = JsonConvert.DeserializeObject<GetMetadataGenericResponse>(response);
            List<JObject> documents = apiResponse.Data;

            if (!documents.Any())
                return null;

            // The counter starts at 1 and is incremented before each further request, so the
            // second request asks for page 2.
            int pageNumber = int.Parse(initialPageNumber);
            while (documents.Count < apiResponse.TotalItems)
            {
                pageNumber++;
                string nextResponse = GetDataByGeneralFilter(specificFilters, null, addCompanyId, pageNumber.ToString(), documentFields);
                // An empty page gives null, as an empty first page does, since the rows are incomplete.
                if (string.IsNullOrEmpty(nextResponse))
                    return null;
                GetMetadataGenericResponse nextGenericResponse = JsonConvert.DeserializeObject<GetMetadataGenericResponse>(nextResponse);
                // TotalItems is taken from the first reply only.
                documents.AddRange(nextGenericResponse.Data);
            }

            return documents;
        }


        /// <summary>
        /// Collects one row of documentFields values for each distinct value of distinctTag. Rows
        /// are returned in the order in which the values are found.
        /// </summary>
        public List<List<string>> GetDistinctDataInGeneral(List<Filter> specificFilters, Guid addCompanyId, List<TagDomain> documentFields, TagDomain distinctTag)
        {
            int pageNumber = int.Parse(initialPageNumber);
            List<List<string>> results = new List<List<string>>();
            // Grows with every distinct value found and is sent back as the filter's MultipleValue
            // on each pass.
            List<string> tempKey = new List<string>();

            // pageNumber never changes, so one pass differs from the next only through tempKey.
            // The loop ends only when a reply is blank or has no rows.
            while (true)
            {
                string response = GetDataByGeneralFilter(specificFilters, new List<Filter> { new Filter { Tag = distinctTag, MultipleValue = tempKey, O = 3, I = 1 } }, addCompanyId, pageNumber.ToString(), documentFields);
                if (string.IsNullOrWhiteSpace(response))
                    return results;

                GetMetadataGenericResponse apiResponse = JsonConvert.DeserializeObject<GetMetadataGenericResponse>(response);
                List<JObject> documents = apiResponse.Data;

                if (!documents.Any())
                {
                    return results;
                }

                // Values are read as text from the property named by distinctTag's SchemaProperty
                // in lowercase, then made distinct and sorted with the default string comparer.
                List<string> uniqueKeys = documents.Select(x => (x[distinctTag.SchemaProperty.ToLower()]).ToString()).Distinct().OrderBy(y => y).ToList();

                foreach (string item in uniqueKeys)
                {
                    tempKey.Add(item);
                    // For each value only the first row that carries it is used; other rows with
                    // the same value are left out.
                    JObject jDocument = documents.Where(x => (x[distinctTag.SchemaProperty.ToLower()]).ToString() == item).First();
                    List<string> tempResult = new List<string>();
                    foreach (var field in documentFields)
                    {
                        // Cells follow documentFields order, each read from the lowercase
                        // SchemaProperty key.
                        tempResult.Add((jDocument[field.SchemaProperty.ToLower()]).ToString());
                    }
                    results.Add(tempResult);
                }
            }
        }

        /// <summary>
        /// Streams every page to request.Printer, then calls Finish once the loop ends, including
        /// when no page had rows.
        /// </summary>
        public void GetAllDataInGeneralWithPrinter(AddQueryInfoRequest request)
        {
            int itemsRead = -1;
            int itemsTotal = 0;

            int pageNumber = int.Parse(initialPageNumber);

            GetMetadataGenericResponse response = null;
            // The fetch runs before the count test, so each pass first requests page pageNumber
            // and then checks whether to go on. itemsRead counts rows read so far and
            // itemsTotal holds the service total. They start at -1 and 0 so that the
            // first pass always enters. Example with 650 rows: after the pages give 300, 300 and
            // 50 rows, the counts are 300/650, 600/650 and 650/650. The fourth pass's request is
            // still made before 650 < 650 ends the loop.
            while ((response = GetDataByGeneralFilterAndPrint(request, pageNumber)) != null && itemsRead < itemsTotal)
            {
                // Rows of the page that was just fetched.
                List<JObject> documents = response.Data;

                // A page with no rows stops the loop even when the counts do not yet match.
                if (documents == null || !documents.Any())
                    break;


                // On the first page itemsRead is -1 and is replaced by that page's row count; each
                // later page adds its count.
                itemsRead = (documents.Count + (itemsRead == -1 ? 0 : itemsRead));
                // TotalItems is refreshed from every page, so the loop follows the latest total
                // the service reports.
                itemsTotal = response.TotalItems;
                pageNumber++;

                List<object[]> valuesToPrint = new List<object[]>();
                foreach (JObject doc in documents)
                {
                    // One cell for each requested field, in DocumentFields order.
                    object[] jArrayDoc = new object[request.DocumentFields.Count];

                    for (int i = 0; i < request.DocumentFields.Count; i++)
                    {
                        // A field missing from the row stays null. Otherwise its text is converted
                        // by StringUtilities.ConvertResultType, using the tag of that field.
                        jArrayDoc[i] = (doc[request.DocumentFields.ElementAt(i).SchemaProperty.ToLower()]) == null ? null : StringUtilities.ConvertResultType((doc[request.DocumentFields.ElementAt(i).SchemaProperty.ToLower()]).ToString(), request.DocumentFields[i]);
                    }

                    valuesToPrint.Add(jArrayDoc);
                }

                // Each page is printed as soon as it is read, so rows are not kept from one page
                // to the next.
                request.Printer.Print(valuesToPrint, false);
            }

            // Finish runs after the last page, or right away when the first fetch returns null.
            request.Printer.Finish();
        }

        /// <summary>
        /// Obtiene la suma del campo indicado con los filtros generales, siempre que sea numerico.
        /// </summary>
        /// <param name="mainField"></param>
        /// <param name="specificFilters"></param>
        /// <param name="filters"></param>
        /// <param name="addCompanyId"></param>
        /// <param name="documentFields"></param>
        /// <returns></returns>
        public string GetSumGeneral(TagDomain mainField, List<Filter> specificFilters, List<Filter> filters, Guid addCompanyId, List<TagDomain> documentFields)
        {
            try
            {
                // The same specificFilters and filters are sent for every page.
                string response = GetDataByGeneralFilter(specificFilters, filters, addCompanyId, initialPageNumber, documentFields);
                if (string.IsNullOrWhiteSpace(response))
                    return "0";
                
                GetMetadataGenericResponse apiResponse = JsonConvert.DeserializeObject<GetMetadataGenericResponse>(response);
                List<JObject> documents = apiResponse.Data;

                // An empty first page gives "0".
                if (!documents.Any())
                    return "0";

                int pageNumber = int.Parse(initialPageNumber);
                while (documents.Count < apiResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataByGeneralFilter(specificFilters, filters, addCompanyId, pageNumber.ToString(), documentFields);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        // A blank later page returns "0" rather than a sum over only the pages
                        // read.
                        return "0";
                    }
                    GetMetadataGenericResponse nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataGenericResponse>(nextResponse);
                    documents.AddRange(nextMetadataResponse.Data);
                }
                // Each row is a JObject read through GetDataFromInvoiceDynamic; values that do not
                // parse add 0.
                double sumValue = documents.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoiceDynamic(x, mainField), out v) ? v : 0; });

                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
            catch (Exception ex)
            {
                // Unlike the other sum methods, any exception is caught here, so a failure in
                // paging or deserializing also comes back as a message string.
                return ex.Message;
            }
        }

        /// <summary>
        /// Gets the sum of periodo de nomina.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        public string GetSumTotalNomPeriod(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Same date query, DocumentFields, paging and summing as GetSumTotalDocuments.
                string response = GetDataDocumentByDates(addCompanyID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                GetMetadataResponse metaResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(response);
                List<Global> invoiceList = metaResponse.Data;
                if (!invoiceList.Any())
                {
                    return total;
                }

                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataDocumentByDates(addCompanyID, DateStart, DateEnd, Filters, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponse nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // Values that do not parse add 0; the result is formatted with the current
                // culture.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoice(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Gets the sum of fecha de pago en la nomina.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        public string GetSumTotalNomFechaPago(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters, string ProdServIni, string ProdServFin)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Concept rows by date and product-service range, summed per concept line as in
                // GetSumTotalConcepts.
                string response = GetDataConceptByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                GetMetadataResponseConcept metaResponse = JsonConvert.DeserializeObject<GetMetadataResponseConcept>(response);
                List<InvoiceConcept> invoiceList = metaResponse.Data;

                if (!invoiceList.Any())
                {
                    return total;
                }
                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataConceptByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponseConcept nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponseConcept>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // One value per concept line; text that does not parse adds 0.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoiceConcept(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Gets the sum of periodo de nomina del rubro de pago de deducciones y otros pagos.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        public string GetSumTotalPdoPeriod(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters, string ProdServIni, string ProdServFin)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Concept-tax rows by date and product-service range, paged and summed as in
                // GetSumTotalConceptsTax.
                string response = GetDataConceptTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                GetMetadataResponseConceptTax metaResponse = JsonConvert.DeserializeObject<GetMetadataResponseConceptTax>(response);
                List<InvoiceConceptTax> invoiceList = metaResponse.Data;

                if (!invoiceList.Any())
                {
                    return total;
                }
                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataConceptTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponseConceptTax nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponseConceptTax>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // One value per tax entry; text that does not parse adds 0.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoiceConceptTax(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Gets the sum of the impuestos del periodo de nomina.
        /// </summary>
        /// <param name="field"></param>
        /// <param name="DateStart"></param>
        /// <param name="DateEnd"></param>
        /// <param name="addCompanyID"></param>
        /// <param name="Filters"></param>
        /// <returns></returns>
        public string GetSumTotalPdoFechaPago(TagDomain field, DateTime DateStart, DateTime DateEnd, Guid addCompanyID, List<Filter> Filters, string ProdServIni, string ProdServFin)
        {
            try
            {
                string total = "0";
                short pageNumber = Convert.ToInt16(initialPageNumber);
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Same concept-tax request as GetSumTotalPdoPeriod.
                string response = GetDataConceptTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                if (string.IsNullOrEmpty(response))
                {
                    return total;
                }
                // The query asks for ConceptTaxFields, so the response is read as concept-tax
                // entries and summed with GetDataFromInvoiceConceptTax.
                GetMetadataResponseConceptTax metaResponse = JsonConvert.DeserializeObject<GetMetadataResponseConceptTax>(response);
                List<InvoiceConceptTax> invoiceList = metaResponse.Data;

                if (!invoiceList.Any())
                {
                    return total;
                }
                while (invoiceList.Count < metaResponse.TotalItems)
                {
                    pageNumber++;
                    string nextResponse = GetDataConceptTaxByDates(addCompanyID, DateStart, DateEnd, Filters, ProdServIni, ProdServFin, pageNumber.ToString(), itemsPerPage);
                    if (string.IsNullOrEmpty(nextResponse))
                    {
                        return total;
                    }
                    GetMetadataResponseConceptTax nextMetadataResponse = JsonConvert.DeserializeObject<GetMetadataResponseConceptTax>(nextResponse);
                    invoiceList.AddRange(nextMetadataResponse.Data);
                }
                // One value per tax entry; text that does not parse adds 0.
                double sumValue = invoiceList.Sum(x => { double v; return Double.TryParse(DataSolver.GetDataFromInvoiceConceptTax(x, field), out v) ? v : 0; });
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Gets the clave sat from api from nomina.
        /// </summary>
        /// <param name="addCompanyID"></param>
        /// <param name="rfcReceptor"></param>
        /// <param name="voucherType"></param>
        /// <returns></returns>
        public string GetSumTotalClaveSatFechaPago(Guid addCompanyID, string rfcReceptor, string voucherType)
        {
            try
            {
                GuidValidator.ValidateGuid(addCompanyID, "Id compañia");
                // Same request and sum as GetSumTotalDocumentsByRFCReciever: receiver RFC and
                // voucher type, first page only.
                string response = GetDataDocumentByRFCReceiver(addCompanyID, rfcReceptor, voucherType);
                if (string.IsNullOrEmpty(response))
                {
                    // A blank reply is returned as it is, so the caller may get null or an empty
                    // string.
                    return response;
                }
                GetMetadataResponse metaResponse = JsonConvert.DeserializeObject<GetMetadataResponse>(response);
                List<Global> invoiceList = metaResponse.Data;
                if (!invoiceList.Any())
                {
                    return "";
                }

                // Totals are summed as decimal straight from the Total property.
                decimal sumValue = invoiceList.Sum(x => Convert.ToDecimal(x.Total));
                return sumValue.ToString();
            }
            catch (ArgumentException ex)
            {
                return ex.Message;
            }
        }
    }
}
