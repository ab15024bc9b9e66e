// Stand-in for the back end's configuration and delivery services (SaciReferences.ConfigurationServices,
// SaciReferences.DeliveryServices): the components' settings from configuration.txt, the mail configurations kept
// in mailconfig.json, and mail written as .eml files to the outbox folder (Delivery/AppSettings/PickupDirectory),
// as there is no mail server here.
using Newtonsoft.Json;
using Saci.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SaciReferences.ConfigurationServices
{
    public class entry
    {
        public string keyField { get; set; }
        public string valueField { get; set; }
        public bool lockAttributesField { get; set; }
        public string descriptionField { get; set; }
    }

    public class ConfigurationClient
    {
        public object GetValue(string app, string section, string key) => Backend.Setting(app, section, key);

        public Dictionary<string, entry> GetValues(string app, string section) => Backend.Config.Where(x => x[0] == app && x[1] == section)
            .ToDictionary(x => x[2], x => new entry { keyField = x[2], valueField = x[5], lockAttributesField = x[3] == "1", descriptionField = x[4] });

        /// <summary>Changes the settings of a section (keys as given, or as the site's controls name them, "ctrl_section_key");
        /// a locked setting keeps its value, an unknown one is added. Write keeps them.</summary>
        public void SetValues(string app, string section, Dictionary<string, entry> values)
        {
            foreach (var v in values)
            {
                var key = v.Key.StartsWith("ctrl_" + section + "_") ? v.Key.Substring(section.Length + 6) : v.Key;
                var row = Backend.Config.FirstOrDefault(x => x[0] == app && x[1] == section && x[2] == key);
                if (row == null) Backend.Config.Add(row = new[] { app, section, key, "0", "", "" });
                if (row[3] != "1") row[5] = (v.Value?.valueField ?? "").Replace("\r", "").Replace("\n", " ");
            }
        }

        public void Write(string app) => Backend.WriteConfig();
    }
}

namespace SaciReferences.DeliveryServices
{
    public enum MailConfigsMailConfigMailService { Exchange, Smtp }

    public enum SaveType { Create, Delete }

    public class MailConfigsMailConfig
    {
        public MailConfigsMailConfigMailService mailService { get; set; }
        public string servername { get; set; }
        public bool enableSSL { get; set; }
        public bool implicitSSL { get; set; }
        public int port { get; set; }
        public string smtp { get; set; }
        public string password { get; set; }
        public string username { get; set; }
    }

    public class Atachment { }

    public class MailDocument
    {
        public string From { get; set; }
        public string To { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public bool IsBodyHtml { get; set; }
        public MailConfigsMailConfig MailConfig { get; set; }
        public Atachment[] Atachments { get; set; }
    }

    public partial class DeliveryClient
    {
        static string ConfigFile => Backend.PathOf("mailconfig.json");

        /// <summary>The mail configurations, one per mail service.</summary>
        public MailConfigsMailConfig[] GetMailConfig(string guidSession)
        {
            Backend.Session(guidSession);
            return File.Exists(ConfigFile) ? JsonConvert.DeserializeObject<MailConfigsMailConfig[]>(File.ReadAllText(ConfigFile)) : new MailConfigsMailConfig[0];
        }

        /// <summary>Creates (or replaces) or deletes the configuration of the given mail service.</summary>
        public void SaveMailConfig(string guidSession, MailConfigsMailConfig config, SaveType type)
        {
            var all = GetMailConfig(guidSession).Where(c => c.mailService != config.mailService).ToList();
            if (type == SaveType.Create) all.Add(config);
            File.WriteAllText(ConfigFile, JsonConvert.SerializeObject(all.OrderBy(c => c.mailService), Formatting.Indented));
        }

        /// <summary>Writes the message to the outbox folder as an .eml file.</summary>
        public void DeliverMailBase(string guidSession, MailDocument mail)
        {
            Backend.Session(guidSession);
            if (string.IsNullOrWhiteSpace(mail.To)) throw new Exception("El correo no tiene destinatario.");
            var outbox = Backend.Setting("Delivery", "AppSettings", "PickupDirectory") ?? Backend.PathOf("outbox");
            Directory.CreateDirectory(outbox);
            var headers = new[] { "From: " + mail.From, "To: " + mail.To, "Subject: " + mail.Title, "Date: " + DateTime.Now.ToString("R"),
                "X-Mail-Service: " + mail.MailConfig?.mailService + " " + mail.MailConfig?.servername, "Content-Type: text/" + (mail.IsBodyHtml ? "html" : "plain") + "; charset=utf-8" };
            File.WriteAllText(Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + ".eml"), string.Join("\r\n", headers) + "\r\n\r\n" + mail.Body);
        }
    }
}
