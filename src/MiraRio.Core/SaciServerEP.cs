/*
 * Finds a service endpoint once per process. The first read of getServer, taken under a lock,
 * looks up a base directory in the local-machine registry, opens an XML client configuration file
 * below it and caches the SaciEndPoint value. Later reads return the cached string.
 */
using System;
using Microsoft.Win32;
using System.Xml;
using System.IO;

namespace MiraRio.Core
{
	public sealed class SaciServerEP
	{
		static SaciServerEP instance = null;
		static readonly object padlock = new object();
		private static string _server = "";
		public static String getServer
		{
			get
			{
				lock (padlock)
				{
					if (instance == null)
					{
						// instance only marks that the lookup ran; it is set before the read, so
						// the lookup runs at most once.
						instance = new SaciServerEP();
						getServerFromConfig();
					}
					return _server;
				}
			}
		}

		private static void getServerFromConfig()
		{
			string regPathNuevo = @"SOFTWARE\Computación en Acción, SA CV\LORLEREL I Almacen Digital";
			string regPathViejo = @"SOFTWARE\WOW6432Node\Computación en Acción, SA CV\LORLEREL I Almacen Digital";
			string key = "DIRECTORIOBASE";
			string val = "";
			using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(regPathViejo))
			{
				if (rk != null)
				{
					object valObj = rk.GetValue(key);
					if (valObj != null)
					{
						val = valObj.ToString();
					}
				}
			}
			// The WOW6432Node path is tried first, and the other path is read only when that gives
			// no value.
			if (String.IsNullOrEmpty(val))
			{
				using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(regPathNuevo))
				{
					if (rk != null)
					{
						object valObj = rk.GetValue(key);
						if (valObj != null)
						{
							val = valObj.ToString();
						}
					}
				}
			}
			string endpoint = "";
			if (File.Exists(val + "\\ConfiguradorADD\\ConfigurationClient.config"))
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, external references in the document such as DTDs are not
				// fetched.
				doc.XmlResolver = null;
				doc.Load(val + "\\ConfiguradorADD\\ConfigurationClient.config");
				XmlNodeList nodeLst = doc.SelectNodes("/configuration/SaciClient/SaciClientSection/add");
				foreach (XmlNode node in nodeLst)
				{
					// When several entries match, the last one wins; a missing file leaves an
					// empty string.
					if (node.Attributes["key"].Value == "SaciEndPoint")
					{
						endpoint = node.Attributes["value"].Value;
					}
				}
			}
			_server = endpoint;
		}
	}
}
