/*
 * Builds, once per process, a shared set of defaults for querying journal entries and their
 * movements. These defaults are the company account mask, the journal entry types, fixed choice
 * lists, a default date range and the selectable fields for each document type. The static
 * constructor wires legacy providers into services and hands them to a JournalAndMovements
 * instance. It then reads the mask and types from that instance before filling the fixed lists.
 * Because this runs in the type initializer, the first access to any property triggers the
 * provider calls. An exception there makes every later access to the class fail as well.
 */
using MiraRio.Schema;
using MiraRio.Schema.Framework.Interfaces;
using System;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public static class JournalAndMovementsConfiguration
    {
        #region Properties
        /// <summary>
        /// Private, so only this class can use it; it is the source of the mask and the journal
        /// types.
        /// </summary>
        private static JournalAndMovements _logic;
        public static string CompanyAccountMask { get; private set; }
        /// <summary>
        /// The setters are private, but the lists themselves can still be changed by any caller,
        /// and the change is then seen by every reader.
        /// </summary>
        public static List<string> DocumentTypes { get; private set; }
        public static List<JournalEntryType> JournalTypes { get; private set; }
        public static List<string> AccountTypes { get; private set; }
        public static List<string> BankAccounts { get; private set; }
        public static List<string> DocumentFrom { get; private set; }
        public static DateTime InitialDate { get; private set; }
        public static DateTime EndDate { get; private set; }
        public static List<AvailableField> AvailableFields { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Order matters here: each service needs its provider, _logic needs all four services, and
        /// the mask and journal types can only be read after _logic exists.
        /// </summary>
        static JournalAndMovementsConfiguration()
        {
            //Start variables required to get static journal and movements items
            var sessionProvider = new ContpaqLegacySessionProvider();
            ILoginService loginService = new LoginService(sessionProvider);
            var companyProvider = new ContpaqLegacyCompanyProvider();
            ICompanyService companyService = new CompanyService(companyProvider);
            var journalTypeProvider = new ContpaqLegacyJournalEntryTypeProvider();
            IJournalEntryTypeService journalEntryTypeService = new JournalEntryTypeService(journalTypeProvider);
            var journalProvider = new ContpaqLegacyJournalEntryProvider();
            IJournalEntryService journalEntryService = new JournalEntryService(journalProvider);
            // The mask read just below has every 'X' turned into '0', so a mask of "XXX-XX" would
            // be stored as "000-00".
            _logic = new JournalAndMovements(
                loginService,
                companyService,
                journalEntryTypeService,
                journalEntryService);
            //Define static journal and movements properties
            CompanyAccountMask = _logic.GetCompanyAccountMask().Replace('X', '0');
            JournalTypes = _logic.GetJournalTypes();
            // These names are the values the field loop below iterates over, so only entries in
            // this list produce AvailableField items.
            DocumentTypes = new List<string>() {"Póliza","Movimientos póliza"};
            AccountTypes = new List<string>() { "Activo Deudora","Activo Acreedora", "Pasivo Deudora", "Pasivo Acreedora",
                                                "Capital Deudora", "Capital Acreedora", "Resultados Deudora", "Resultados Acreedora",
                                                "Estadística Deudora", "Estadística Acreedora", "Orden Deudora", "Orden Acreedora","Algunas" };
            BankAccounts = new List<string>() { "Todas" };
            DocumentFrom = new List<string>() { "Cheques", "Egresos", "Ingresos", "Depósitos"};
            // The default range runs from two months before today to today, both at midnight;
            // AddMonths clamps the day, so the 31st maps to the last day of a shorter month.
            InitialDate = DateTime.Now.Date.AddMonths(-2);
            EndDate = DateTime.Now.Date;
            AvailableFields = new List<AvailableField>();
            // Fields are appended per document type in a fixed order, all sharing one list and
            // distinguished by DocumentType.
            foreach(string documentType in DocumentTypes)
            {
                switch (documentType)
                {
                    case "Póliza":
                        // Order is a zero-padded three-digit string, so ordinal sorting keeps
                        // "002" before "010" as long as values stay below 1000.
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Fecha", Order = "001" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Tipo de póliza", Order = "002" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Folio", Order = "003" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "UUID relacionado póliza", Order = "004" });
                        break;
                    case "Movimientos póliza":
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Fecha", Order = "001" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Tipo de póliza", Order = "002" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Folio", Order = "003" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Número movimiento", Order = "004" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Cuenta", Order = "005" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "UUID relacionado movimiento", Order = "006" });
                        break;
                    case "Documento bancario":
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Fecha", Order = "001" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Cuenta bancaria", Order = "002" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Documento de", Order = "003" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Tipo documento", Order = "004" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "Folio", Order = "005" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "GUID documento", Order = "006" });
                        AvailableFields.Add(new AvailableField() { DocumentType = documentType, DocumentField = "UUID relacionado", Order = "007" });
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// A plain record of public fields with no validation; Order is text, not a number.
    /// </summary>
    public class AvailableField
    {
        #region Propierties and fields
        public string DocumentType;
        public string DocumentField;
        public string Order;
        #endregion
    }

    /// <summary>
    /// Groups the inputs of one query: two filter lists, a company id, the document fields, the
    /// columns and the Excel printer that receives the output.
    /// </summary>
    public class AddQueryInfoRequest
    {
        public List<Filter> SpecificFilters { get; set; }
        public List<Filter> Filters { get; set; }
        public Guid AddCompanyId { get; set; }
        public List<MiraRio.Schema.TagDomain> DocumentFields { get; set; }
        public IExcelPrinter Printer { get; set; }
        public List<string> Columns { get; set; }
    }
}
