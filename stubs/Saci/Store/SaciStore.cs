// Stand-in for the document storage back end (its indexes and metadata store): company indexes, CFDI XML files (and
// withholding CFDI, electronic accounting files and other documents) per company parsed into metadata rows, the tag
// catalogue, environment, document types and references, all read from a data folder (stubs/Saci/data). The HTTP
// face (Saci.Server) and the site's in-process face work on it.
using MiraRio.Schema;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Saci.Store
{
    /// <summary>A company index (a line of companies.txt); its files are in DataFolder/Alias.</summary>
    public class Company
    {
        public Guid Guid { get; set; }
        public string Alias { get; set; }
        public string Rfc { get; set; }
        public string Name { get; set; }
        public string Provider { get; set; }
        public string ProviderVersion { get; set; }
        public string AddVersion { get; set; }
        public string Folder { get; set; }
    }

    /// <summary>One condition of a query: the columns (joined by Separator) compared with Values by O (0 equals,
    /// 1 contains, 2 range V[0]..V[1], 3 in-list), negated when Not.</summary>
    public class Condition
    {
        public string[] Columns;
        public List<string> Values;
        public int O;
        public bool Not;
        public string Separator;
    }

    /// <summary>A page of metadata rows and the number of rows across all pages.</summary>
    public class QueryResult
    {
        public int TotalItems { get; set; }
        public List<Dictionary<string, string>> Data { get; set; }
    }

    public class SaciStore
    {
        static readonly JsonSerializerSettings NoDates = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        static readonly string[] DateFormats = { "dd/MM/yyyy", "d/M/yyyy", "dd.MM.yyyy", "dd-MM-yyyy", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd" };
        readonly Dictionary<string, Tuple<DateTime, Document>> cache = new Dictionary<string, Tuple<DateTime, Document>>();
        readonly List<string[]> catalogue;

        public string DataFolder { get; }
        /// <summary>Where tags.txt and catalogos.txt are; the data folder unless given.</summary>
        public string CatalogueFolder { get; }

        public SaciStore(string dataFolder, string catalogueFolder = null)
        {
            DataFolder = dataFolder;
            CatalogueFolder = catalogueFolder ?? dataFolder;
            catalogue = Lines(Path.Combine(CatalogueFolder, "catalogos.txt"));
        }

        /// <summary>The lines of a data file that are neither empty nor comments (#), split at '|' into at most fields parts.</summary>
        public static List<string[]> Lines(string file, int fields = int.MaxValue) => File.ReadAllLines(file).Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split(new[] { '|' }, fields)).ToList();

        /// <summary>Description of a code in a SAT catalogue (catalogos.txt), "" when not listed.</summary>
        public string Catalogue(string name, string code) => catalogue.FirstOrDefault(x => x[0] == name && x[1] == code)?[2] ?? "";

        public List<Company> Companies() => Lines(Path.Combine(DataFolder, "companies.txt")).Select(x => new Company
        {
            Guid = Guid.Parse(x[0]), Alias = x[1], Rfc = x[2], Name = x[3], Provider = x[4], ProviderVersion = x[5], AddVersion = x[6],
            Folder = Path.Combine(DataFolder, x[1])
        }).ToList();

        public Company Find(Guid company) => Companies().FirstOrDefault(x => x.Guid == company);

        /// <summary>Sets the ADD version of a company index (its line of companies.txt), as a conversion of the index does.</summary>
        public void SetAddVersion(Guid company, string version)
        {
            var file = Path.Combine(DataFolder, "companies.txt");
            File.WriteAllLines(file, File.ReadAllLines(file).Select(l => l.StartsWith(company + "|", StringComparison.OrdinalIgnoreCase) ? string.Join("|", l.Split('|').Take(6).Concat(new[] { version })) : l));
        }

        /// <summary>The tag catalogue of a document kind ("Factura", "Pago" or "Nomina") from tags.txt.</summary>
        public List<Tag> Tags(string document)
        {
            var letter = new Dictionary<string, string> { { "factura", "F" }, { "pago", "P" }, { "nomina", "N" } };
            if (!letter.TryGetValue((document ?? "").ToLower(), out var l)) return new List<Tag>();
            int order = 0;
            return Lines(Path.Combine(CatalogueFolder, "tags.txt")).Select((x, i) => new { x, i }).Where(t => t.x[0].Contains(l)).Select(t => new Tag
            {
                idetiqueta = t.i + 1, nombre = t.x[1], descripcion = t.x[2], agrupador = t.x[3], tipo = t.x[4],
                suma = t.x[5].Contains("s"), visible = !t.x[5].Contains("h"), orden = (++order).ToString()
            }).ToList();
        }

        /// <summary>The company's documents by date, read again when a file changes; null for an unknown company. They are
        /// its XML files and the other files that have their metadata (.json) beside them; a document's time stored
        /// (timestamp) is its file's, unless its metadata gives it, and dates a document of type Other.</summary>
        public List<Document> Documents(Guid company)
        {
            var co = Find(company);
            if (co == null) return null;
            lock (cache)
            {
                var list = new List<Document>();
                foreach (var file in Directory.Exists(co.Folder) ? Directory.GetFiles(co.Folder) : new string[0])
                {
                    var side = Path.ChangeExtension(file, ".json");
                    if (!file.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && (file == side || !File.Exists(side))) continue;
                    var stamp = File.Exists(side) && File.GetLastWriteTimeUtc(side) > File.GetLastWriteTimeUtc(file) ? File.GetLastWriteTimeUtc(side) : File.GetLastWriteTimeUtc(file);
                    if (!cache.TryGetValue(file, out var hit) || hit.Item1 != stamp)
                    {
                        var doc = Document.Read(file, Catalogue);
                        doc.Path = file;
                        if (doc.F.ContainsKey("rfcemisor"))
                            doc.F["appstatus"] = string.Equals(doc.F["rfcemisor"], co.Rfc, StringComparison.OrdinalIgnoreCase) ? "Emitido" : "Recibido";
                        doc.F["timestamp"] = File.GetLastWriteTime(file).ToString("s", Inv);
                        if (File.Exists(side))
                            foreach (var kv in JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(side), NoDates)) doc.F[kv.Key] = kv.Value;
                        if (doc.F["type"] == "Other") doc.F["fecha"] = doc.F["timestamp"];
                        cache[file] = hit = Tuple.Create(stamp, doc);
                    }
                    list.Add(hit.Item2);
                }
                return list.OrderBy(x => x.F["fecha"], StringComparer.Ordinal).ThenBy(x => x.F["uuid"]).ToList();
            }
        }

        public Document Find(Guid company, Guid uuid) => Documents(company)?.FirstOrDefault(x => x.Uuid == uuid);

        /// <summary>Stores a stamped CFDI XML for the company (replacing the file of the same UUID) and returns it parsed.</summary>
        public Document AddDocument(Guid company, string xml)
        {
            var co = Find(company) ?? throw new ArgumentException("La empresa no existe");
            var doc = Document.Parse(xml, Catalogue);
            Directory.CreateDirectory(co.Folder);
            File.WriteAllText(Find(company, doc.Uuid)?.Path ?? Path.Combine(co.Folder, doc.Uuid + ".xml"), xml);
            return Find(company, doc.Uuid);
        }

        /// <summary>Sets the application's own fields of a document (referenceapp, notesapp, processapp...), kept beside its XML.</summary>
        public void SetFields(Guid company, Guid uuid, IDictionary<string, string> fields)
        {
            var doc = Find(company, uuid) ?? throw new ArgumentException("El documento no existe");
            var side = Path.ChangeExtension(doc.Path, ".json");
            var all = File.Exists(side) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(side), NoDates) : new Dictionary<string, string>();
            foreach (var kv in fields) all[kv.Key.ToLower()] = kv.Value ?? "";
            File.WriteAllText(side, JsonConvert.SerializeObject(all));
        }

        /// <summary>Metadata rows of the company's documents: the asked columns (tag names; a row's keys are their lower
        /// case), one row per concept, tax, related document... when columns or conditions name such fields, the rows
        /// that meet every condition, page (from 1) of rowsPerPage. Null for an unknown company.</summary>
        public QueryResult Query(Guid company, IEnumerable<string> columns, IEnumerable<Condition> conditions, int page, int rowsPerPage)
        {
            // The add-in's metadata queries are over the CFDI.
            var docs = Documents(company)?.Where(d => d.F["type"] == "CFDI").ToList();
            if (docs == null) return null;
            var cols = columns.Select(x => x.Trim().ToLower()).Where(x => x != "").Distinct().ToList();
            var conds = conditions.ToList();
            var keys = new HashSet<string>(cols.Concat(conds.SelectMany(x => x.Columns).Select(x => x.Trim().ToLower())));
            var rows = docs.SelectMany(x => Rows(x, keys)).Where(r => conds.All(x => Match(r, x))).ToList();
            return new QueryResult
            {
                TotalItems = rows.Count,
                Data = rows.Skip((Math.Max(page, 1) - 1) * rowsPerPage).Take(rowsPerPage).Select(r => cols.ToDictionary(k => k, k => Get(r, k))).ToList()
            };
        }

        static IEnumerable<Dictionary<string, string>> Rows(Node n, ISet<string> keys)
        {
            IEnumerable<Dictionary<string, string>> rows = new[] { n.F };
            foreach (var kind in n.Kids.Values.Where(l => l.Any(x => x.Has(keys))))
            {
                var sub = kind.SelectMany(x => Rows(x, keys)).ToList();
                rows = rows.SelectMany(r => sub.Select(s => r.Concat(s).GroupBy(kv => kv.Key).ToDictionary(g => g.Key, g => g.Last().Value))).ToList();
            }
            return rows;
        }

        static string Get(Dictionary<string, string> row, string key) => row.TryGetValue(key.Trim().ToLower(), out var v) ? v : "";

        static bool Match(Dictionary<string, string> row, Condition c)
        {
            var v = string.Join(c.Separator ?? "", c.Columns.Select(k => Get(row, k)));
            var vals = c.Values ?? new List<string>();
            bool m;
            switch (c.O)
            {
                case 1: m = vals.Any(x => v.IndexOf(x ?? "", StringComparison.OrdinalIgnoreCase) >= 0); break;
                case 2: m = vals.Count > 0 && Compare(v, vals[0]) >= 0 && (vals.Count < 2 || Compare(v, vals[1]) <= 0); break;
                default: m = vals.Any(x => Compare(v, x) == 0); break;
            }
            return m != c.Not;
        }

        /// <summary>Compares as numbers when both are numbers, as days when both are dates, else as text ignoring case.</summary>
        static int Compare(string a, string b)
        {
            b = b ?? "";
            if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase)) return 0;
            if (decimal.TryParse(a, NumberStyles.Float, Inv, out var x) && decimal.TryParse(b, NumberStyles.Float, Inv, out var y)) return x.CompareTo(y);
            if (DateTime.TryParseExact(a, DateFormats, Inv, DateTimeStyles.None, out var d) && DateTime.TryParseExact(b, DateFormats, Inv, DateTimeStyles.None, out var e))
                return d.Date.CompareTo(e.Date);
            return string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The kinds of voucher the company holds, numbered by their place in the SAT catalogue.</summary>
        public List<DocumentType> DocumentTypes(Guid company)
        {
            var docs = Documents(company);
            return docs == null ? null : catalogue.Where(x => x[0] == "TipoDeComprobante").Select((x, i) => new DocumentType { id = i + 1, codigo = x[1], descripcion = x[2] })
                .Where(t => docs.Any(d => d.F["type"] == "CFDI" && d.F["tipocomprobante"] == t.codigo)).ToList();
        }

        /// <summary>The links (related CFDI, payment of a document) that start or end at the document.</summary>
        public List<Reference> References(Guid company, Guid uuid)
        {
            var docs = Documents(company);
            if (docs == null) return null;
            var all = docs.SelectMany(d =>
                d.Of("r").Select(r => new Reference { guidrelacionado = r.F["uuidrelacionado"], aplicationtype = "CFDI Relacionado", comment = r.F["tiporelacion"] + " " + r.F["tiporelaciondesc"] })
                .Concat(d.Of("p").SelectMany(p => p.Of("d")).Select(r => new Reference { guidrelacionado = r.F["iddocumentodr"], aplicationtype = "Complemento Pago", comment = "Parcialidad " + r.F["numeroparcialidaddr"] }))
                .Select(r => { r.guid = d.Uuid.ToString(); r.tipodoc = d.F["tipocomprobante"]; r.fecha = DateTime.Parse(d.F["fecha"], Inv); return r; }));
            return all.Where(r => Guid.TryParse(r.guidrelacionado, out var g) && g == uuid || r.guid == uuid.ToString()).ToList();
        }

        /// <summary>The index's environment: provider and versions, size of its files and time of the last change.</summary>
        public EnvironmentInformation Environment(Guid company)
        {
            var co = Find(company);
            if (co == null) return null;
            var files = Directory.Exists(co.Folder) ? new DirectoryInfo(co.Folder).GetFiles() : new FileInfo[0];
            return new EnvironmentInformation
            {
                Guid = co.Guid, Addversion = co.AddVersion, Provider = co.Provider, Providerversion = co.ProviderVersion,
                Spacehdmb = new[] { new Spacehdmb { Storage = co.Alias, Size = (files.Sum(f => f.Length) / 1048576.0).ToString("0.000", Inv) } },
                Lastengineupdate = files.Select(f => f.LastWriteTime).DefaultIfEmpty().Max().ToString("yyyy-MM-ddTHH:mm:ss", Inv)
            };
        }
    }
}
