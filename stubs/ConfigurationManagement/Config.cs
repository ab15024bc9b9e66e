// Stand-in for the configuration library ConfigurationManagement: values of the storage client's settings files
// <DIRECTORIOBASE>/ConfiguradorADD/<name>.config, the folder named in the registry as SaciServerEP finds it.
using System;
using System.IO;
using System.Xml;
using Microsoft.Win32;

namespace ConfigurationManagement
{
    public interface IConfigurationManagement
    {
        string GetValueToString(string aArchivo, string aSeccion, string aLlave);
    }

    public class Config : IConfigurationManagement
    {
        private static readonly string[] registryKeys =
        {
            @"SOFTWARE\Computación en Acción, SA CV\LORLEREL I Almacen Digital",
            @"SOFTWARE\WOW6432Node\Computación en Acción, SA CV\LORLEREL I Almacen Digital"
        };

        /// <summary>
        /// The value of the last &lt;add key="aLlave" value="..."/&gt; under /configuration/aSeccion in the file
        /// aArchivo.config; "" when the folder, the file or the key is missing.
        /// </summary>
        public string GetValueToString(string aArchivo, string aSeccion, string aLlave)
        {
            string folder = null;
            foreach (string path in registryKeys)
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
                    if (string.IsNullOrEmpty(folder)) folder = key?.GetValue("DIRECTORIOBASE")?.ToString();
            if (string.IsNullOrEmpty(folder)) return "";
            string file = Path.Combine(folder, "ConfiguradorADD", aArchivo + ".config");
            if (!File.Exists(file)) return "";
            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(file);
            string value = "";
            foreach (XmlElement add in doc.SelectNodes("/configuration/" + aSeccion + "//add"))
                if (add.GetAttribute("key") == aLlave) value = add.GetAttribute("value");
            return value;
        }
    }
}
