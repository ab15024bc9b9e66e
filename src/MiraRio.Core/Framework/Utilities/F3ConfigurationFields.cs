/*
 * Loads JSON configuration files found beside the executing assembly. GetConfiguredFields reads a
 * field list through a DynamicPropertyResolver, so the list comes from whichever JSON property the
 * caller names as the section. GetConfigSection reads key/value pairs with the default mapping.
 * The private loaders catch any exception and return default, and the public methods turn that
 * result into an empty list.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MiraRio.Core.Framework.Utilities
{
    public class F3ConfigurationFields
    {
        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = System.Reflection.Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// Deserializes the whole file with the CamposPrincipales member read from the property
        /// named fileConfigurationSection; a missing file or bad JSON leaves default(T).
        /// </summary>
        private static T LoadConfigurationFile<T>(string filePath, string fileConfigurationSection)
        {
            T f3Configuration = default(T);

            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    var data = sr.ReadToEnd();
                    JsonSerializerSettings jss = new JsonSerializerSettings();
                    jss.ContractResolver = new DynamicPropertyResolver(fileConfigurationSection);
                    f3Configuration = JsonConvert.DeserializeObject<T>(data, jss);
                }
            }
            catch (Exception ex)
            {
            }
            return f3Configuration;
        }


        /// <summary>
        /// Default mapping: properties match member names or their JsonProperty names.
        /// </summary>
        private static T LoadConfigurationFile<T>(string filePath)
        {
            T f3Configuration = default(T);

            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    var data = sr.ReadToEnd();
                    JsonSerializerSettings jss = new JsonSerializerSettings();
                    f3Configuration = JsonConvert.DeserializeObject<T>(data, jss);
                }
            }
            catch (Exception ex)
            {
            }
            return f3Configuration;
        }

        /// <summary>
        /// Only a member named CamposPrincipales is remapped, so the section name has no effect on
        /// F3Configuration, which has just SqlDateFormat.
        /// </summary>
        private static F3Configuration LoadConfigurationSectionFile(string filePath, string fileConfigurationSection)
        {
            F3Configuration f3Configuration = null;

            try
            {
                using (StreamReader sr = new StreamReader(filePath))
                {
                    var data = sr.ReadToEnd();
                    JsonSerializerSettings jss = new JsonSerializerSettings();
                    jss.ContractResolver = new DynamicPropertyResolver(fileConfigurationSection);
                    f3Configuration = JsonConvert.DeserializeObject<F3Configuration>(data, jss);
                }
            }
            catch (Exception ex)
            {
            }
            return f3Configuration;
        }

        /// <summary>
        /// Returns an empty list when the file, the section or its list is missing, or when more
        /// than 20 distinct names remain.
        /// </summary>
        public static List<string> GetConfiguredFields(string fileConfigurationSection)
        {
            List<string> configuredFields = null;
            F3ConfiguredFields section = null;

            string dir = AssemblyDirectory;
            var f3Configuration = LoadConfigurationFile<F3ConfiguredFields>(dir + @"\CamposPrincipalesTags.json", fileConfigurationSection);

            if (f3Configuration != null && f3Configuration.CamposPrincipales != null)
            {
                section = f3Configuration;
                // section and f3Configuration are one object, so the de-duplicated list is what
                // configuredFields returns, e.g. [A, B, A] becomes [A, B].
                section.CamposPrincipales = section.CamposPrincipales.Distinct().ToList();

                configuredFields = f3Configuration.CamposPrincipales;

                // The limit is checked after de-duplication: 25 entries with 10 repeats leave 15
                // and pass, while 21 distinct names give an empty list.
                if (f3Configuration.CamposPrincipales.Count > 20)
                    configuredFields = new List<string>();
            }
            else
            {
                configuredFields = new List<string>();
            }

            return configuredFields;
        }


        /// <summary>
        /// Returns an empty list if loading failed; a loaded file with no Fields property returns
        /// null.
        /// </summary>
        public static List<F3KeyField> GetConfigSection()
        {

            string dir = AssemblyDirectory;
            var configKeys = LoadConfigurationFile<F3ConfiguredKeyFields>(dir + @"\ExtraConfiguration.json");
            if (configKeys != null)
                return configKeys.Fields;
            else
                return new List<F3KeyField>();
        }

    }

    public class F3ConfiguredFields
    {
        [JsonProperty]
        public List<string> CamposPrincipales;
    }

    public class F3ConfiguredKeyFields
    {
        [JsonProperty]
        public List<F3KeyField> Fields;
    }

    public class F3KeyField
    {
        [JsonProperty]
        public string Key { get; set; }
        [JsonProperty]
        public string Value { get; set; }
    }

    public class F3Configuration
    {
        [JsonProperty]
        public string SqlDateFormat { get; set; }
    }

    /// <summary>
    /// Renames only a member called CamposPrincipales to the name given at construction; every
    /// other member keeps the default mapping.
    /// </summary>
    public class DynamicPropertyResolver : DefaultContractResolver
    {
        private string propertyName;
        public static readonly DynamicPropertyResolver Instance = new DynamicPropertyResolver();

        public DynamicPropertyResolver() { }

        public DynamicPropertyResolver(string name)
        {
            propertyName = name;
        }

        protected override Newtonsoft.Json.Serialization.JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (property.PropertyName == "CamposPrincipales")
            {
                property.PropertyName = propertyName;
            }
            return property;
        }
    }
}
