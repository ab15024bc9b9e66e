/*
 * Holds field catalogs that map Spanish field labels to schema property names, plus lookup helpers
 * over them. Each catalog is a static List<TagDomain> shared by every caller: some are filled by
 * initializers, some start empty, and the rest stay null until assigned. The static constructor
 * merges the four commercial catalogs into CommercialAllFields after the property initializers
 * have run. ConvertFromEntry normalizes free text and matches it against LoweredName, while
 * GetByName matches Name exactly. The constant classes below supply Name strings for GetByName.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;

namespace MiraRio.Schema
{
    /// <summary>
    /// One catalog entry. Name is the label, SchemaProperty is the property it binds to, and
    /// LoweredName is the normalized key that ConvertFromEntry compares against.
    /// </summary>
    public class TagDomain
    {
        public int ADDID { get; set; }
        public string Description { get; set; }
        public string Grouper { get; set; }
        public bool Visible { get; set; }
        public bool Sum { get; set; }
        /// <summary>
        /// ConvertFromEntry compares this with ordinal equality against input that is lowercased
        /// and stripped of spaces, dots and acute vowels. A value containing any of those therefore
        /// never matches. In the commercial catalogs it is not derived from Name at all, e.g.
        /// "cfolio" for "Folio".
        /// </summary>
        public string LoweredName { get; set; }
        /// <summary>
        /// This is the exact key for GetByName and the value that ConvertToADD de-duplicates, so it
        /// is case- and accent-sensitive.
        /// </summary>
        public string Name { get; set; }
        public string SchemaProperty { get; set; }
        /// <summary>
        /// ConvertFromEntry and GetByName do not read this list. Every entry initialized here holds
        /// exactly one synonym.
        /// </summary>
        public List<string> Synonims { get; set; }
        public string DataType { get; set; }
        public string Order { get; set; }
        public string Favorite { get; set; }
        /// <summary>
        /// This is set only on some commercial entries, e.g. "documentos" on Folio, and is null
        /// everywhere else.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// There is no initializer, so this is null until assigned. Passing it to ConvertToADD,
        /// ConvertFromEntry or GetByName before then throws ArgumentNullException from LINQ.
        /// </summary>
        public static List<TagDomain> AllFields { get; set; }

        /// <summary>
        /// The catalogs from here through LocalTaxSumFields start as empty lists. Lookups on them
        /// return null instead of throwing until entries are added.
        /// </summary>
        public static List<TagDomain> DocumentFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> ConceptFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> DocumentTaxFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> ConceptTaxFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> DocumentSumFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> ConceptSumFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> ConceptTaxSumFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> PaymentAsocDocTaxSumFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> LocalTaxFields { get; set; } = new List<TagDomain>();

        public static List<TagDomain> LocalTaxSumFields { get; set; } = new List<TagDomain>();

        /// <summary>
        /// The catalogs from here through RelatedCfdiFields have no initializer and stay null until
        /// assigned, so any lookup on them throws first.
        /// </summary>
        public static List<TagDomain> PaymentFields { get; set; }

        public static List<TagDomain> PaymentComplementFields { get; set; }

        public static List<TagDomain> PaymentAsocDocFields { get; set; }

        public static List<TagDomain> PaymentAsocDocTaxFields { get; set; }

        public static List<TagDomain> PaymentComplementSumFields { get; set; }

        public static List<TagDomain> PaymentAsocDocSumFields { get; set; }

        public static List<TagDomain> RelatedCfdiFields { get; set; }

        /// <summary>
        /// Journal header labels whose SchemaProperty values name header properties. The last
        /// entry's LoweredName carries a "poliza" suffix. As a result, ConvertFromEntry("UUID
        /// relacionado", JournalFields) returns null, while "UUID relacionado póliza" normalizes to
        /// "uuidrelacionadopoliza" and matches.
        /// </summary>
        public static List<TagDomain> JournalFields { get; set; } = new List<TagDomain>()
        {
            new TagDomain { Name = "Fecha", SchemaProperty = "Date", LoweredName = "fecha", Synonims = new List<string>(){"Fecha" } },
            new TagDomain { Name = "Tipo de póliza", SchemaProperty = "Type", LoweredName = "tipodepoliza", Synonims = new List<string>(){"Tipo de póliza" } },
            new TagDomain { Name = "Folio", SchemaProperty = "Number", LoweredName = "folio", Synonims = new List<string>(){"Folio" } },
            new TagDomain { Name = "Guid póliza", SchemaProperty = "Guid", LoweredName = "guidpoliza", Synonims = new List<string>(){"Guid póliza" } },
            new TagDomain { Name = "UUID relacionado", SchemaProperty = "UUIDReferences", LoweredName = "uuidrelacionadopoliza", Synonims = new List<string>(){"UUID relacionado póliza" } }
        };

        /// <summary>
        /// These are the same labels as JournalFields but bound to movement-level properties. For
        /// example, "Tipo de póliza" maps to JournalEntryType here but to Type there, so the
        /// catalog you pass decides which property a label fills. The two "UUID relacionado"
        /// entries are told apart only by their LoweredName suffixes, "poliza" and "movimiento".
        /// </summary>
        public static List<TagDomain> JournalMovementFields { get; set; } = new List<TagDomain>()
        {
            new TagDomain { Name = "Fecha", SchemaProperty = "Date", LoweredName = "fecha", Synonims = new List<string>(){"Fecha" } },
            new TagDomain { Name = "Tipo de póliza", SchemaProperty = "JournalEntryType", LoweredName = "tipodepoliza", Synonims = new List<string>(){"Tipo de póliza" } },
            new TagDomain { Name = "Folio", SchemaProperty = "JournalEntryNumber", LoweredName = "folio", Synonims = new List<string>(){"Folio" } },
            new TagDomain { Name = "Guid póliza", SchemaProperty = "JournalEntryGuid", LoweredName = "guidpoliza", Synonims = new List<string>(){"Guid póliza" } },
            new TagDomain { Name = "UUID relacionado", SchemaProperty = "JournalEntryUUIDReferences", LoweredName = "uuidrelacionadopoliza", Synonims = new List<string>(){"UUID relacionado póliza" } },
            new TagDomain { Name = "Número movimiento", SchemaProperty = "MovementNumber", LoweredName = "numeromovimiento", Synonims = new List<string>(){"Número movimiento" } },
            new TagDomain { Name = "Cuenta", SchemaProperty = "Account", LoweredName = "cuenta", Synonims = new List<string>(){"Cuenta" } },
            new TagDomain { Name = "Guid movimiento", SchemaProperty = "JournalEntryMovementGuid", LoweredName = "guidmovimiento", Synonims = new List<string>(){"Guid movimiento" } },
            new TagDomain { Name = "UUID relacionado movimiento", SchemaProperty = "UUIDReferences", LoweredName = "uuidrelacionadomovimiento", Synonims = new List<string>(){"UUID relacionado movimiento" } }
        };

        /// <summary>
        /// Example: ConvertFromEntry("GUID documento", BankDocumentFields) drops the space and
        /// lowercases the text to "guiddocumento", which returns the entry bound to Guid. "Guid
        /// documento" gives the same result.
        /// </summary>
        public static List<TagDomain> BankDocumentFields { get; set; } = new List<TagDomain>()
        {
            new TagDomain { Name = "Fecha", SchemaProperty = "Date", LoweredName = "fecha", Synonims = new List<string>(){"Fecha" } },
            new TagDomain { Name = "Cuenta bancaria", SchemaProperty = "BankAccount", LoweredName = "cuentabancaria", Synonims = new List<string>(){"Cuenta bancaria" } },
            new TagDomain { Name = "Documento de", SchemaProperty = "BankDocumentType", LoweredName = "documentode", Synonims = new List<string>(){"Documento de" } },
            new TagDomain { Name = "Tipo documento", SchemaProperty = "DocumentType", LoweredName = "tipodocumento", Synonims = new List<string>(){"Tipo documento" } },
            new TagDomain { Name = "Folio", SchemaProperty = "Number", LoweredName = "folio", Synonims = new List<string>(){"Folio" } },
            new TagDomain { Name = "GUID documento", SchemaProperty = "Guid", LoweredName = "guiddocumento", Synonims = new List<string>(){"Guid documento" } },
            new TagDomain { Name = "UUID relacionado", SchemaProperty = "UUIDReferences", LoweredName = "uuidrelacionado", Synonims = new List<string>(){"UUID relacionado" } }
        };

        /// <summary>
        /// LoweredName here is a column-style key, not derived from Name, so typing "Folio" finds
        /// nothing through ConvertFromEntry; use GetByName. Fecha here is the only entry in these
        /// catalogs with a DataType, "date".
        /// </summary>
        public static List<TagDomain> CommercialMainFields { get; set; } = new List<TagDomain>()
        {
            new TagDomain { Name = "Código Cliente-Proveedor", Description = "Código Cliente-Proveedor", SchemaProperty = "CodigoClienteProveedor", LoweredName = "ccodigocliente", Synonims = new List<string>(){"Código Cliente-Proveedor" } },
            new TagDomain { Name = "Serie", Description = "Serie", SchemaProperty = "Serie", LoweredName = "cseriedocumento", Synonims = new List<string>(){"Serie" } },
            new TagDomain { Name = "Folio", Description = "Folio", SchemaProperty = "Folio", LoweredName = "cfolio", TableName="documentos", Synonims = new List<string>(){"Folio" } },
            new TagDomain { Name = "Fecha", Description = "Fecha",  SchemaProperty = "Fecha", LoweredName = "cfecha",  TableName="documentos", Synonims = new List<string>(){"Fecha" }, DataType="date"},
            new TagDomain { Name = "UUID", Description = "UUID", SchemaProperty = "UUID", LoweredName = "cuuid",  TableName="foldig", Synonims = new List<string>(){"UUID" } },
            new TagDomain { Name = "Código Agente", Description = "Código Agente",  SchemaProperty = "CodigoAgente", LoweredName = "ccodigoagente", TableName="agentes", Synonims = new List<string>(){"Código Agente" } }
        };

        /// <summary>
        /// The static constructor places these two entries first in CommercialAllFields. Neither
        /// has a TableName.
        /// </summary>
        public static List<TagDomain> CommercialDocumentFields { get; set; } = new List<TagDomain>()
        {
            new TagDomain { Name = "Documento Modelo", Description = "Documento Modelo",  SchemaProperty = "DocumentModel", LoweredName = "cdescripcion", Synonims = new List<string>(){"Documento Modelo" } },
            new TagDomain { Name = "Concepto", Description = "Concepto", SchemaProperty = "Concept", LoweredName = "cnombreconcepto", Synonims = new List<string>(){"Concepto" } }
        };

        /// <summary>
        /// This differs from CommercialMainFields in three ways. The client key is
        /// "cidclienteproveedor" with TableName "clientes". The UUID key is "cguiddocumento". It
        /// also has no agent entry and no DataType on Fecha.
        /// </summary>
        public static List<TagDomain> CommercialPaymentMainFields { get; set; } = new List<TagDomain>()
        {
            new TagDomain { Name = "Código Cliente-Proveedor", Description = "Código Cliente-Proveedor", SchemaProperty = "CodigoClienteProveedor", LoweredName = "cidclienteproveedor", Synonims = new List<string>(){"Código Cliente-Proveedor" }, TableName="clientes" },
            new TagDomain { Name = "Serie", Description = "Serie", SchemaProperty = "Serie", LoweredName = "cseriedocumento", Synonims = new List<string>(){"Serie" } },
            new TagDomain { Name = "Folio", Description = "Folio", SchemaProperty = "Folio", LoweredName = "cfolio", TableName="documentos", Synonims = new List<string>(){"Folio" } },
            new TagDomain { Name = "Fecha", Description = "Fecha",  SchemaProperty = "Fecha", LoweredName = "cfecha", Synonims = new List<string>(){"Fecha" } },
            new TagDomain { Name = "UUID", Description = "UUID", SchemaProperty = "UUID", LoweredName = "cguiddocumento", Synonims = new List<string>(){"UUID" } }
        };

        /// <summary>
        /// Its UUID entry shares the LoweredName "cguiddocumento" with CommercialPaymentMainFields,
        /// and "Tipo Comprobante" maps to "cnaturaleza".
        /// </summary>
        public static List<TagDomain> CommercialKeyCfdiMainFields { get; set; } = new List<TagDomain>()
        {
            new TagDomain { Name = "UUID", Description = "UUID", SchemaProperty = "UUID", LoweredName = "cguiddocumento", Synonims = new List<string>(){"UUID" } },
            new TagDomain { Name = "Serie", Description = "Serie", SchemaProperty = "Serie", LoweredName = "cseriedocumento", Synonims = new List<string>(){"Serie" } },
            new TagDomain { Name = "Folio", Description = "Folio", SchemaProperty = "Folio", LoweredName = "cfolio", TableName="documentos", Synonims = new List<string>(){"Folio" } },
            new TagDomain { Name = "Tipo Comprobante", Description = "Tipo Comprobante", SchemaProperty = "TipoComprobante", LoweredName = "cnaturaleza", TableName="documentos", Synonims = new List<string>(){"Tipo Comprobante" } },
        };

        /// <summary>
        /// The static constructor fills this once. It holds references to the same entry objects as
        /// the source catalogs, so editing an entry shows in both lists. Reassigning a source
        /// catalog afterwards does not change this one.
        /// </summary>
        public static List<TagDomain> CommercialAllFields { get; set; } = new List<TagDomain>();

        /// <summary>
        /// The payroll catalogs have no initializer and are null until assigned.
        /// </summary>
        public static List<TagDomain> PayrollDocumentFields { get; set; }

        public static List<TagDomain> PayrollConceptFields { get; set; }

        public static List<TagDomain> PayrollAll { get; set; }

        public static List<TagDomain> PayrollHeaderFields { get; set; }

        /// <summary>
        /// The static constructor sets this to false, and no method in this class changes it.
        /// </summary>
        public static bool Initialized { get; set; }

        /// <summary>
        /// C# runs the static property initializers in textual order before this body, so the
        /// source catalogs are already populated here. AddRange keeps duplicates: the result has
        /// 2+4+6+5 = 17 entries, with Serie, Folio and UUID three times each.
        /// </summary>
        static TagDomain()
        {
            // The order of these calls sets lookup priority, because both lookups return the first
            // match. For example, GetByName("UUID", CommercialAllFields) yields the
            // CommercialKeyCfdiMainFields entry with LoweredName "cguiddocumento", not the "cuuid"
            // entry from CommercialMainFields.
            CommercialAllFields.AddRange(CommercialDocumentFields);
            CommercialAllFields.AddRange(CommercialKeyCfdiMainFields);
            CommercialAllFields.AddRange(CommercialMainFields);
            CommercialAllFields.AddRange(CommercialPaymentMainFields);

            Initialized = false;
        }

        /// <summary>
        /// Returns each distinct Name once, e.g. the 17 entries of CommercialAllFields give 9
        /// names. A null list throws ArgumentNullException, and entries with a null Name contribute
        /// a single null.
        /// </summary>
        public static List<string> ConvertToADD(List<TagDomain> tags)
        {
            return tags.Select(x => x.Name).Distinct().ToList();
        }

        /// <summary>
        /// Normalizes free text and returns the first entry whose LoweredName equals it, or null
        /// when none does.
        /// </summary>
        public static TagDomain ConvertFromEntry(string entry, List<TagDomain> domain)
        {
            // Spaces and dots are removed before lowercasing; tabs, hyphens and other punctuation
            // stay. For example, "Número movimiento" becomes "númeromovimiento" at this step. A
            // null entry throws NullReferenceException.
            entry = entry.Replace(" ", "").Replace(".", "").ToLower();
            // This runs after ToLower, so uppercase accented vowels are folded too.
            // "númeromovimiento" becomes "numeromovimiento", which matches JournalMovementFields.
            entry = RemoveDiacritics(entry);

            // The comparison is ordinal and case-sensitive. When a catalog repeats a key, as
            // CommercialAllFields does with "cfolio", the earliest entry wins.
            return domain.FirstOrDefault(i => i.LoweredName == entry);
        }

        /// <summary>
        /// Exact match on Name with no normalization, so "folio" won't find "Folio". Returns the
        /// first match or null, and a null domain throws.
        /// </summary>
        public static TagDomain GetByName(string name, List<TagDomain> domain)
        {
            return domain.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// Replaces only the five lowercase acute vowels. ñ, ü and other marks stay, so "año"
        /// passes through unchanged.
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
    }

    /// <summary>
    /// These values equal the Names in BankDocumentFields, so GetByName with either catalog finds
    /// them.
    /// </summary>
    public class TagDomainBankDocumentFields
    {
        public const string TAG_FECHA = "Fecha";
        public const string TAG_CUENTA_BANCARIA = "Cuenta bancaria";
        public const string TAG_DOCUMENTO_DE = "Documento de";
        public const string TAG_TIPO_DOCUMENTO = "Tipo documento";
        public const string TAG_FOLIO = "Folio";
        public const string TAG_GUID_DOCUMENTO = "GUID documento";
        public const string TAG_UUID_RELACIONADO = "UUID relacionado";
    }

    /// <summary>
    /// All values except TAG_DOCUMENT_TYPE are Names in CommercialMainFields. "Tipo Comprobante" is
    /// only in CommercialKeyCfdiMainFields and CommercialAllFields.
    /// </summary>
    public class TagDomainCommercialMainFields
    {
        public const string TAG_CLIENT_PROVIDER_CODE = "Código Cliente-Proveedor";
        public const string TAG_SERIE = "Serie";
        public const string TAG_FOLIO = "Folio";
        public const string TAG_DATE = "Fecha";
        public const string TAG_UUID = "UUID";
        public const string TAG_AGENT_CODE = "Código Agente";
        public const string TAG_DOCUMENT_TYPE = "Tipo Comprobante";
    }

    public class TagDomainCommercialDocumentFields
    {
        public const string TAG_DOCUMENT_MODEL = "Documento Modelo";
        public const string TAG_CONCEPT = "Concepto";
        /// <summary>
        /// This is not a Name in CommercialDocumentFields; GetByName finds it only in
        /// CommercialKeyCfdiMainFields or CommercialAllFields.
        /// </summary>
        public const string TAG_CFDI_TYPE = "Tipo Comprobante";
    }

    /// <summary>
    /// None of these strings, nor those in the three receive classes below, is a Name in any
    /// initialized catalog above. GetByName against those lists returns null for them.
    /// </summary>
    public class TagDomainCommercialMovementFields
    {
        public const string TAG_MOVEMENT_NUMBER = "Num. Movimiento";
        public const string TAG_PRODUCT_CODE_SAT = "Clave Producto SAT";
        public const string TAG_PRODUCT_CODE = "Código Producto";
        public const string TAG_WAREHOUSE = "Código Almacén";
        public const string TAG_TAX_RATE = "Tasa";
        public const string TAG_TAX_CODE = "Clave Impuesto";
    }

    public class TagDomainCommercialReceiveInvoiceFields
    {
        public const string TAG_CONCEPTS_NUMBER = "Número de conceptos";
        public const string TAG_TAXES_IN_CONCEPT = "Númereo de impuestos en concepto";
        public const string TAG_LOCAL_TAXES_NUMBER = "Número de impuestos locales";
    }

    public class TagDomainCommercialReceivePaymentFields
    {
        public const string TAG_PAYMENT_NUMBER = "Número de Pago";
        public const string TAG_RELATED_DOCUMENT = "Númereo de Docto Relacionado";
    }

    public class TagDomainCommercialReceivePayrollFields
    {
        public const string TAG_PDO_NUMBER = "Número de PDO";
    }

    /// <summary>
    /// These values equal the Names in JournalMovementFields. The first five also equal
    /// TagDomainJournalFields and the Names in JournalFields.
    /// </summary>
    public class TagDomainJournalMovementFields
    {
        public const string TAG_FECHA = "Fecha";
        public const string TAG_TIPO_POLIZA = "Tipo de póliza";
        public const string TAG_FOLIO = "Folio";
        public const string TAG_GUID_POLIZA = "Guid póliza";
        public const string TAG_UUID_RELACIONADO = "UUID relacionado";
        public const string TAG_NUMERO_MOVIMIENTO = "Número movimiento";
        public const string TAG_CUENTA = "Cuenta";
        public const string TAG_GUID_MOVIMIENTO = "Guid movimiento";
        public const string TAG_UUID_RELACIONADO_MOVIMIENTO = "UUID relacionado movimiento";
    }

    public class TagDomainJournalFields
    {
        public const string TAG_FECHA = "Fecha";
        public const string TAG_TIPO_POLIZA = "Tipo de póliza";
        public const string TAG_FOLIO = "Folio";
        public const string TAG_GUID_POLIZA = "Guid póliza";
        public const string TAG_UUID_RELACIONADO = "UUID relacionado";
    }

    /// <summary>
    /// No initialized catalog above holds these strings as Names, and ConceptFields starts empty,
    /// so GetByName there returns null until entries are added.
    /// </summary>
    public class TagDomainConceptFields
    {
        public const string TAG_CANTIDAD = "Cantidad";
        public const string TAG_UNIDAD_CONCEPTO = "UnidadConcepto";
        public const string TAG_NO_IDENTIFICACION = "NoIdentificacion";
        public const string TAG_DESCRIPCION = "Descripcion";
        public const string TAG_VALOR_UNITARIO = "ValorUnitario";
        public const string TAG_IMPORTE = "Importe";
        public const string TAG_PRODUCTO_SERVICIO = "ProductoServicio";
        public const string TAG_PRODUCTO_SERVICIO_DESCRIPCION = "ProductoServicioDescripcion";
        public const string TAG_CLAVE_UNIDAD = "ClaveUnidad";
        public const string TAG_CLAVE_UNIDAD_DESC = "ClaveUnidadDesc";
        public const string TAG_DESCUENTO_CONCEPTO = "DescuentoConcepto";
    }

    /// <summary>
    /// Every value here also appears, identically, in TagDomainConceptFields.
    /// </summary>
    public class TagDomainConceptSumFields
    {
        public const string TAG_CANTIDAD = "Cantidad";
        public const string TAG_VALOR_UNITARIO = "ValorUnitario";
        public const string TAG_IMPORTE = "Importe";
        public const string TAG_DESCUENTO_CONCEPTO = "DescuentoConcepto";
    }

    public class TagDomainConceptTaxFields
    {
        public const string TAG_BASE_RETENCION_CONCEPTO = "BaseRetencionConcepto";
        public const string TAG_CONCEPTO_IMPUESTO_RETENCION = "ConceptoImpuestoRetencion";
        public const string TAG_CONCEPTO_IMPUESTO_RETENCION_DESCRIPCION = "ConceptoImpuestoRetencionDescripcion";
        public const string TAG_TIPO_FACTOR_RETENCION_CONCEPTO = "TipoFactorRetencionConcepto";
        public const string TAG_TASA_O_CUOTA_RETENCION_CONCEPTO = "TasaOCuotaRetencionConcepto";
        public const string TAG_IMPORTE_RETENCION_CONCEPTO = "ImporteRetencionConcepto";
        public const string TAG_BASE_TRASLADO_CONCEPTO = "BaseTrasladoConcepto";
        public const string TAG_CONCEPTO_IMPUESTO_TRASLADO = "ConceptoImpuestoTraslado";
        public const string TAG_CONCEPTO_IMPUESTO_TRASLADO_DESCRIPCION = "ConceptoImpuestoTrasladoDescripcion";
        public const string TAG_TIPO_FACTOR_TRASLADO_CONCEPTO = "TipoFactorTrasladoConcepto";
        public const string TAG_TASA_O_CUOTA_TRASLADO_CONCEPTO = "TasaOCuotaTrasladoConcepto";
        public const string TAG_IMPORTE_TRASLADO_CONCEPTO = "ImporteTrasladoConcepto";
    }

    /// <summary>
    /// Every value here also appears, identically, in TagDomainConceptTaxFields.
    /// </summary>
    public class TagDomainConceptTaxSumFields
    {
        public const string TAG_BASE_RETENCION_CONCEPTO = "BaseRetencionConcepto";
        public const string TAG_IMPORTE_RETENCION_CONCEPTO = "ImporteRetencionConcepto";
        public const string TAG_BASE_TRASLADO_CONCEPTO = "BaseTrasladoConcepto";
        public const string TAG_IMPORTE_TRASLADO_CONCEPTO = "ImporteTrasladoConcepto";
    }

    /// <summary>
    /// DocumentFields starts empty, so lookups by these names return null until it is filled.
    /// </summary>
    public class TagDomainDocumentFields
    {
        public const string TAG_METADATA_ESTATUS_APP = "MetadataEstatusApp";
        public const string TAG_REFERENCE_APP = "ReferenceApp";
        public const string TAG_NOTES_APP = "NotesApp";
        public const string TAG_PROCESS_APP = "ProcessApp";
        public const string TAG_USER_RESPONSIBLE_APP = "UserResponsibleApp";
        public const string TAG_IS_ASO_BANCOS = "IsAsoBancos";
        public const string TAG_NO_PAYMENT_STATUSAPP = "NoPaymentStatusapp";
        public const string TAG_TYPE = "Type";
        public const string TAG_IS_ASO_CONTABILIDAD = "IsAsoContabilidad";
        public const string TAG_IS_ASO_COMERCIAL = "IsAsoComercial";
        public const string TAG_VALIDEZ = "Validez";
        public const string TAG_VERSION = "Version";
        public const string TAG_SERIE = "Serie";
        public const string TAG_FOLIO = "Folio";
        public const string TAG_UUID = "UUID";
        public const string TAG_FECHA = "Fecha";
        public const string TAG_HORA = "Hora";
        public const string TAG_FECHA_ANIO = "FechaAnio";
        public const string TAG_FECHA_MES = "FechaMes";
        public const string TAG_FORMA_PAGO = "FormaPago";
        public const string TAG_FORMA_PAGO_DESC = "FormaPagoDesc";
        public const string TAG_NUMERO_CERTIFICADO = "NumeroCertificado";
        public const string TAG_CONDICION_PAGO = "CondicionPago";
        public const string TAG_METODO_PAGO = "MetodoPago";
        public const string TAG_METODO_PAGO_DESC = "MetodoPagoDesc";
        public const string TAG_NUM_CTA = "NumCta";
        public const string TAG_LUGAR_EXPEDICION = "LugarExpedicion";
        public const string TAG_LUGAR_EXPEDICION_DESC = "LugarExpedicionDesc";
        public const string TAG_FECHA_TIMBRADO = "FechaTimbrado";
        public const string TAG_FECHA_TIMBRADO_ANIO = "FechaTimbradoAnio";
        public const string TAG_FECHA_TIMBRADO_MES = "FechaTimbradoMes";
        public const string TAG_RFC_EMISOR = "RFCEmisor";
        public const string TAG_NOMBRE_EMISOR = "NombreEmisor";
        public const string TAG_REGIMEN_FISCAL = "RegimenFiscal";
        public const string TAG_REGIMEN_FISCAL_DESC = "RegimenFiscalDesc";
        public const string TAG_RFC_RECEPTOR = "RFCReceptor";
        public const string TAG_NOMBRE_RECEPTOR = "NombreReceptor";
        public const string TAG_RESIDENCIA_FISCAL = "ResidenciaFiscal";
        public const string TAG_RESIDENCIA_FISCAL_DESC = "ResidenciaFiscalDesc";
        public const string TAG_NUM_REG_ID_TRIB = "NumRegIdTrib";
        public const string TAG_TIPO_CAMBIO = "TipoCambio";
        public const string TAG_MONEDA = "Moneda";
        public const string TAG_MONEDA_DESC = "MonedaDesc";
        public const string TAG_USO_CFDI = "UsoCFDI";
        public const string TAG_USO_CFDI_DESC = "UsoCFDIDesc";
        public const string TAG_DESCUENTO = "Descuento";
        public const string TAG_SUB_TOTAL = "SubTotal";
        public const string TAG_TOTAL = "Total";
        public const string TAG_TIPO_COMPROBANTE = "TipoComprobante";
        public const string TAG_TIPO_COMPROBANTE_DESC = "TipoComprobanteDesc";
        public const string TAG_IMPORTE_TOTAL_IVA_TRASLADO = "ImporteTotalIVATraslado";
        public const string TAG_IMPORTE_TOTAL_ISR_RETENIDO = "ImporteTotalISRRetenido";
        public const string TAG_IMPORTE_TOTAL_IEPS_TRASLADO = "ImporteTotalIEPSTraslado";
        public const string TAG_IMPORTE_TOTAL_IVA_RETENIDO = "ImporteTotalIVARetenido";
        public const string TAG_IMPORTE_TOTAL_ISR_TRASLADO = "ImporteTotalISRTraslado";
        public const string TAG_IMPORTE_TOTAL_IEPS_RETENIDO = "ImporteTotalIEPSRetenido";
        public const string TAG_TOTAL_IMPUESTOS_TRASLADADOS = "TotalImpuestosTrasladados";
        public const string TAG_TOTAL_IMPUESTOS_RETENIDOS = "TotalImpuestosRetenidos";
    }

    /// <summary>
    /// "Subtotal" and "TotalDescuento" differ from TagDomainDocumentFields' "SubTotal" and
    /// "Descuento", so ordinal comparisons between the two classes are unequal. The eight tax
    /// values are identical to TagDomainDocumentTaxFields.
    /// </summary>
    public class TagDomainDocumentSumFields
    {
        public const string TAG_TOTAL = "Total";
        public const string TAG_SUBTOTAL = "Subtotal";
        public const string TAG_TOTAL_DESCUENTO = "TotalDescuento";
        public const string TAG_IMPORTE_TOTAL_IVA_TRASLADO = "ImporteTotalIVATraslado";
        public const string TAG_IMPORTE_TOTAL_ISR_RETENIDO = "ImporteTotalISRRetenido";
        public const string TAG_IMPORTE_TOTAL_IEPS_TRASLADO = "ImporteTotalIEPSTraslado";
        public const string TAG_IMPORTE_TOTAL_IVA_RETENIDO = "ImporteTotalIVARetenido";
        public const string TAG_IMPORTE_TOTAL_ISR_TRASLADO = "ImporteTotalISRTraslado";
        public const string TAG_IMPORTE_TOTAL_IEPS_RETENIDO = "ImporteTotalIEPSRetenido";
        public const string TAG_TOTAL_IMPUESTOS_TRASLADADOS = "TotalImpuestosTrasladados";
        public const string TAG_TOTAL_IMPUESTOS_RETENIDOS = "TotalImpuestosRetenidos";
    }

    public class TagDomainDocumentTaxFields
    {
        public const string TAG_IMPORTE_TOTAL_IVA_TRASLADO = "ImporteTotalIVATraslado";
        public const string TAG_IMPORTE_TOTAL_ISR_RETENIDO = "ImporteTotalISRRetenido";
        public const string TAG_IMPORTE_TOTAL_IEPS_TRASLADO = "ImporteTotalIEPSTraslado";
        public const string TAG_IMPORTE_TOTAL_IVA_RETENIDO = "ImporteTotalIVARetenido";
        public const string TAG_IMPORTE_TOTAL_ISR_TRASLADO = "ImporteTotalISRTraslado";
        public const string TAG_IMPORTE_TOTAL_IEPS_RETENIDO = "ImporteTotalIEPSRetenido";
        public const string TAG_TOTAL_IMPUESTOS_TRASLADADOS = "TotalImpuestosTrasladados";
        public const string TAG_TOTAL_IMPUESTOS_RETENIDOS = "TotalImpuestosRetenidos";
    }

    /// <summary>
    /// Base of the two query shapes, which both inherit the string list V.
    /// </summary>
    public class QuerySet
    {
        public List<string> V { get; set; }
    }

    public class QueryBasicSet : QuerySet
    {
        public string C { get; set; }
        public int O { get; set; }
        public int I { get; set; }
    }

    public class QueryMultipleSet : QuerySet
    {
        public string S { get; set; }
        public string[] C { get; set; }
        public int? I { get; set; }
    }
}
