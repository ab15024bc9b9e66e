// Stand-in for the document storage back end's services (in process, for the site): their shared state. The data
// folder is the Saci store's (so the REST face reads what the site stores) and also holds users.txt (sign-in),
// configuration.txt (the components' settings) and what the services write (mail configuration, outbox, certificates,
// SAT lists). Sessions and their values are kept in memory.
using Newtonsoft.Json;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;
using Saci.Store;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Saci.Services
{
    public static class Backend
    {
        /// <summary>The version of the ADD index format this back end writes; older company indexes need a conversion.</summary>
        public const string AddVersion = "12.1.0";
        static readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        static readonly Dictionary<string, Dictionary<string, string>> values = new Dictionary<string, Dictionary<string, string>>();
        static string data, catalogue;
        static SaciStore store;
        static List<string[]> config;

        /// <summary>The data folder: the variable SACI_DATA or else the appSettings value SaciData, relative to the site.</summary>
        public static string DataFolder
        {
            get
            {
                if (data == null) DataFolder = Environment.GetEnvironmentVariable("SACI_DATA") ?? ConfigurationManager.AppSettings["SaciData"] ?? "data";
                return data;
            }
            set
            {
                data = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, value));
                Environment.SetEnvironmentVariable("SACI_DATA", data);
                store = null;
                config = null;
            }
        }

        /// <summary>Where tags.txt and catalogos.txt are (SACI_CATALOGUE); the data folder unless set.</summary>
        public static string CatalogueFolder
        {
            get => catalogue ?? Environment.GetEnvironmentVariable("SACI_CATALOGUE");
            set { catalogue = value; store = null; }
        }

        public static SaciStore Store
        {
            get => store ?? (store = new SaciStore(DataFolder, CatalogueFolder == null ? null : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CatalogueFolder)));
            set => store = value;
        }

        public static string PathOf(string name) => Path.Combine(DataFolder, name);

        /// <summary>The lines of users.txt: name|password|admin flag (1 or 0).</summary>
        public static List<string[]> Users() => SaciStore.Lines(PathOf("users.txt"), 3);

        public static string NewSession(Session session)
        {
            session.guid = Guid.NewGuid().ToString();
            lock (sessions) sessions[session.guid] = session;
            return session.guid;
        }

        public static Session Session(string guid)
        {
            lock (sessions)
                return guid != null && sessions.TryGetValue(guid, out var s) ? s : throw new Exception("La sesión no existe o ha terminado.");
        }

        public static void Release(string guid)
        {
            lock (sessions) { sessions.Remove(guid ?? ""); values.Remove(guid ?? ""); }
        }

        /// <summary>The values kept for a session or a module (such as "Queue").</summary>
        public static Dictionary<string, string> Values(string owner)
        {
            lock (sessions) return values.TryGetValue(owner ?? "", out var v) ? v : values[owner ?? ""] = new Dictionary<string, string>();
        }

        /// <summary>The session's ObSession (user, company...) kept under key, or an exception when none was set.</summary>
        public static ObSession ObSession(string guid, string key = "ObSession")
        {
            Session(guid);
            return Values(guid).TryGetValue(key, out var json) ? JsonConvert.DeserializeObject<ObSession>(json) : throw new Exception("La sesión no tiene valor " + key + ".");
        }

        /// <summary>The company index selected in the session.</summary>
        public static Company Company(string guid)
        {
            var ob = ObSession(guid);
            return Guid.TryParse(ob.ControlTagSaci?.GuidDSL, out var g) && Store.Find(g) is Company c ? c : throw new Exception("No hay una empresa seleccionada en la sesión.");
        }

        public static Company Company(Guid guid) => Store.Find(guid) ?? throw new Exception("El índice " + guid + " no existe.");

        /// <summary>configuration.txt: app|section|key|locked (1 or 0)|description|value (the rest of the line).</summary>
        public static List<string[]> Config
        {
            get { lock (sessions) return config ?? (config = SaciStore.Lines(PathOf("configuration.txt"), 6)); }
        }

        public static void WriteConfig()
        {
            var head = File.ReadAllLines(PathOf("configuration.txt")).TakeWhile(l => l.StartsWith("#"));
            lock (sessions) File.WriteAllLines(PathOf("configuration.txt"), head.Concat(Config.Select(x => string.Join("|", x))));
        }

        /// <summary>A setting's value with %VARIABLES% (such as %SACI_DATA%) expanded, null when not set.</summary>
        public static string Setting(string app, string section, string key)
        {
            var row = Config.FirstOrDefault(x => x[0] == app && x[1] == section && x[2] == key);
            return row == null ? null : Environment.ExpandEnvironmentVariables(row[5]);
        }
    }
}
