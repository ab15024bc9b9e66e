// Stand-in for the services behind 008's Client, as one HTTP server on 127.0.0.1: the Data Lake sign-in (users of
// data/users.txt), its licence lookups (a licence server stand-in: it always refuses), its request status
// (api/cfdiDownload), the key gateway and the bulk download service that the ContpaqiNode stand-in calls.
// Start: mono CfdiDownload.Server.exe <port> [seconds until a request is ready, default 2]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using ContpaqiNode.CfdiDownload.Client.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.X509;

namespace CfdiDownload.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            new StandIn(args.Length > 1 ? int.Parse(args[1]) : 2).Start(port);
            Console.WriteLine("CfdiDownload stand-in listening on http://127.0.0.1:{0}/", port);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class StandIn
    {
        private const int Pendiente = 1, Listo = 10;

        private class Cfdi { public string Uuid, Emisor, Receptor, Tipo, Total, Path; public DateTime Fecha; }
        private class Record { public Guid Id; public string Instance, Rfc; public DateTime Created; public List<Cfdi> Documents; }
        private class Session { public string User; public DateTime ExpiresOn; }

        private class HttpError : Exception
        {
            public int Code; public object Body;
            public HttpError(int code, string description, object body) : base(description) { Code = code; Body = body; }
        }

        private readonly string _data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        private readonly Dictionary<string, string[]> _users;
        private readonly List<Cfdi> _cfdis;
        private readonly AsymmetricCipherKeyPair _gatewayKey;
        private readonly TimeSpan _delay;
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();
        private readonly ConcurrentDictionary<Guid, Record> _requests = new ConcurrentDictionary<Guid, Record>();
        private HttpListener _listener;

        public StandIn(int delaySeconds)
        {
            _delay = TimeSpan.FromSeconds(delaySeconds);
            _users = File.ReadAllLines(Path.Combine(_data, "users.txt")).Where(l => l.Trim() != "" && !l.StartsWith("#"))
                .Select(l => l.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToDictionary(p => p[0]);
            _cfdis = Directory.GetFiles(Path.Combine(_data, "cfdi"), "*.xml").Select(ReadCfdi).ToList();
            _gatewayKey = GatewayKey(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gateway.key"));
        }

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = _listener.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop() { _listener.Close(); }

        private void Handle(HttpListenerContext context)
        {
            var response = context.Response;
            object result;
            try
            {
                result = Route(context.Request);
                response.StatusCode = 200;
            }
            catch (HttpError e)
            {
                response.StatusCode = e.Code;
                response.StatusDescription = e.Message;
                result = e.Body;
            }
            catch (Exception e)
            {
                response.StatusCode = 500;
                result = new { e.Message, ServiceException = e.GetType().Name };
            }
            var bytes = result as byte[] ?? Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
            response.ContentType = result is byte[] ? "text/plain; charset=utf-8" : "application/json; charset=utf-8";
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private object Route(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.TrimStart('/');
            string[] part = path.Split('/');
            string baseUrl = request.Url.GetLeftPart(UriPartial.Authority) + "/";
            JToken body = null;
            if (request.HasEntityBody)
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = JToken.Parse(reader.ReadToEnd());

            // Data Lake: sign-in
            if (path == "api/Auth/LoginUser")
                return Login((string)body["Credentials"]["User"], (string)body["Credentials"]["Password"]);
            if (path == "api/Auth/ValidateToken")
                return TokenOf(request.Headers["Authorization"], Authorize(request));
            if (path == "api/Auth/Session/ReleaseByAuthorizationHeader")
            {
                Authorize(request);
                return _sessions.TryRemove(request.Headers["Authorization"], out _);
            }
            // Data Lake: licence lookups; no licence for anyone
            if (path == "api/UserLicenses")
            {
                Authorize(request);
                return new object[0];
            }
            // Data Lake: status of a request, api/cfdiDownload/{instance}/{id}
            if (path.StartsWith("api/cfdiDownload/") && part.Length == 4)
            {
                Authorize(request);
                Guid.TryParse(part[3], out Guid id);
                Record record;
                if (!_requests.TryGetValue(id, out record) || record.Instance != part[2])
                    throw new HttpError(404, "Not Found", new { Message = "No existe la solicitud", ServiceException = "NotFound" });
                int status = StatusOf(record);
                return new { Count = record.Documents.Count.ToString(), StatusId = status, CodeError = (string)null, CfdisURLs = status == Listo ? CfdiUrls(record, baseUrl) : null };
            }
            // Key gateway
            if (path == "api/MasterKey/RSA_2048")
                return new { Base64Key = Convert.ToBase64String(SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(_gatewayKey.Public).GetDerEncoded()), ExpirationDate = DateTime.Now.AddHours(1) };
            // Download service
            if (path == "api/MassiveDownload/Request")
            {
                AuthorizeIsv(request);
                var download = body["Request"].ToObject<DownloadRequest>();
                string rfc = OpenEfirma(body["Certificate"]);
                if (rfc != download.RFC)
                    throw Detail(400, "La e.firma no es del RFC de la solicitud");
                var record = new Record
                {
                    Id = Guid.NewGuid(), Instance = download.InstanceID?.ToString() ?? "", Rfc = rfc, Created = DateTime.Now,
                    Documents = _cfdis.Where(c => ((download.Type != RequestTypeEnum.Recibidos && c.Emisor == rfc) || (download.Type != RequestTypeEnum.Emitidos && c.Receptor == rfc))
                        && c.Fecha >= download.StartDate.DateTime && c.Fecha <= download.EndDate.DateTime).ToList()
                };
                _requests[record.Id] = record;
                return record.Id;
            }
            if (path.StartsWith("api/MassiveDownload/GetAll/"))
            {
                AuthorizeIsv(request);
                var record = Find(part[3]);
                if (OpenEfirma(body) != record.Rfc)
                    throw Detail(400, "La e.firma no es del RFC de la solicitud");
                if (StatusOf(record) != Listo)
                    throw Detail(400, "La solicitud aun no esta lista");
                return new GetAllResult { CfdiURLs = CfdiUrls(record, baseUrl), MetadataURLs = new[] { baseUrl + "files/" + record.Id + "/metadata.txt" } };
            }
            if (path == "api/ISVDownload/Status")
            {
                AuthorizeIsv(request);
                return body.ToObject<List<Guid>>().Select(id => Find(id.ToString())).Select(r => new GetStatusResult
                {
                    RequestID = r.Id, StatusID = StatusOf(r), Status = StatusOf(r) == Listo ? "Listo" : "Pendiente", NumberDocuments = r.Documents.Count
                }).ToList();
            }
            // Files of a ready request, files/{id}/{uuid}.xml or files/{id}/metadata.txt
            if (path.StartsWith("files/") && part.Length == 3)
            {
                var record = Find(part[1]);
                if (StatusOf(record) == Listo && part[2] == "metadata.txt")
                    return Encoding.UTF8.GetBytes("Uuid~RfcEmisor~RfcReceptor~FechaEmision~Monto~EfectoComprobante\r\n" + string.Concat(record.Documents.Select(d =>
                        string.Join("~", d.Uuid, d.Emisor, d.Receptor, d.Fecha.ToString("yyyy-MM-ddTHH:mm:ss"), d.Total, d.Tipo) + "\r\n")));
                var document = record.Documents.FirstOrDefault(d => d.Uuid + ".xml" == part[2]);
                if (StatusOf(record) == Listo && document != null)
                    return File.ReadAllBytes(document.Path);
            }
            throw Detail(404, "No existe " + path);
        }

        private object Login(string user, string password)
        {
            string[] row;
            if (user == null || !_users.TryGetValue(user, out row) || row[1] != password)
                throw new HttpError(401, "Credenciales incorrectas", new { Message = "Credenciales incorrectas", ServiceException = "Unauthorized" });
            var bytes = new byte[24];
            new SecureRandom().NextBytes(bytes);
            string token = "Bearer " + Convert.ToBase64String(bytes);
            var session = _sessions[token] = new Session { User = user, ExpiresOn = DateTime.Now.AddHours(8) };
            return new { AccessToken = TokenOf(token, session) };
        }

        private object TokenOf(string token, Session session)
        {
            return new { AuthorizationHeader = token, IdentityID = session.User, session.ExpiresOn };
        }

        private Session Authorize(HttpListenerRequest request)
        {
            Session session;
            if (!_sessions.TryGetValue(request.Headers["Authorization"] ?? "", out session) || session.ExpiresOn < DateTime.Now)
                throw new HttpError(401, "Unauthorized", new { Message = "El token no es valido", ServiceException = "Unauthorized" });
            return session;
        }

        private void AuthorizeIsv(HttpListenerRequest request)
        {
            string token = request.Headers["Authorization"] ?? "";
            if (!_users.Values.Any(u => u.Length > 2 && u[2] == token) && !_sessions.ContainsKey(token))
                throw Detail(401, "El token no es valido");
        }

        private static HttpError Detail(int code, string detail)
        {
            return new HttpError(code, code == 404 ? "Not Found" : code == 401 ? "Unauthorized" : "Bad Request", new { Detail = detail });
        }

        private Record Find(string id)
        {
            Record record;
            Guid.TryParse(id, out Guid guid);
            if (!_requests.TryGetValue(guid, out record))
                throw Detail(404, "No existe la solicitud");
            return record;
        }

        private int StatusOf(Record record) { return DateTime.Now - record.Created >= _delay ? Listo : Pendiente; }

        private static List<string> CfdiUrls(Record record, string baseUrl)
        {
            return record.Documents.Select(d => baseUrl + "files/" + record.Id + "/" + d.Uuid + ".xml").ToList();
        }

        /// <summary>Unwraps the session key with the gateway's private key, decrypts the e.firma, opens its private key
        /// with its password and returns the RFC of its certificate.</summary>
        private string OpenEfirma(JToken token)
        {
            var request = token.ToObject<DecryptCertificateRequest>();
            X509Certificate certificate;
            AsymmetricKeyParameter privateKey;
            try
            {
                var oaep = new OaepEncoding(new RsaEngine(), new Sha256Digest());
                oaep.Init(false, _gatewayKey.Private);
                byte[] sessionKey = oaep.ProcessBlock(request.SessionKey, 0, request.SessionKey.Length);
                certificate = new X509CertificateParser().ReadCertificate(Decrypt(request.Certificate, sessionKey));
                string password = Encoding.UTF8.GetString(Decrypt(request.Password, sessionKey));
                byte[] key = Decrypt(request.PrivateKey, sessionKey);
                try { privateKey = PrivateKeyFactory.DecryptKey(password.ToCharArray(), key); }
                catch (Exception) { throw Detail(400, "La contrasena de la llave privada no es correcta"); }
            }
            catch (HttpError) { throw; }
            catch (Exception) { throw Detail(400, "No se pudo descifrar la e.firma"); }
            if (!((RsaKeyParameters)certificate.GetPublicKey()).Modulus.Equals(((RsaKeyParameters)privateKey).Modulus))
                throw Detail(400, "La llave privada no es del certificado");
            return certificate.SubjectDN.GetValueList(X509Name.UniqueIdentifier).FirstOrDefault()?.Split(' ')[0];
        }

        private static byte[] Decrypt(byte[] data, byte[] sessionKey)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = sessionKey;
                aes.IV = data.Take(16).ToArray();
                using (var decryptor = aes.CreateDecryptor())
                    return decryptor.TransformFinalBlock(data, 16, data.Length - 16);
            }
        }

        /// <summary>The gateway's RSA key, made at the first start and kept beside the program so that the key that
        /// clients cache stays valid across starts.</summary>
        private static AsymmetricCipherKeyPair GatewayKey(string file)
        {
            if (!File.Exists(file))
            {
                var generator = new RsaKeyPairGenerator();
                generator.Init(new KeyGenerationParameters(new SecureRandom(), 2048));
                File.WriteAllBytes(file, PrivateKeyInfoFactory.CreatePrivateKeyInfo(generator.GenerateKeyPair().Private).GetDerEncoded());
            }
            var key = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(File.ReadAllBytes(file));
            return new AsymmetricCipherKeyPair(new RsaKeyParameters(false, key.Modulus, key.PublicExponent), key);
        }

        private static Cfdi ReadCfdi(string file)
        {
            var root = XDocument.Load(file).Root;
            Func<string, XElement> node = name => root.Descendants().First(e => e.Name.LocalName == name);
            return new Cfdi
            {
                Uuid = (string)node("TimbreFiscalDigital").Attribute("UUID"), Emisor = (string)node("Emisor").Attribute("Rfc"),
                Receptor = (string)node("Receptor").Attribute("Rfc"), Fecha = (DateTime)root.Attribute("Fecha"),
                Total = (string)root.Attribute("Total"), Tipo = (string)root.Attribute("TipoDeComprobante"), Path = file
            };
        }
    }
}
