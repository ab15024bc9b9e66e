// Stand-in for the back end's operations behind the site's document viewers (SaciReferences.DigitalStorageServices,
// SaciReferences.DeliveryServices, DSLCommon.Add, DSLCommon.semaphore, SaciReferencesDigitalStorage) over the Saci
// store: search, totals and export of the session company's documents with the query strings that the site's
// SearchExtensions builds ("field:value", "field:NOT value", "field:[a TO b]", "field:x*", "field#:number", free text,
// OR), the documents' application fields and references between them, their PDF, XML and selected files written
// for download to the Temp folder of the application (the site folder; its URL /Temp/name), the index's lock.
using Newtonsoft.Json;
using Saci.Services;
using Saci.Store;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SaciReferencesDigitalStorage
{
    public enum NoPaymentStatus { Normal, Proyectado, Pagado, Cancelado }
}

namespace DSLCommon.Add
{
    [Flags]
    public enum EnableRemoveAsoc { Add = 1, Banks = 2, Accounting = 4 }
}

namespace DSLCommon.semaphore
{
    public enum ProviderProcess { bulk }

    /// <summary>One exclusive process per company index at a time.</summary>
    public static class ProviderLock
    {
        static readonly Dictionary<string, string> held = new Dictionary<string, string>();

        public static void canProcessExclusive(string guidDSL, ProviderProcess process, string guid)
        {
            lock (held)
            {
                if (held.TryGetValue(guidDSL ?? "", out var other) && other != guid)
                    throw new Exception("160610|El almacén de la empresa está ocupado por otro proceso (" + process + "); intente más tarde.");
                held[guidDSL ?? ""] = guid;
            }
        }

        public static void setAsyncProcess(string guidDSL, ProviderProcess process, string guid)
        {
            lock (held) if (held.TryGetValue(guidDSL ?? "", out var other) && other == guid) held.Remove(guidDSL ?? "");
        }
    }
}

namespace SaciReferences.DigitalStorageServices
{
    public enum ViewType
    {
        GridAlamcenados, GridEmitidos, GridOtros, GridReciboNomina, GridRetencionesRecibidas, GridRetencionesEmitidas, GridDoctosContaBan, GridPagosRecibidos, GridPagosEmitidos,
        ListDateForTimestamp, Almacenados, Emitidos, OtrosDocumentos, NominaComplemento, RetencionesRecibidos, RetencionesEmitidos, DoctosContaBancarios, PagosRecibidos, PagosEmitidos,
        Table, AdministrationDocumentsTemp
    }

    /// <summary>The kinds of reference; the lower-case names are the service's for the same kinds.</summary>
    public enum MetadataDocumentRefApplicationType
    {
        Received, Contabilidad, Banco, Viatico, Comercial, CFDI_R, Expediente, Proceso, Responsable, Recibidos, Operations, expediente = Expediente, responsable = Responsable
    }

    public enum ExportDocumentDSLDocumentType { CSV, Unknown, isNA }

    /// <summary>A reference of a document to another document or to a record of another application (Guid).</summary>
    public class MetadataDocumentRef
    {
        public MetadataDocumentRefApplicationType ApplicationType { get; set; }
        public string Comment { get; set; }
        public string Guid { get; set; }
    }

    public class MetadataDocumentRefs
    {
        public string Guid { get; set; }
        public MetadataDocumentRef Reference { get; set; }
    }

    public class PVResultHeader
    {
        public string PVResultsJSON { get; set; }
        public int TotalRows { get; set; }
    }

    public partial class DigitalStorageClient
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] CsvColumns = { "fecha:Fecha", "serie:Serie", "folio:Folio", "uuid:UUID", "rfc:RFC", "razonsocial:Razón social", "total:Total",
            "referenceapp:Referencia", "notesapp:Observaciones", "responsable:Responsable", "proceso:Proceso", "appnopaymentstatus:Motivo no pago" };

        internal static Document Doc(Company company, string guid) =>
            Guid.TryParse(guid, out var g) && Backend.Store.Find(company.Guid, g) is Document d ? d : throw new Exception("El documento " + guid + " no existe.");

        internal static List<MetadataDocumentRef> Refs(Document d) =>
            d.F.TryGetValue("appreferences", out var json) && json != "" ? JsonConvert.DeserializeObject<List<MetadataDocumentRef>>(json) : new List<MetadataDocumentRef>();

        static void SaveRefs(Company company, Document d, IEnumerable<MetadataDocumentRef> refs) =>
            Backend.Store.SetFields(company.Guid, d.Uuid, new Dictionary<string, string> { { "appreferences", JsonConvert.SerializeObject(refs) } });

        /// <summary>A reference's kind as the viewers name it.</summary>
        static string Kind(MetadataDocumentRef r) => r.ApplicationType == MetadataDocumentRefApplicationType.Banco ? "Bancos" : r.ApplicationType.ToString();

        /// <summary>A document's row as the viewers' grids show it (rfc and razonsocial: the other party).</summary>
        internal static Dictionary<string, string> Row(Document d)
        {
            string F(string k) => d.F.TryGetValue(k, out var v) ? v : "";
            var pay = d.Of("p").FirstOrDefault();
            string P(string k) => pay != null && pay.F.TryGetValue(k, out var v) ? v : "";
            var received = F("appstatus") == "Recibido";
            var refs = Refs(d);
            var types = refs.Select(Kind).ToList();
            var valid = F("validationresult");
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["guid"] = d.Uuid.ToString(), ["uuid"] = F("uuid"), ["fecha"] = F("fecha"), ["serie"] = F("serie"), ["folio"] = F("folio"), ["total"] = F("total"),
                ["rfc"] = F(received ? "rfcemisor" : "rfcreceptor"), ["razonsocial"] = F(received ? "nombreemisor" : "nombrereceptor"),
                ["referenceapp"] = F("referenceapp"), ["notesapp"] = F("notesapp"), ["responsable"] = F("userresponsibleapp"), ["proceso"] = F("processapp"),
                ["appnopaymentstatus"] = F("nopaymentstatusapp"), ["tipo"] = F("tipocomprobantedesc"),
                ["chconta"] = types.Contains("Contabilidad") ? "Sí" : "No", ["chbancos"] = types.Contains("Bancos") ? "Sí" : "No", ["chcomer"] = types.Contains("Comercial") ? "Sí" : "No",
                ["validstatus"] = valid == "" ? "" : valid.StartsWith("Documento válido") ? "Válido" : "Inválido",
                ["numempleado"] = F("numempleado"), ["departamento"] = F("departamento"), ["fechapago"] = pay != null ? P("complementopagofechapago") : F("fechapago"),
                ["numoperacion"] = P("numoperacionpago"), ["formapago"] = pay != null ? P("complementopagoformadepago") : F("formapago"), ["moneda"] = pay != null ? P("monedapago") : F("moneda"),
                ["monto"] = P("montopago"), ["references"] = refs.Count.ToString(), ["tipocomplemento"] = F("clavedescripcion"),
                ["tipodoctocontaban"] = F("tipodoctocontaban"), ["anio"] = F("anio"), ["mes"] = F("mes"), ["nooperacion"] = F("nooperacion"),
                ["otrosdoctosnombre"] = F("type") == "Other" ? Path.GetFileName(d.Path) : "", ["otrosdoctostipo"] = F("documenttype")
            };
        }

        /// <summary>The value of a query's field in a document: "emisor rfc", "appStatus", "Nom X" (payroll field X)... as the
        /// site names them, a grid column, else a metadata field; several values are separated by new lines.</summary>
        static string Field(Document d, Dictionary<string, string> row, string name)
        {
            string F(string k) => d.F.TryGetValue(k, out var x) ? x : "";
            name = name.Trim().TrimEnd('#').ToLowerInvariant();
            if (name.StartsWith("nom ")) name = name.Substring(4);
            switch (name)
            {
                case "emisor rfc": return F("rfcemisor");
                case "emisor nombre": return F("nombreemisor");
                case "receptor rfc": return F("rfcreceptor");
                case "receptor nombre": return F("nombrereceptor");
                case "usuarioresponsable": return F("userresponsibleapp");
                case "observaciones": return F("notesapp");
                case "formadepagop": return d.Of("p").Count > 0 ? row["formapago"] : "";
                case "estado validacion": return row["validstatus"] == "" ? "" : row["validstatus"] == "Válido" ? "OK" : "Error";
                case "apptypereference": return string.Join("\n", Refs(d).Select(Kind));
                case "documentreferences": case "documentreference": return string.Join("\n", Refs(d).Select(r => r.Guid));
                case "archivo origen": return Path.GetFileName(d.Path);
            }
            return row.TryGetValue(name, out var v) || d.F.TryGetValue(name, out v) ? v : "";
        }

        static bool Number(string s, out decimal n) => decimal.TryParse(s, NumberStyles.Float, Inv, out n);

        /// <summary>Whether a value meets a pattern: [a TO b] (ticks of a day, numbers or text; "[0 TO z{]*": not empty), x* (starts
        /// with x), or equal (as numbers for a field#).</summary>
        static bool Meets(string value, string pattern, bool numeric)
        {
            var range = Regex.Match(pattern, @"^\[(.*) TO (.*?)\]\*?$");
            if (range.Success)
            {
                string a = range.Groups[1].Value, b = range.Groups[2].Value;
                if (b == "z{") return value != "";
                if (a.Length > 14 && long.TryParse(a, out var t1) && long.TryParse(b, out var t2))
                    return DateTime.TryParse(value, Inv, DateTimeStyles.None, out var day) && day.Ticks >= t1 && day.Ticks <= t2;
                if (Number(a, out var n1) && Number(b, out var n2)) return Number(value, out var n) && n >= n1 && n <= n2;
                return string.Compare(value, a, true, Inv) >= 0 && string.Compare(value, b, true, Inv) <= 0;
            }
            if (numeric) return Number(value, out var x) && Number(pattern, out var y) && x == y;
            if (pattern.EndsWith("*")) return value.StartsWith(pattern.TrimEnd('*'), StringComparison.OrdinalIgnoreCase);
            return string.Equals(value, pattern, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Whether a document meets one quoted term of a query: "field:pattern", "field:NOT pattern" or free text
        /// (any field holds it; a trailing ~ asks for an approximate match).</summary>
        static bool Meets(Document d, Dictionary<string, string> row, string term)
        {
            term = WebUtility.HtmlDecode(term).Trim();
            var colon = term.IndexOf(':');
            if (colon < 0)
            {
                var text = term.TrimEnd('~', '*');
                return row.Values.Concat(d.F.Values).Any(v => v.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            var pattern = term.Substring(colon + 1).Trim();
            var not = pattern.StartsWith("NOT ");
            if (not) pattern = pattern.Substring(4).Trim();
            var numeric = term.Substring(0, colon).Trim().EndsWith("#");
            return Field(d, row, term.Substring(0, colon)).Split('\n').Any(v => Meets(v, pattern, numeric)) != not;
        }

        static readonly ViewType[] CfdiViews = { ViewType.GridAlamcenados, ViewType.GridEmitidos, ViewType.GridReciboNomina, ViewType.GridPagosRecibidos,
            ViewType.GridPagosEmitidos, ViewType.Almacenados, ViewType.Emitidos, ViewType.NominaComplemento, ViewType.PagosRecibidos, ViewType.PagosEmitidos };

        /// <summary>Whether a view shows the document: the views of CFDI show only CFDI; the others, any document that their
        /// query asks for (a withholding's ClaveDescripcion, an accounting file's Mes, type:Other...).</summary>
        static bool Shows(ViewType view, Document d) => d.F["type"] == "CFDI" || !CfdiViews.Contains(view);

        /// <summary>The session company's documents that the view shows and that meet the query (its quoted terms all, or
        /// those joined by OR one), sorted; NotMapped and folios leave out the documents whose folio is a number.</summary>
        internal static List<Dictionary<string, string>> Search(string guidSession, string query, string sortKey, bool descending, SortFieldType sortType, ViewType view = ViewType.Table)
        {
            var clauses = new List<List<string>>();
            var or = false;
            foreach (Match m in Regex.Matches(query ?? "", "\"([^\"]*)\"|\\bOR\\b"))
            {
                if (!m.Groups[1].Success) { or = true; continue; }
                if (or && clauses.Count > 0) clauses.Last().Add(m.Groups[1].Value);
                else clauses.Add(new List<string> { m.Groups[1].Value });
                or = false;
            }
            var found = Backend.Store.Documents(Backend.Company(guidSession).Guid).Where(d => Shows(view, d)).Select(d => new { d, row = Row(d) })
                .Where(x => clauses.All(c => c.Any(t => Meets(x.d, x.row, t))))
                .Where(x => sortType != SortFieldType.NotMapped && sortType != SortFieldType.folios || !Number(x.row["folio"], out _))
                .Select(x => new { x.row, key = Field(x.d, x.row, string.IsNullOrEmpty(sortKey) ? "fecha" : sortKey) }).ToList();
            var sorted = sortType == SortFieldType.Numeric ? found.OrderBy(x => Number(x.key, out var n) ? n : decimal.MinValue).ToList()
                : found.OrderBy(x => x.key, StringComparer.OrdinalIgnoreCase).ToList();
            if (descending) sorted.Reverse();
            return sorted.Select(x => x.row).ToList();
        }

        public PVResultHeader SearchDocumentDSL(string guidSession, string query, int start, int end, string sortKey, bool descending, SortFieldType sortType, ViewType viewType)
        {
            var rows = Search(guidSession, query, sortKey, descending, sortType, viewType);
            return new PVResultHeader { TotalRows = rows.Count, PVResultsJSON = JsonConvert.SerializeObject(rows.Skip(Math.Max(start, 0)).Take(Math.Max(end - start, 0))) };
        }

        public decimal GetSumTotalField(string guidSession, string query, int start, int end, string sortKey, bool descending, SortFieldType sortType, ViewType viewType) =>
            Search(guidSession, query, sortKey, descending, sortType, viewType).Skip(start).Take(end - start).Sum(r => Number(r["total"], out var n) ? n : 0);

        internal static byte[] Csv(IEnumerable<Dictionary<string, string>> rows) =>
            Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(string.Join("\r\n", new[] { CsvColumns.Select(c => c.Split(':')[1]) }
                .Concat(rows.Select(r => CsvColumns.Select(c => r[c.Split(':')[0]])))
                .Select(l => string.Join(",", l.Select(v => "\"" + v.Replace("\"", "\"\"") + "\"")))))).ToArray();

        /// <summary>The documents that meet the query, rows start to end, as a CSV file; returns its URL.</summary>
        public string ExportDocumentDSL(string guidSession, string query, int start, int end, string sortKey, bool descending, SortFieldType sortType, ViewType viewType, ExportDocumentDSLDocumentType type)
        {
            if (type != ExportDocumentDSLDocumentType.CSV) throw new Exception("No se exporta en el formato " + type + ".");
            return Downloads.Write("documentos.csv", Csv(Search(guidSession, query, sortKey, descending, sortType, viewType).Skip(start).Take(end - start)));
        }

        static string FieldOf(MetadataAppType type)
        {
            switch (type)
            {
                case MetadataAppType.Referencia: return "referenceapp";
                case MetadataAppType.Observaciones: return "notesapp";
                case MetadataAppType.NoPaymentReason: return "nopaymentstatusapp";
                case MetadataAppType.Procesos: return "processapp";
                case MetadataAppType.UsuarioResponsable: return "userresponsibleapp";
                default: throw new Exception("Los documentos no tienen el dato " + type + ".");
            }
        }

        public void SetMetadataApp(string guidSession, string guidDocument, MetadataAppType type, string value)
        {
            var company = Backend.Company(guidSession);
            Backend.Store.SetFields(company.Guid, Doc(company, guidDocument).Uuid, new Dictionary<string, string> { { FieldOf(type), value } });
        }

        public void RemoveMetadataApp(string guidSession, string guidDocument, MetadataAppType type) => SetMetadataApp(guidSession, guidDocument, type, "");

        public string GetMetadataApp(string guidSession, string guidDocument, MetadataAppType type) => Doc(Backend.Company(guidSession), guidDocument).F[FieldOf(type)];

        /// <summary>The values of a field in the documents that meet the query, the most recent first, rows start to end.</summary>
        public IEnumerable<string> GetDocFieldsInPeriod(string guidSession, string field, string query, int start, int end)
        {
            var company = Backend.Company(guidSession);
            return Search(guidSession, query, "fecha", true, SortFieldType.String).Select(r => Field(Doc(company, r["guid"]), r, field))
                .Where(v => v != "").Distinct().Skip(start).Take(end - start).ToList();
        }

        public MetadataDocumentRef[] GetDocumentRefs(string guidSession, string guidDocument) => Refs(Doc(Backend.Company(guidSession), guidDocument)).ToArray();

        /// <summary>Adds the reference to the document, in place of one to the same Guid.</summary>
        public void SetReference(string guidSession, string guidDocument, MetadataDocumentRef reference)
        {
            var company = Backend.Company(guidSession);
            var doc = Doc(company, guidDocument);
            SaveRefs(company, doc, Refs(doc).Where(r => r.Guid != reference.Guid).Concat(new[] { reference }));
        }

        public void SetReferences(string guidSession, MetadataDocumentRefs[] references)
        {
            foreach (var r in references) SetReference(guidSession, r.Guid, r.Reference);
        }

        public void RemoveReference(string guidSession, string guidDocument, string guidReference)
        {
            var company = Backend.Company(guidSession);
            var doc = Doc(company, guidDocument);
            SaveRefs(company, doc, Refs(doc).Where(r => !string.Equals(r.Guid, guidReference, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>The references from and to the document: GuidDocument holds the reference to GuidReference; the other
        /// document's date, folio, RFC and total when it is one.</summary>
        public PVResultHeader GetDocumentRefsView(string guidSession, string guidDocument)
        {
            var company = Backend.Company(guidSession);
            var doc = Doc(company, guidDocument);
            var docs = Backend.Store.Documents(company.Guid);
            var links = Refs(doc).Select(r => new { holder = doc, r }).Concat(docs.Where(d => d != doc).SelectMany(d => Refs(d)
                .Where(r => string.Equals(r.Guid, guidDocument, StringComparison.OrdinalIgnoreCase)).Select(r => new { holder = d, r })));
            var rows = links.Select(l =>
            {
                var other = l.holder == doc ? docs.FirstOrDefault(d => string.Equals(d.Uuid.ToString(), l.r.Guid, StringComparison.OrdinalIgnoreCase)) : l.holder;
                var o = other == null ? null : Row(other);
                return new Dictionary<string, string>
                {
                    ["GuidDocument"] = l.holder.Uuid.ToString(), ["GuidReference"] = l.r.Guid, ["ApplicationType"] = l.r.ApplicationType.ToString(), ["Comment"] = l.r.Comment,
                    ["fecha"] = o?["fecha"], ["folio"] = o == null ? "" : o["serie"] + o["folio"], ["rfc"] = o?["rfc"], ["total"] = o?["total"]
                };
            }).ToList();
            return new PVResultHeader { TotalRows = rows.Count, PVResultsJSON = JsonConvert.SerializeObject(rows) };
        }

        /// <summary>The documents that cannot be deleted: those with references.</summary>
        public string[] ValidateDeleteDocumentsCFDI(string guidSession, string[] guidDocuments)
        {
            var company = Backend.Company(guidSession);
            return guidDocuments.Where(g => Refs(Doc(company, g)).Count > 0).ToArray();
        }

        public string DeleteDocumentsCFDI(string guidSession, string[] guidDocuments)
        {
            var company = Backend.Company(guidSession);
            foreach (var doc in guidDocuments.Select(g => Doc(company, g)).ToList())
            {
                File.Delete(doc.Path);
                File.Delete(Path.ChangeExtension(doc.Path, ".json"));
            }
            return guidDocuments.Length + " documentos eliminados.";
        }
    }
}

namespace SaciReferences.DeliveryServices
{
    using SaciReferences.DigitalStorageServices;

    public partial class DeliveryClient
    {
        static Document Doc(string guidSession, string guidDocument) => DigitalStorageClient.Doc(Backend.Company(guidSession), guidDocument);

        /// <summary>A one page PDF with the document's main data.</summary>
        static byte[] Pdf(Document d)
        {
            string F(string k) => d.F.TryGetValue(k, out var v) ? v : "";
            var lines = new[] { F("type") + " " + F("version") + " " + F("tipocomprobantedesc") + " " + F("serie") + F("folio"), "UUID: " + d.Uuid.ToString().ToUpper(), "Fecha: " + F("fecha"),
                "Emisor: " + F("rfcemisor") + " " + F("nombreemisor"), "Receptor: " + F("rfcreceptor") + " " + F("nombrereceptor"), "" }
                .Concat(d.Of("c").Select(c => c.F["cantidad"] + " x " + c.F["descripcion"] + "  " + c.F["importe"]))
                .Concat(new[] { "", "Subtotal: " + F("subtotal"), "Total: " + F("total") + " " + F("moneda") });
            var text = "BT /F1 11 Tf 50 790 Td 16 TL " + string.Concat(lines.Select(l => "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T* ")) + "ET";
            var objects = new[] { "<< /Type /Catalog /Pages 2 0 R >>", "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>", "<< /Length " + text.Length + " >>\nstream\n" + text + "\nendstream" };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = objects.Select((o, i) => { var at = pdf.Length; pdf.Append(i + 1 + " 0 obj\n" + o + "\nendobj\n"); return at; }).ToList();
            var xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => o.ToString("D10") + " 00000 n \n")));
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.GetEncoding("iso-8859-1").GetBytes(pdf.ToString());
        }

        /// <summary>A one page PDF with the document's main data; an other document's own file.</summary>
        public string GetPDF(string guidSession, string guidDocument)
        {
            var d = Doc(guidSession, guidDocument);
            return d.F["type"] == "Other" ? ViewFileExplorer(guidSession, guidDocument) : Downloads.Write(d.Uuid + ".pdf", Pdf(d));
        }

        /// <summary>The document's file (a CFDI's XML).</summary>
        public string ViewFileExplorer(string guidSession, string guidDocument)
        {
            var d = Doc(guidSession, guidDocument);
            return Downloads.Write(d.Uuid + Path.GetExtension(d.Path), File.ReadAllBytes(d.Path));
        }

        /// <summary>The rows of the documents as a CSV file.</summary>
        public string ExportDocuments(string guidSession, string[] guidDocuments) =>
            Downloads.Write("seleccion.csv", DigitalStorageClient.Csv(guidDocuments.Select(g => DigitalStorageClient.Row(Doc(guidSession, g)))));

        /// <summary>The documents' files in a zip: option 1 their file (a CFDI's XML) and PDF (none for an other document),
        /// 2 their file, 3 their cancellation receipts.</summary>
        public string GetDocumentsSelectedDoctosDigitales(string guidSession, string[] guidDocuments, int option)
        {
            if (option == 3) throw new Exception("Los documentos seleccionados no tienen acuse de cancelación.");
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create))
                foreach (var d in guidDocuments.Select(g => Doc(guidSession, g)))
                    foreach (var (name, bytes) in new[] { (d.Uuid + Path.GetExtension(d.Path), File.ReadAllBytes(d.Path)) }.Concat(option == 1 && d.F["type"] != "Other" ? new[] { (d.Uuid + ".pdf", Pdf(d)) } : new (string, byte[])[0]))
                        using (var s = archive.CreateEntry(name).Open()) s.Write(bytes, 0, bytes.Length);
            return Downloads.Write("documentos.zip", zip.ToArray());
        }
    }
}

namespace Saci.Services
{
    /// <summary>Files written for the browser to download, in the Temp folder of the application (the site's folder).</summary>
    static class Downloads
    {
        public static string Write(string name, byte[] content)
        {
            var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Temp");
            Directory.CreateDirectory(folder);
            name = DateTime.Now.ToString("yyyyMMddHHmmssfff") + "-" + name;
            File.WriteAllBytes(Path.Combine(folder, name), content);
            return "/Temp/" + name;
        }
    }
}
