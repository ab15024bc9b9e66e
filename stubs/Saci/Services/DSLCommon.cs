// Stand-in for the back end's common library (DSLCommon.*) and its JSON extension (UtilsExtensions) as the site
// calls them: enumerations, settings values (kept plain by this stand-in's configuration), the index's storage
// provider, and the packing of uploaded files.
using Newtonsoft.Json;
using Saci.Services;
using SaciEntities.Sessions.Etc;
using System;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Xml;

namespace DSLCommon
{
    /// <summary>The kinds of file an upload accepts, by extension.</summary>
    public enum DocumentType { XML }

    public enum MetadataAppType { Invoice, Unknown, Referencia, NoPaymentReason, Procesos, UsuarioResponsable, Observaciones }

    public enum MetadataDocumentRefApplicationType { Received, Contabilidad, Banco, Viatico, Comercial, CFDI_R, Expediente, Proceso, Responsable, Recibidos, Operations }

    public static class Util
    {
        /// <summary>A setting as the configuration holds it (this stand-in keeps settings plain).</summary>
        public static string DecodeValue(string value) => value;

        public static string decryptSaciPDBValue(string value) => value;

        public static string decryptSaciPDBValue(string value, string crypto) => value;
    }
}

namespace DSLCommon.Add
{
    public enum ViewType
    {
        GridAlamcenados, GridEmitidos, GridOtros, GridReciboNomina, GridRetencionesRecibidas, GridRetencionesEmitidas, GridDoctosContaBan, GridPagosRecibidos, GridPagosEmitidos,
        ListDateForTimestamp, Almacenados, Emitidos, OtrosDocumentos, NominaComplemento, RetencionesRecibidos, RetencionesEmitidos, DoctosContaBancarios, PagosRecibidos, PagosEmitidos,
        Table, AdministrationDocumentsTemp
    }

    public enum PreFilter
    {
        GridOtros, PaymentComplements, AppStatus, TypeReferenceOmitComercial, TypeReferenceViatico, PaymentProject, Coi, Reference, Almancenados,
        OnlyRecived, PaymentsPending, HideSelect, Asociados, AlmancenadosPreview, Referenciados, Payments,
        // The association window's names of the prefilters that its callers give under other names.
        GridAlamacenados = OnlyRecived, AlmacenadosValidado_Recibido = OnlyRecived, Recibidos = Payments, OtrosDocumentos = GridOtros
    }
}

namespace DSLCommon.SQLStorage
{
    public static class SqlConnector
    {
        /// <summary>The storage provider of an index ("SQL" or "LUCENE"), from the store's company list.</summary>
        public static string getStorageName(string guidIndex, string server, string user, string password) =>
            Backend.Company(Guid.Parse(guidIndex)).Provider.ToUpperInvariant();
    }
}

namespace DSLCommon.Utilities
{
    public static class Serializer
    {
        public static byte[] Compress(byte[] data)
        {
            var output = new MemoryStream();
            using (var zip = new GZipStream(output, CompressionMode.Compress)) zip.Write(data, 0, data.Length);
            return output.ToArray();
        }

        public static byte[] Decompress(byte[] data)
        {
            var output = new MemoryStream();
            using (var zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress)) zip.CopyTo(output);
            return output.ToArray();
        }
    }

    /// <summary>A file (folder, name) holding an object as binary XML.</summary>
    public class FileUtils
    {
        readonly string path;

        public FileUtils(string folder, string fileName) => path = Path.Combine(folder ?? "", fileName);

        public void WriteBinary<T>(T value)
        {
            using (var file = File.Create(path))
            using (var w = XmlDictionaryWriter.CreateBinaryWriter(file)) new DataContractSerializer(typeof(T)).WriteObject(w, value);
        }

        public T ReadBinary<T>()
        {
            using (var file = File.OpenRead(path))
            using (var r = XmlDictionaryReader.CreateBinaryReader(file, XmlDictionaryReaderQuotas.Max)) return (T)new DataContractSerializer(typeof(T)).ReadObject(r);
        }
    }

    public class SessionHandler
    {
        /// <summary>The session as the session service keeps it.</summary>
        public ObSession GetSession(ObSession session) => session;
    }
}

namespace UtilsExtensions
{
    public static class JsonExtensions
    {
        public static T ParseToJson<T>(this string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
