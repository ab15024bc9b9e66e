// Stand-in for the back end's fiscal stamp service (SaciReferences.FiscalServices): the upload queue that stores CFDI
// files in the company's index (received: the company is the receiver; issued: the issuer) with their validation
// result, its progress and result message; each document's validation result; and the state of the SAT lists
// (CSD certificates, CFD folios) that the site saves where the Fiscal settings say.
using DSLCommon.Utilities;
using Newtonsoft.Json;
using Saci.Services;
using Saci.Store;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Xml;

namespace SaciReferences.FiscalServices
{
    /// <summary>The metadata given to every document of an upload.</summary>
    public class MetadataChargingProcess
    {
        public string Referencia { get; set; }
        public string Observaciones { get; set; }
        public string Responsable { get; set; }
        public string Proceso { get; set; }
    }

    [DataContract]
    public class UploadDocument
    {
        [DataMember] public byte[] fileCompressed { get; set; }
        [DataMember] public string fileName { get; set; }
    }

    public class QueueProgress
    {
        public string Message { get; set; }
        public int Percentage { get; set; }
        public string GuidQueue { get; set; }
    }

    /// <summary>The validation of one document: its file, UUID (when stored) and result.</summary>
    public class ValidationDocument
    {
        public string FileName { get; set; }
        public string UUID { get; set; }
        public string Result { get; set; }
    }

    public class InformationList
    {
        public string IndexName { get; set; }
        public string IndexAlias { get; set; }
        public string StatusIndex { get; set; }
        public DateTime TimeStamp { get; set; }
        public string InfomationUpdate { get; set; }
        public int PorcentAutoDownload { get; set; }
    }

    public class StampServiceClient
    {
        static readonly Dictionary<string, QueueProgress> queues = new Dictionary<string, QueueProgress>();

        /// <summary>Queues the documents packed in the file (a list of UploadDocument) for the session's company; returns the queue.</summary>
        public string SetDocuments_web(string guidSession, string file, int isIssued, MetadataChargingProcess metadata)
        {
            var company = Backend.Company(guidSession);
            var documents = new FileUtils(string.Empty, file).ReadBinary<List<UploadDocument>>();
            File.Delete(file);
            var progress = new QueueProgress { GuidQueue = Guid.NewGuid().ToString(), Message = "En espera" };
            lock (queues) queues[progress.GuidQueue] = progress;
            new Thread(() =>
            {
                var results = new List<ValidationDocument>();
                foreach (var d in documents)
                {
                    progress.Message = "Procesando " + d.fileName + " (" + (results.Count + 1) + " de " + documents.Count + ")";
                    results.Add(Receive(company, d, isIssued == 1, metadata));
                    progress.Percentage = results.Count * 99 / documents.Count;
                }
                var json = new StringBuilder();
                using (var w = XmlWriter.Create(json, new XmlWriterSettings { OmitXmlDeclaration = true }))
                    new DataContractSerializer(typeof(string)).WriteObject(w, JsonConvert.SerializeObject(results));
                Backend.Values("Queue")[progress.GuidQueue] = json.ToString();
                progress.Message = "Carga terminada: " + results.Count(r => r.UUID != null) + " de " + documents.Count + " documentos almacenados.";
                progress.Percentage = 100;
            }) { IsBackground = true }.Start();
            return progress.GuidQueue;
        }

        /// <summary>Validates and stores one document, keeping its validation result and the upload's metadata beside it.</summary>
        static ValidationDocument Receive(Company company, UploadDocument upload, bool issued, MetadataChargingProcess metadata)
        {
            var result = new ValidationDocument { FileName = upload.fileName };
            try
            {
                string xml;
                using (var reader = new StreamReader(new MemoryStream(Serializer.Decompress(upload.fileCompressed)), Encoding.UTF8, true)) xml = reader.ReadToEnd();
                var doc = Document.Parse(xml, Backend.Store.Catalogue);
                var rfc = doc.F[issued ? "rfcemisor" : "rfcreceptor"];
                if (!string.Equals(rfc, company.Rfc, StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("el RFC " + (issued ? "emisor " : "receptor ") + rfc + " no es el de la empresa (" + company.Rfc + ").");
                if (Backend.Setting("DigitalStorage", "ReceptionValidations", doc.F["version"]) == "0")
                    throw new ArgumentException("la recepción de CFDI versión " + doc.F["version"] + " está desactivada en la configuración.");
                Backend.Store.AddDocument(company.Guid, xml);
                result.UUID = doc.Uuid.ToString();
                result.Result = "Documento válido, almacenado el " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + ". CFDI " + doc.F["version"] + " " + doc.F["tipocomprobantedesc"]
                    + " " + doc.F["serie"] + doc.F["folio"] + " del " + doc.F["fecha"] + ", emisor " + doc.F["rfcemisor"] + ", receptor " + doc.F["rfcreceptor"] + ", total " + doc.F["total"] + ".";
                var fields = new Dictionary<string, string> { { "validationresult", result.Result } };
                if (metadata != null)
                    foreach (var (key, value) in new[] { ("referenceapp", metadata.Referencia), ("notesapp", metadata.Observaciones), ("userresponsibleapp", metadata.Responsable), ("processapp", metadata.Proceso) })
                        if (!string.IsNullOrEmpty(value)) fields[key] = value;
                Backend.Store.SetFields(company.Guid, doc.Uuid, fields);
            }
            catch (Exception ex)
            {
                result.Result = "Documento rechazado: " + ex.Message;
            }
            return result;
        }

        static QueueProgress Queue(string guidQueue)
        {
            lock (queues) return guidQueue != null && queues.TryGetValue(guidQueue, out var q) ? q : throw new Exception("La cola de carga " + guidQueue + " no existe.");
        }

        public QueueProgress GetProgressSetDocuments(string guidSession, string guidQueue)
        {
            Backend.Session(guidSession);
            var q = Queue(guidQueue);
            return new QueueProgress { GuidQueue = q.GuidQueue, Message = q.Message, Percentage = q.Percentage };
        }

        /// <summary>The queue's result message; its documents' results are in the module "Queue" of the session service once it ends.</summary>
        public string SetDocuments_out(string guidQueue) => Queue(guidQueue).Message;

        public ValidationDocument GetValidationDocument(string guidSession, string guidDocument)
        {
            var company = Backend.Company(guidSession);
            var doc = Guid.TryParse(guidDocument, out var g) ? Backend.Store.Find(company.Guid, g) : null;
            return doc == null ? null : new ValidationDocument { FileName = Path.GetFileName(doc.Path), UUID = doc.Uuid.ToString(), Result = doc.F.TryGetValue("validationresult", out var r) ? r : null };
        }

        public bool HasValidationDocument(string guidSession, string guidDocument) => GetValidationDocument(guidSession, guidDocument)?.Result != null;

        /// <summary>The state of a SAT list ("CSD" or "FoliosCFD") from the file saved at its Fiscal setting.</summary>
        public InformationList getStatusMetadataInfo(string name)
        {
            var csd = name == "CSD";
            var file = Backend.Setting("Fiscal", "AppSettings", csd ? "FullPathCSDUpload" : "FullPathFoliosCFDUpload");
            var info = new InformationList { IndexName = name, IndexAlias = csd ? "Certificados de sello digital (CSD)" : "Folios de CFD aprobados", PorcentAutoDownload = -1 };
            if (file == null || !File.Exists(file))
            {
                info.StatusIndex = "Posible daño en Indice";
                return info;
            }
            info.StatusIndex = "Actualizado";
            info.TimeStamp = File.GetLastWriteTime(file);
            info.InfomationUpdate = Math.Max(File.ReadLines(file).Count() - 1, 0) + " registros";
            return info;
        }

        /// <summary>Downloading the lists needs the SAT's server, which this stand-in does not reach.</summary>
        public void startDownloadList(string name) => throw new Exception("No hay conexión con el SAT desde este servidor; cargue el archivo " + name + " descargado del portal del SAT.");
    }
}
