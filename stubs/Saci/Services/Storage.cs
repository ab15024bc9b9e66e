// Stand-in for the back end's digital storage service (SaciReferences.DigitalStorageServices) over the Saci store:
// company indexes and their conversion and re-indexing, the responsible users of a company's documents, the SAT
// public certificates (kept as .cer files in the data folder's certificates/) and the module-use licence check.
using Saci.Services;
using Saci.Store;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace SaciReferences.DigitalStorageServices
{
    public enum SortFieldType { String, Numeric, NotMapped, folios }

    public enum MetadataAppType { Invoice, Unknown, Referencia, NoPaymentReason, Procesos, UsuarioResponsable, Observaciones }

    public class MemberTag { public string text { get; set; } }

    public class Member { public MemberTag[] MemberTags { get; set; } }

    public class SecurityMember { public Member member { get; set; } }

    /// <summary>A company index: its guid (name) and one member whose tags are the company's name and RFC.</summary>
    public class Index
    {
        public string name { get; set; }
        public SecurityMember[] securityMembers { get; set; }
    }

    public class IndexInfoNumber { public Index[] ListIndexDirectory { get; set; } }

    public class StorageBasicInfo
    {
        public string aliasIndex { get; set; }
        public string guidIndex { get; set; }
        public string RFC { get; set; }
    }

    public class HeadersPublicCert
    {
        public string SerialNumber { get; set; }
        public bool IsTestingCertificate { get; set; }
        public string RFC { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class ListHeadersPublicCert
    {
        public int TotalRows { get; set; }
        public int FromRow { get; set; }
        public int ToRow { get; set; }
        public HeadersPublicCert[] HeadersPublicCert { get; set; }
    }

    public partial class DigitalStorageClient
    {
        static string reindexStatus = "Sin reindexar";

        static string Certificates => Backend.PathOf("certificates");

        static Index ToIndex(Company c) => new Index
        {
            name = c.Guid.ToString(),
            securityMembers = new[] { new SecurityMember { member = new Member { MemberTags = new[] { new MemberTag { text = c.Name }, new MemberTag { text = c.Rfc } } } } }
        };

        public IndexInfoNumber GetIndexInfosNumber(bool all) => new IndexInfoNumber { ListIndexDirectory = Backend.Store.Companies().Select(ToIndex).ToArray() };

        public Index GetIndexInfo(string guidDSL) => Guid.TryParse(guidDSL, out var g) && Backend.Store.Find(g) is Company c ? ToIndex(c) : null;

        public StorageBasicInfo[] GetListStorageInfo(string guidSession)
        {
            Backend.Session(guidSession);
            return Backend.Store.Companies().Select(c => new StorageBasicInfo { aliasIndex = c.Name, guidIndex = c.Guid.ToString(), RFC = c.Rfc }).ToArray();
        }

        public bool NeedsIndexUpdateVersion(string guidIndex) => new Version(Backend.Company(Guid.Parse(guidIndex)).AddVersion) < new Version(Backend.AddVersion);

        /// <summary>Converts the index to this back end's version.</summary>
        public void IndexUpdateVersion(string guidIndex)
        {
            if (NeedsIndexUpdateVersion(guidIndex)) Backend.Store.SetAddVersion(Guid.Parse(guidIndex), Backend.AddVersion);
        }

        public string GetProcessStatus(string guidIndex) => NeedsIndexUpdateVersion(guidIndex) ? "Pendiente" : "Terminado";

        /// <summary>Reads every document of the index again.</summary>
        public void Reindex(string guidIndex)
        {
            var company = Backend.Company(Guid.Parse(guidIndex));
            Backend.Store = null;
            reindexStatus = company.Name + ": " + Backend.Store.Documents(company.Guid).Count + " documentos reindexados el " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        }

        public string getReindexStatus() => reindexStatus;

        /// <summary>The responsible users named on the documents of the session's company.</summary>
        public string[] GetUsuariosResponsables(string guidSession, int type) =>
            Backend.Store.Documents(Backend.Company(guidSession).Guid).Select(d => d.F["userresponsibleapp"]).Where(x => x != "").Distinct().OrderBy(x => x).ToArray();

        /// <summary>The module-use licence check: this stand-in holds no licence, so it always refuses.</summary>
        public void canProcessIndex(string guidDSL, int module) => throw new Exception("La empresa no cuenta con licencia de uso del módulo " + module + ".");

        /// <summary>Stores a public certificate (.cer, base 64) and returns its number.</summary>
        public string SetPublicCertificate(string certificate)
        {
            X509Certificate2 cer;
            try { cer = new X509Certificate2(Convert.FromBase64String(certificate)); }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException) { throw new Exception("El archivo no es un certificado válido. " + ex.Message); }
            var header = Header(cer);
            Directory.CreateDirectory(Certificates);
            File.WriteAllBytes(Path.Combine(Certificates, header.SerialNumber + ".cer"), cer.RawData);
            return header.SerialNumber;
        }

        /// <summary>The SAT numbers a certificate by its serial number read as text.</summary>
        static HeadersPublicCert Header(X509Certificate2 cer)
        {
            var hex = cer.SerialNumber;
            var text = string.Concat(Enumerable.Range(0, hex.Length / 2).Select(i => (char)Convert.ToByte(hex.Substring(i * 2, 2), 16)));
            return new HeadersPublicCert
            {
                SerialNumber = text != "" && text.All(char.IsDigit) ? text : hex,
                RFC = Regex.Match(cer.Subject, @"2\.5\.4\.45=""?\s*([A-ZÑ&0-9]{12,13})").Groups[1].Value,
                StartDate = cer.NotBefore, EndDate = cer.NotAfter,
                IsTestingCertificate = cer.Issuer.IndexOf("prueba", StringComparison.OrdinalIgnoreCase) >= 0
            };
        }

        /// <summary>The stored certificates by serial number, rows init (from 0) to end (excluded).</summary>
        public ListHeadersPublicCert SearchPublicCertificateDSL(string guidSession, string query, int init, int end, string sortField, bool descending, SortFieldType sortType)
        {
            var all = (Directory.Exists(Certificates) ? Directory.GetFiles(Certificates, "*.cer") : new string[0]).Select(f => Header(new X509Certificate2(f))).OrderBy(h => h.SerialNumber).ToList();
            if (descending) all.Reverse();
            var page = all.Skip(Math.Max(init, 0)).Take(Math.Max(end - init, 0)).ToArray();
            return new ListHeadersPublicCert { TotalRows = all.Count, FromRow = init, ToRow = init + page.Length, HeadersPublicCert = page };
        }

        /// <summary>Deletes a stored file; kind "PublicCertificate" with the query "SerialNumber:number".</summary>
        public void DeleteFile(string kind, string query, bool all)
        {
            var serial = Regex.Match(query ?? "", @"SerialNumber:([0-9A-Za-z]+)").Groups[1].Value;
            var file = Path.Combine(Certificates, serial + ".cer");
            if (kind != "PublicCertificate" || serial == "" || !File.Exists(file)) throw new Exception("No existe el archivo " + kind + " " + query);
            File.Delete(file);
        }
    }
}
