// Stand-in for the back end's session entities (SaciEntities.Sessions) and its security and session services
// (SaciReferences.SecurityService, SaciReferences.SessionsServices): sign-in against users.txt, sessions and their
// values kept in memory by Saci.Services.Backend.
using Newtonsoft.Json;
using Saci.Services;
using SaciEntities.Sessions;
using SaciEntities.Sessions.Etc;
using System;
using System.Linq;

namespace SaciEntities.Sessions
{
    public enum Type { Comercial, Admin, Administrator, Satellite, Viewer, NOMINASEXT, CONTASAT, IDEAS, EXCED, EXPVEXT, ADDEXT }

    public class Aplication
    {
        public Type type { get; set; }
        public string version { get; set; }
        public string name { get; set; }
    }

    public class User
    {
        public string name { get; set; }
        public string password { get; set; }
    }

    public class Session
    {
        public string guid { get; set; }
        public Aplication aplication { get; set; }
        public User user { get; set; }
    }
}

namespace SaciEntities.Sessions.Etc
{
    public class ControlTagSaci
    {
        public string Rfc { get; set; }
        public string GuidDSL { get; set; }
    }

    /// <summary>What the site keeps of a session: its guid, user, selected company (name, RFC, index).</summary>
    public class ObSession
    {
        public string Guid { get; set; }
        public string User { get; set; }
        public string Company { get; set; }
        public ControlTagSaci ControlTagSaci { get; set; }
    }
}

namespace SaciReferences.SecurityService
{
    public interface ISecurityServices
    {
        bool Authorize(string guidSession, Guid feature);
        Session Login(Session session);
        void Release(Session session);
    }

    public class SecurityServicesClient : ISecurityServices
    {
        /// <summary>Whether the session's user has the feature: the administration feature (Security/AppSettings/AdminFeature)
        /// needs the user's admin flag, any other feature a live session.</summary>
        public bool Authorize(string guidSession, Guid feature)
        {
            var session = Backend.Session(guidSession);
            return !Guid.TryParse(Backend.Setting("Security", "AppSettings", "AdminFeature"), out var admin) || feature != admin
                || Backend.Users().Any(u => string.Equals(u[0], session.user.name, StringComparison.OrdinalIgnoreCase) && u[2] == "1");
        }

        /// <summary>Opens a session for a user of users.txt with the right password; null otherwise.</summary>
        public Session Login(Session session)
        {
            var user = Backend.Users().FirstOrDefault(u => string.Equals(u[0], session?.user?.name, StringComparison.OrdinalIgnoreCase) && u[1] == session.user.password);
            if (user == null) return null;
            var open = new Session { aplication = session.aplication ?? new Aplication(), user = new User { name = user[0] } };
            Backend.NewSession(open);
            return open;
        }

        public void Release(Session session) => Backend.Release(session?.guid);
    }
}

namespace SaciReferences.SessionsServices
{
    public interface ISessionServices
    {
        Session GetSession(Session session);
        ObSession GetValueObSession(Session session, string key);
        void SetValueObSession(Session session, string key, ObSession value);
        string[] GetValues(Session session);
        int GetValueLength(Session session, string key);
        string GetValueExt(Session session, string key, int part);
    }

    public class SessionServicesClient : ISessionServices
    {
        /// <summary>Size of the parts GetValueExt answers in.</summary>
        public const int PartSize = 4096;

        public Session GetSession(Session session) => Backend.Session(session?.guid);

        public ObSession GetValueObSession(Session session, string key) => Backend.ObSession(session?.guid, key);

        public void SetValueObSession(Session session, string key, ObSession value)
        {
            Backend.Session(session?.guid);
            Backend.Values(session.guid)[key] = JsonConvert.SerializeObject(value);
        }

        /// <summary>The session's plain values as "key=value" (not its ObSession).</summary>
        public string[] GetValues(Session session)
        {
            Backend.Session(session?.guid);
            return Backend.Values(session.guid).Where(v => v.Key != "ObSession").Select(v => v.Key + "=" + v.Value).ToArray();
        }

        /// <summary>Length of a value of a session or module (such as "Queue"); 0 when not set.</summary>
        public int GetValueLength(Session session, string key) => Backend.Values(session?.guid).TryGetValue(key, out var v) ? v.Length : 0;

        /// <summary>Part (from 1) of a value of a session or module, PartSize characters long.</summary>
        public string GetValueExt(Session session, string key, int part)
        {
            var v = Backend.Values(session?.guid).TryGetValue(key, out var s) ? s : "";
            var start = Math.Min((part - 1) * PartSize, v.Length);
            return v.Substring(start, Math.Min(PartSize, v.Length - start));
        }

        /// <summary>Close and Abort of the WCF client: the service runs in process and holds no channel to end.</summary>
        public void Close() { }

        public void Abort() { }
    }
}
