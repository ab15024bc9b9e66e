/*
 * Static page methods that browser scripts call through ASP.NET AJAX, each returning a JSON or
 * HTML string built from remote service clients for configuration, mail delivery, digital storage,
 * stamping and sessions. Many of them read the ObSession stored under "ObSession" in the ASP.NET
 * session and pass its Guid to those services. Calls share state through the session: GetCompanies
 * stores the company list that SetCompany requires, and GetResponseMessageQueue remembers a queue
 * id that ThereIsLog and GetLastResponseMessageQueue read back. The configuration editor pairs
 * loaders and savers: LoadConfig and LoadConfigSec emit SaveItem lists with ids of the form
 * "ctrl_<section>_<key>", and SaveConfig and SaveConfigSec receive those lists back. Errors reach
 * the client in one of two ways: some methods throw a new Exception with a Spanish prefix, and
 * others put the text in AjaxResult.ObError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Services;
using System.Web.Script.Services;
using Ext.Net;
using SaciEntities.Sessions.Etc;
using SaciReferences.ConfigurationServices;
using Newtonsoft.Json;
using SaciReferences.DigitalStorageServices;
using DSLCommon;
using SaciReferences.FiscalServices;
using HttpDefault.App_Code;
using SaciReferences.SessionsServices;


using SaciReferences.DeliveryServices;
using UtilsExtensions;


namespace HttpDefault.App
{
	public partial class AjaxServices : System.Web.UI.Page
	{
		/// <summary>
		/// Session key for the List&lt;Company&gt; that GetCompanies stores; SetCompany refuses to
		/// switch company while this entry is missing.
		/// </summary>
		public const string COMPANIES = "companies";
		/// <summary>
		/// Session key for the most recent queue id passed to GetResponseMessageQueue; ThereIsLog
		/// tests it and GetLastResponseMessageQueue reads it.
		/// </summary>
		public const string LASTQUEUE = "lastQueue";
		protected void Page_Load(object sender, EventArgs e)
		{
		}
		[WebMethod]
		public static string GetMainMenu(string menuName, string extraParams)
		{
			// extraParams is parsed outside the try, so a parse failure reaches the caller with
			// its own exception, not with the menu message below.
			var jsonExtraParams = extraParams.ParseToJson<MenuExtraParams>();
			string jsonResult = string.Empty;
			List<TopMenu> topMenuList = new List<TopMenu>();
			try
			{
				// The MenuManager result is serialized as it is; on any failure the caller sees
				// only the fixed message, without the inner exception text.
				jsonResult = JsonConvert.SerializeObject(MenuManager.GetMainMenu(menuName, jsonExtraParams));
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible cargar el menu principal. Hubo un error en la carga del menu principal.");
			}
			return jsonResult;
		}
		[WebMethod]
		public static string LoadComponents()
		{
			string jsonResult = string.Empty;
			try
			{
				// Fixed candidate application names. Each one is listed only if the configuration
				// service returns at least one AppSettings entry for it, and each name is also the
				// configName later given to LoadConfig and SaveConfig.
				List<TopMenu> aplicationList = new List<TopMenu> {
					new TopMenu{ Title = "DigitalStorage" },
					new TopMenu{ Title = "Fiscal" },
					new TopMenu{ Title = "Delivery" },
					new TopMenu{ Title = "Reporting" },
					new TopMenu{ Title = "Saci" },
					new TopMenu{ Title = "Adminpaq" },
					new TopMenu{ Title = "Security" }
				};

				ConfigurationClient cs = new ConfigurationClient();
				List<TopMenu> topMenu = new List<TopMenu>();
				foreach (var menu in aplicationList)
				{
					// GetValues returns a dictionary of entries, and a count of zero leaves the
					// application out of the menu.
					if (cs.GetValues(menu.Title, "AppSettings").Count > 0)
					{
						var title = string.Empty;
						try
						{
							// Looks up a display caption in ConfigResource keyed by the raw
							// application name; any lookup failure is swallowed, leaving title
							// empty so the raw name is used instead.
							title = (string)HttpContext.GetGlobalResourceObject("ConfigResource", menu.Title);
						}
						catch (Exception)
						{
						}

						// The copy, not the candidate from the fixed list, is what gets modified
						// and added to the result.
						var topMenuItem = new TopMenu()
						{
							Title = menu.Title,
							Url = menu.Url,
							SubMenu = menu.SubMenu,
							ExtraCls = menu.ExtraCls,
							IconCls = menu.IconCls,
							IsActive = menu.IsActive,
							JSFunction = menu.JSFunction
						};
						title = string.IsNullOrEmpty(title) ? topMenuItem.Title : title;
						// The script call carries the raw name first and the caption second; with
						// no resource caption, "Fiscal" yields
						// admin.fnLoadConfig('Fiscal','Fiscal');.
						topMenuItem.JSFunction = "admin.fnLoadConfig('" + topMenuItem.Title + "','" + title + "');";
						// Title is replaced only after JSFunction has been built, so the function
						// still holds the raw configuration name.
						topMenuItem.Title = title;
						topMenu.Add(topMenuItem);
					}
				}
				// The mail configuration entry is appended last and unconditionally, whatever the
				// configuration service returned.
				var em = new TopMenu();
				em.Title = "Configuración de correo";
				em.JSFunction = "admin.fnLoadConfigEmail();";
				topMenu.Add(em);
				jsonResult = JsonConvert.SerializeObject(topMenu);
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible cargar la configuración. Hubo un error en la carga del archivo de configuración. Mensaje:" + ex.Message);
			}
			return jsonResult;
		}
		[WebMethod]
		public static string LoadConfigEmail()
		{
			string jsonResult;
			List<EmailItem> emailConfig = new List<EmailItem>();
			try
			{
				DeliveryClient cl = new DeliveryClient();
				// Without an ObSession the cast gives null and the Guid access below fails, which
				// ends in the load error message.
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];

				foreach (MailConfigsMailConfig mailConfig in cl.GetMailConfig(objSession.Guid))
				{


					// The mailService enum is sent as its name so that SaveEmailConfig can parse
					// it back with Enum.TryParse; port becomes its decimal text.
					emailConfig.Add(new EmailItem()
					{
						mailService = Enum.GetName(mailConfig.mailService.GetType(), mailConfig.mailService),
						servername = mailConfig.servername,
						enableSSL = mailConfig.enableSSL,
						implicitSSL = mailConfig.implicitSSL,
						port = mailConfig.port.ToString() ?? "",
						smtp = mailConfig.smtp,
						password = mailConfig.password,
						username = mailConfig.username
					});
				}
				jsonResult = JsonConvert.SerializeObject(emailConfig);
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible cargar la configuración. Hubo un error en la carga del archivo de configuración. Mensaje:" + ex.Message);
			}
			return jsonResult;
		}
		[WebMethod]
		public static void SaveEmailConfig(string configSavetype, string jsonSave)
		{

			// Declared before the try so the catch can choose its verb; a failure before
			// configSavetype is parsed leaves it at Create, and the message then says "guardar".
			SaveType configSavetypes = SaveType.Create;

			try
			{

				SaciReferences.DeliveryServices.DeliveryClient cl = new SaciReferences.DeliveryServices.DeliveryClient();
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
				EmailItem objEmailRM = jsonSave.ParseToJson<EmailItem>();
				SaciReferences.DeliveryServices.MailConfigsMailConfig objEmail = new SaciReferences.DeliveryServices.MailConfigsMailConfig();
				MailConfigsMailConfigMailService mailService = MailConfigsMailConfigMailService.Exchange;
				// The match is case-sensitive, and the return value is not checked.
				Enum.TryParse(objEmailRM.mailService, false, out mailService);
				objEmail.mailService = mailService;
				objEmail.servername = objEmailRM.servername;
				objEmail.enableSSL = objEmailRM.enableSSL;
				objEmail.implicitSSL = objEmailRM.implicitSSL;
				try
				{
					// A blank or whitespace port leaves objEmail.port unset. Text such as "25a"
					// makes Int32.Parse throw, and the outer catch wraps "El campo puerto no es
					// valido" a second time.
					if (!string.IsNullOrWhiteSpace(objEmailRM.port))
					{
						objEmail.port = Int32.Parse(objEmailRM.port);
					}
				}
				catch
				{
					throw new Exception("El campo puerto no es valido");
				}

				objEmail.smtp = objEmailRM.smtp;
				objEmail.password = objEmailRM.password;
				objEmail.username = objEmailRM.username;
				// configSavetype text such as "Delete" selects the operation; the match is
				// case-sensitive.
				Enum.TryParse(configSavetype, false, out configSavetypes);
				cl.SaveMailConfig(objSession.Guid, objEmail, configSavetypes);


			}
			catch (Exception ex)
			{
				// The verb is "eliminar" only for SaveType.Delete and "guardar" otherwise; the
				// "160899|" prefix is removed from the inner message before it is shown.
				throw new Exception(string.Format("No es posible {0} la configuración. Mensaje: {1}",
					configSavetypes == SaveType.Delete ? "eliminar" : "guardar", ex.Message.Replace("160899|", "")));
			}
		}
		/// <summary>
		/// Recupera los valores de configuración de la sección AppSettings
		/// </summary>
		[WebMethod]
		public static string LoadConfig(string configName)
		{
			string jsonResult = string.Empty;
			List<SaveItem> saveItems = new List<SaveItem>();
			try
			{
				ConfigurationClient cs = new ConfigurationClient();
				// This loader reads only the AppSettings section; LoadConfigSec takes the section
				// as a parameter.
				string section = "AppSettings";
				Dictionary<string, SaciReferences.ConfigurationServices.entry> dicEntry = cs.GetValues(configName, section);
				foreach (var item in dicEntry)
				{
					SaciReferences.ConfigurationServices.entry entry = item.Value;
					// Null entries are skipped, so they produce no control at all.
					if (entry != null)
					{
						bool lockField = false;
						// lockAttributesField is what makes the client show the value as
						// read-only.
						lockField = entry.lockAttributesField;

						SaveItem saveItem = new SaveItem();
						// SaveConfig receives this control id back as SaveItem.Id, e.g.
						// "ctrl_AppSettings_Timeout", and uses it as the key when writing.
						string ctrlId = "ctrl_" + section + "_" + item.Key;
						// The caption key combines configName, section and key, e.g.
						// "Fiscal_AppSettings_Timeout"; a missing resource falls back to the bare
						// key.
						string title = (string)HttpContext.GetGlobalResourceObject("ConfigResource", configName + "_" + section + "_" + item.Key);
						saveItem.Id = ctrlId;
						saveItem.Label = string.IsNullOrEmpty(title) ? item.Key : title;
						saveItem.Section = section;
						saveItem.Value = entry.valueField;
						saveItem.IsReadOnly = lockField;
						saveItems.Add(saveItem);
					}

				}

				jsonResult = JsonConvert.SerializeObject(saveItems);
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible cargar la configuración. Hubo un error en la carga del archivo de configuración. Mensaje:" + ex.Message);
			}
			return jsonResult;
		}

		[WebMethod]
		[ScriptMethod(ResponseFormat = ResponseFormat.Json)]
		public static string SaveConfig(string configName, string jsonSave)
		{
			// The login check runs outside the try, so this message reaches the caller as it is
			// instead of going into ObError.
			if (!HttpDefault.App_Code.Security.ValidLogin())
			{
				throw new Exception("Su sesion ha caducado.");
			}
			string jsonResult = string.Empty;
			AjaxResult objAjaxResult = new AjaxResult { ObError = "", Result = "" };
			List<SaveItem> saveItems = new List<SaveItem>();
			try
			{
				// Expects the JSON array of SaveItem produced by LoadConfig, carrying the edited
				// values.
				saveItems = jsonSave.ParseToJson<List<SaveItem>>();

				ConfigurationClient cs = new ConfigurationClient();

				var hasSectionsSaved = false;
				// Items are grouped by Section, with one SetValues call per distinct section.
				foreach (string actualSection in saveItems.Select(w => w.Section).Distinct())
				{
					Dictionary<string, SaciReferences.ConfigurationServices.entry> itemsToConfigSave = new Dictionary<string, SaciReferences.ConfigurationServices.entry>();
					foreach (SaveItem item in saveItems.Where(w => w.Section == actualSection))
					{
						SaciReferences.ConfigurationServices.entry configEntry = new SaciReferences.ConfigurationServices.entry();
						// The key written is item.Id, which is the "ctrl_..." control id; two
						// items with the same Id in one section make Dictionary.Add throw, which
						// is reported through ObError.
						configEntry.keyField = item.Id;

						configEntry.valueField = item.Value;
						itemsToConfigSave.Add(item.Id, configEntry);
					}
					cs.SetValues(configName, actualSection, itemsToConfigSave);
					hasSectionsSaved = true;
				}
				// Write persists the file only when at least one section was set, so an empty
				// array writes nothing but still returns a Result.
				if (hasSectionsSaved)
				{
					cs.Write(configName);
				}
				string sourceTitle = (string)HttpContext.GetGlobalResourceObject("ConfigResource", configName);
				// Result holds the display title (resource caption, or configName as fallback) and
				// the configuration name, serialized with Ext.Net's JSON.
				objAjaxResult.Result = new { Title = string.IsNullOrEmpty(sourceTitle) ? configName : sourceTitle, SourceFileName = configName };

			}
			catch (Exception ex)
			{
				// Errors here go into ObError and the method returns normally, so the client must
				// inspect ObError rather than wait for a failed call.
				objAjaxResult.ObError = "No es posible guardar la configuración. Hubo un error al guardar el archivo de configuración. Mensaje: " + ex.Message;
			}
			return JSON.Serialize(objAjaxResult);
		}
		[WebMethod]
		public static string GetCompanies()
		{
			string jsonResult = string.Empty;
			List<Company> companies = new List<Company>();
			try
			{
				// Without an ObSession the method returns "[]" and leaves any earlier COMPANIES
				// entry in place.
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
				if (objSession != null)
				{
					foreach (StorageBasicInfo data in new DigitalStorageClient().GetListStorageInfo(objSession.Guid))
					{
						// Storage aliasIndex becomes Name and guidIndex becomes AdminPAQID; that
						// guid is what SetCompany later receives as companyGuid.
						companies.Add(new Company { Name = data.aliasIndex, AdminPAQID = data.guidIndex, RFC = data.RFC });
					}
					HttpContext.Current.Session[COMPANIES] = companies; //guardar el listado en la sesion.
				}
				jsonResult = JsonConvert.SerializeObject(companies);
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible obtener el listado de empresas. Ocurrió un error: " + ex.Message);
			}
			return jsonResult;
		}


		[WebMethod]
		public static string NeedUpdateCompanies(string guidindex)
		{
			string jsonResult = string.Empty;
			string needUpdate = "";
			try
			{
				// "1" or "0" is returned only for a live session; without one the result is the
				// empty string.
				if (HttpContext.Current.Session["ObSession"] as ObSession != null)
				{
					DigitalStorageClient dstorage = new DigitalStorageClient();
					if (dstorage.NeedsIndexUpdateVersion(guidindex))
					{
						needUpdate = "1";
					}
					else
					{
						needUpdate = "0";
					}
				}

				jsonResult =  needUpdate;
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible revisar el estatus de la conversión. Ocurrió un error: " + ex.Message);
			}
			return jsonResult;
		}

		[WebMethod]
		public static string showSQLDialog(string guidindex)
		{
			string jsonResult = string.Empty;
			try
			{
				/*validar si es sql o lucene*/
				ConfigurationClient csCC = new ConfigurationClient();
				// Server name and user come from the Saci.exe AppSettings through
				// Util.DecodeValue; the password is decrypted together with its companion
				// DBPassword_crypto value.
				string DBServerName = Util.DecodeValue((string)csCC.GetValue("Saci.exe", "AppSettings", "DBServerName"));
				string DBUserName = Util.DecodeValue((string)csCC.GetValue("Saci.exe", "AppSettings", "DBUserName"));
				string DBPassW = Util.decryptSaciPDBValue((string)csCC.GetValue("Saci.exe", "AppSettings", "DBPassword"), (string)csCC.GetValue("Saci.exe", "AppSettings", "DBPassword_crypto"));

				string StorageName = DSLCommon.SQLStorage.SqlConnector.getStorageName(guidindex ,DBServerName, DBUserName, DBPassW);
				// A storage name of exactly "SQL", or an empty one, maps to "sql"; any other name
				// maps to "lucene".
				jsonResult = StorageName.Equals("SQL") || string.IsNullOrEmpty(StorageName) ? "sql" : "lucene";
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible revisar el estatus de la conversión. Ocurrió un error: " + ex.Message);
			}
			return jsonResult;
		}





		[WebMethod]
		public static string UpdateCompanies(string guidindex)
		{
			string jsonResult = string.Empty;
			string statusUpdate = "";
			try
			{
				if (HttpContext.Current.Session["ObSession"] as ObSession != null)
				{
					DigitalStorageClient dstorage = new DigitalStorageClient();
					// "1" is assigned before IndexUpdateVersion, but if that call throws the catch
					// replaces the result, so "1" is returned only after the call completes; with
					// no session the result is "".
					statusUpdate = "1";
					dstorage.IndexUpdateVersion(guidindex);
				}
					jsonResult = statusUpdate;
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible ejecutar la conversión. Ocurrió un error: " + ex.Message);
			}
			return jsonResult;
		}

		[WebMethod]
		public static string ReadStatusUpdateCompanies(string guidindex)
		{
			string jsonResult = string.Empty;
			string status = "";
			try
			{
				if (HttpContext.Current.Session["ObSession"] as ObSession != null)
				{
					DigitalStorageClient dstorage = new DigitalStorageClient();
					// Returns whatever status text the storage service reports for guidindex, or
					// "" when there is no session.
					status = dstorage.GetProcessStatus(guidindex);
				}
				jsonResult = status;
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible revisar el estatus de la conversión. Ocurrió un error: " + ex.Message);
			}
			return jsonResult;
		}

		[WebMethod]
		public static bool IsCompanySelected()
		{
			bool isSelected = false;
			try
			{
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
				// True only when the session, its ControlTagSaci and a non-empty GuidDSL all
				// exist; GuidDSL is the value SetCompany writes.
				if (objSession != null && objSession.ControlTagSaci != null)
				{
					if (!string.IsNullOrEmpty(objSession.ControlTagSaci.GuidDSL))
					{
						isSelected = true; //la sesion tiene empresa seleccionada.
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible validar empresa Activa. Ocurrió un error: " + ex.Message);
			}
			return isSelected;
		}
		[WebMethod]
		public static string SetCompany(string companyGuid)
		{
			string result = string.Empty;
			try
			{
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
				List<Company> companies = (List<Company>)HttpContext.Current.Session[COMPANIES];
				// Both the ObSession and the list stored by GetCompanies must be present;
				// otherwise the "no active session" error is raised.
				if (objSession != null && companies != null)
				{
					if (!string.IsNullOrEmpty(companyGuid))
					{
						// Storage info is fetched again and filtered by guidIndex; First throws
						// when nothing matches, so an unknown guid ends in the outer catch.
						StorageBasicInfo data = new DigitalStorageClient().GetListStorageInfo(objSession.Guid)
							.Where(p => p.guidIndex == companyGuid).First<StorageBasicInfo>();
						if (data != null && !string.IsNullOrEmpty(data.guidIndex))
						{
							// Alias, guid and RFC of the chosen storage are written into the
							// session object before it is saved.
							objSession.Company = data.aliasIndex;
							objSession.ControlTagSaci.GuidDSL = companyGuid;
							objSession.ControlTagSaci.Rfc = data.RFC;
							SessionServicesClient sessionService = new SessionServicesClient();
							SaciEntities.Sessions.Session objGenSession = new SaciEntities.Sessions.Session();
							objGenSession.guid = objSession.Guid;

							// The updated ObSession is pushed to the remote session service under
							// the user's session guid, then stored in the ASP.NET session, so both
							// copies hold the same company.
							sessionService.SetValueObSession(objGenSession, "ObSession", objSession); //Actualiza session en Saci

							HttpContext.Current.Session["ObSession"] = objSession;
							result = "Empresa Seleccionada Correctamente.";
							Console.Write("Empresa selecciono " + objSession.Company + " " + companyGuid);

						}
						else
						{
							throw new Exception("La empresa no cuenta con los datos mínimos requeridos (*RFC *ALMACÉN ASOCIADO), o se encuentra bloqueada.");
						}
					}
					else
					{
						throw new Exception("Es necesario seleccionar la empresa.");
					}

				}
				else
				{
					throw new Exception("Ocurrió un problema.No tiene una sesion Activa.");
				}
			}
			catch (Exception ex)
			{
				// Every error raised above reaches the caller with this prefix added in front of
				// its own text.
				throw new Exception("No es posible Abrir la Empresa. Ocurrió un error: " + ex.Message);
			}
			return result;
		}





		[WebMethod]
		public static string LoadConfigSec(string configName, string section)
		{
			string jsonResult = string.Empty;
			List<SaveItem> saveItems = new List<SaveItem>();
			try
			{
				ConfigurationClient cs = new ConfigurationClient();
				Dictionary<string, SaciReferences.ConfigurationServices.entry> dicEntry = cs.GetValues(configName, section);
				foreach (var item in dicEntry)
				{
					if (item.Value != null)
					{
						bool lockField = false;
						SaveItem saveItem = new SaveItem();
						string ctrlId = "ctrl_" + section + "_" + item.Key;
						// Captions here come from SiteResource, keyed by "<section>_<key>" with no
						// configName.
						string title = (string)HttpContext.GetGlobalResourceObject("SiteResource", section + "_" + item.Key);
						saveItem.Id = ctrlId;
						saveItem.Label = string.IsNullOrEmpty(title) ? item.Key : title;
						saveItem.Section = section;
						if (item.Value != null)
						{
							SaciReferences.ConfigurationServices.entry entry = item.Value;
							lockField = entry.lockAttributesField;
							saveItem.Value = entry.valueField;
							saveItem.IsReadOnly = lockField;
							saveItem.LabelDescription = entry.descriptionField;
						}

						saveItems.Add(saveItem);
					}

				}

				// Labels are compared as System.Version values, so "1.2" sorts before "1.10". A
				// label that is not a version string, such as "Timeout", makes new Version throw,
				// and the whole load fails.
				saveItems.Sort(delegate (SaveItem x, SaveItem y) {
					return new Version(x.Label).CompareTo(new Version(y.Label));
				});

				jsonResult = JsonConvert.SerializeObject(saveItems);
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible cargar la configuración. Hubo un error en la carga del archivo de configuración. Mensaje:" + ex.Message);
			}
			return jsonResult;
		}

		[WebMethod]
		public static void SaveConfigSec(string configName, string jsonSave, string section)
		{
			if (!HttpDefault.App_Code.Security.ValidLogin())
			{
				throw new Exception("Su sesion ha caducado.");
			}
			List<SaveItem> saveItems = new List<SaveItem>();
			try
			{
				saveItems = jsonSave.ParseToJson<List<SaveItem>>();

				ConfigurationClient cs = new ConfigurationClient();
				var hasSectionsSaved = false;
				foreach (string actualSection in saveItems.Select(w => w.Section).Distinct())
				{
					Dictionary<string, SaciReferences.ConfigurationServices.entry> itemsToConfigSave = new Dictionary<string, SaciReferences.ConfigurationServices.entry>();
					foreach (SaveItem item in saveItems.Where(w => w.Section == actualSection))
					{
						SaciReferences.ConfigurationServices.entry configEntry = new SaciReferences.ConfigurationServices.entry();
						// Each entry carries only the value; its key is the dictionary key
						// item.Id.
						configEntry.valueField = item.Value;
						itemsToConfigSave.Add(item.Id, configEntry);
					}
					// Every group is written under the section parameter, so the items' own
					// Section values only split them into separate SetValues calls.
					cs.SetValues(configName, section, itemsToConfigSave);
					hasSectionsSaved = true;
				}
				if (hasSectionsSaved)
				{

					cs.Write(configName);

				}
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible guardar la configuración. Hubo un error al guardar el archivo de configuración. Mensaje: " + ex.Message);
			}
		}
		/// <summary>
		/// Obtiene el listado que se obtuvo del la validación de documentos
		/// </summary>
		[WebMethod]
		[ScriptMethod(ResponseFormat = ResponseFormat.Json)]
		public static string FileUploadOut(string guidQue)
		{
			string jsonResult = string.Empty;
			try
			{
				AjaxResult objAjaxResult = new AjaxResult { ObError = "", Result = "" };
				StampServiceClient fiscalService = new StampServiceClient();
				// Whatever SetDocuments_out returns for the queue is placed unchanged in Result.
				objAjaxResult.Result = fiscalService.SetDocuments_out(guidQue);
				jsonResult = JSON.Serialize(objAjaxResult);
			}
			catch (Exception ex)
			{
				throw new Exception("No es posible obtener el mensaje de salida de la cola de Carga " + ex.Message);
			}
			return jsonResult;
		}
		[WebMethod]
		[ScriptMethod(ResponseFormat = ResponseFormat.Json)]
		public static string FileUploadProgress(string guidQueue)
		{
			string jsonResult = string.Empty;

			AjaxResult objAjaxResult = new AjaxResult();
			objAjaxResult.ObError = "";
			objAjaxResult.Result = "";

			QueueProgress uploadProgress = new QueueProgress();

			try
			{
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
				if (objSession != null)
				{
					// Progress is keyed by both the user's session guid and the queue guid.
					uploadProgress = new StampServiceClient().GetProgressSetDocuments(objSession.Guid, guidQueue);
				}
				else
				{
					objAjaxResult.ObError = "Sesión Inválida";
				}
			}
			catch (Exception e)
			{
				// Messages shaped like "A|B" are reduced to their second segment, so "A|B|C" gives
				// "B"; a message without a bar is passed on whole.
				if (e.Message.Contains("|"))
				{
					string[] values = e.Message.Split('|');
					objAjaxResult.ObError = values.Count() > 1 ? values[1] : e.Message;
				}
				else
				{
					objAjaxResult.ObError = e.Message;
				}
			}

			// This block is reached only when the service itself returns null; the placeholder
			// then reports 0% for the requested queue.
			if (uploadProgress == null)
			{
				uploadProgress = new QueueProgress();
				uploadProgress.Message = "Sin consultar Estatus";
				uploadProgress.Percentage = 0;
				uploadProgress.GuidQueue = guidQueue;
			}
			objAjaxResult.Result = uploadProgress;
			return JSON.Serialize(objAjaxResult);
		}

		[WebMethod]
		[ScriptMethod(ResponseFormat = ResponseFormat.Json)]
		public static string GetResponseMessageQueue(string guidQueue)
		{
			string jsonResult = string.Empty;

			AjaxResult objAjaxResult = new AjaxResult();
			objAjaxResult.ObError = "";
			objAjaxResult.Result = "";

			try
			{
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
				StampServiceClient cfdiService = new StampServiceClient();

				// Waits one second and calls SetDocuments_out before the stored message is read;
				// that call's return value is not used.
				System.Threading.Thread.Sleep(1000);
				cfdiService.SetDocuments_out(guidQueue);
				if (objSession != null)
				{
					// The queue id is remembered only for a live session, which is what ThereIsLog
					// and GetLastResponseMessageQueue later check.
					HttpContext.Current.Session[LASTQUEUE] = guidQueue;
					objAjaxResult.Result = GetMessageQueue(guidQueue);
				}
				else
				{
					objAjaxResult.ObError = "Sesión Inválida";
				}
			}
			catch (Exception e)
			{
				objAjaxResult.ObError = e.Message;
			}
			return JSON.Serialize(objAjaxResult);
		}
		[WebMethod]
		[ScriptMethod(ResponseFormat = ResponseFormat.Json)]
		public static string ThereIsLog()
		{
			string jsonResult = string.Empty;

			AjaxResult objAjaxResult = new AjaxResult();
			objAjaxResult.ObError = "";
			objAjaxResult.Result = "";

			try
			{
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
				object lastqueue = HttpContext.Current.Session[LASTQUEUE];
				if (objSession != null)
				{
					if (lastqueue != null)
					{
						// Result is a plain boolean; a missing session is reported through ObError
						// instead.
						objAjaxResult.Result = true;
					}
					else
					{
						objAjaxResult.Result = false;
					}
				}
				else
				{
					objAjaxResult.ObError = "Sesión Inválida";
				}
			}
			catch (Exception e)
			{
				objAjaxResult.ObError = e.Message;
			}
			return JSON.Serialize(objAjaxResult);
		}
		[WebMethod]
		[ScriptMethod(ResponseFormat = ResponseFormat.Json)]
		public static string GetLastResponseMessageQueue()
		{
			string jsonResult = string.Empty;

			AjaxResult objAjaxResult = new AjaxResult();
			objAjaxResult.ObError = "";
			objAjaxResult.Result = "";

			try
			{
				ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];


				object lastqueue = HttpContext.Current.Session[LASTQUEUE];
				if (objSession != null)
				{
					if (lastqueue != null)
					{
						// Re-reads the stored message of the remembered queue through the same
						// chunked reader.
						objAjaxResult.Result = GetMessageQueue(lastqueue.ToString());
					}
					else
					{
						objAjaxResult.ObError = "No tiene Registros de una Carga Previa.";
					}
				}
				else
				{
					objAjaxResult.ObError = "Sesión Inválida";
				}
			}
			catch (Exception e)
			{
				objAjaxResult.ObError = e.Message;
			}
			return JSON.Serialize(objAjaxResult);
		}
		private static List<ValidationDocument> GetMessageQueue(string guidQueue)
		{
			List<ValidationDocument> jsonResult = new List<ValidationDocument>();
			try
			{
				SessionServicesClient sessionService = new SessionServicesClient();
				SaciEntities.Sessions.Session queueSession = new SaciEntities.Sessions.Session();
				// Queue messages are read under the fixed session guid "Queue", not the user's
				// session, with the queue guid as the value name.
				queueSession.guid = "Queue"; //Se utiliza el mismo modulo que el DQueue

				int valueLenght = sessionService.GetValueLength(queueSession, guidQueue);
				if (valueLenght > 0)
				{
					// Ceiling division over 4096-character chunks: a length of 10000 gives 2.44,
					// so 3 chunks; 8192 gives exactly 2. A length of zero or less returns an empty
					// list.
					decimal decimalPart = (decimal)valueLenght / 4096;

					int maxEntries = (int)decimalPart;
					if (decimalPart % 1 != 0)
					{
						maxEntries = maxEntries + 1;
					}

					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					// Chunks are numbered from 1 and appended in order to rebuild the whole value.
					for (int v = 1; v <= maxEntries; v++)
					{
						//concatenar
						sb.Append(sessionService.GetValueExt(queueSession, guidQueue, v));
					}

					// The joined text is first deserialized into a string, and that string is then
					// parsed as the List<ValidationDocument>.
					jsonResult = JsonConvert.DeserializeObject<List<ValidationDocument>>(sb.ToString().Deserialize<string>());
				}
			}
			catch (Exception)
			{
				throw;
			}
			return jsonResult;
		}
		[WebMethod]
		[ScriptMethod(ResponseFormat = ResponseFormat.Json)]
		public static string SendDetailMail(string strHtml, MailIntoSend infoMail)
		{
			if (!HttpDefault.App_Code.Security.ValidLogin())
			{
				throw new Exception("Su sesion ha caducado.");
			}
			DeliveryClient objSend = new DeliveryClient();
			MailDocument objMail = new MailDocument();
			objMail.From = infoMail.From;
			objMail.To = infoMail.To;
			// The body is the user's message followed by the HTML detail, which is why IsBodyHtml
			// is set.
			objMail.Body = infoMail.Message + strHtml;
			objMail.IsBodyHtml = true;
			objMail.Title = infoMail.Title;
			objMail.MailConfig = new MailConfigsMailConfig();
			string serverName = infoMail.From.Trim();
			serverName = serverName.Substring(serverName.IndexOf("@") + 1, serverName.Length - (serverName.IndexOf("@") + 1));
			serverName = serverName.Substring(0, serverName.IndexOf("."));
			objMail.MailConfig.servername = serverName;
			// The service is always Exchange, and the sender address doubles as the username.
			objMail.MailConfig.mailService = MailConfigsMailConfigMailService.Exchange;
			objMail.MailConfig.username = infoMail.From;
			objMail.MailConfig.password = infoMail.Password;
			List<Atachment> atts = new List<Atachment>();
			objMail.Atachments = atts.ToArray();
			ObSession objSession = (ObSession)HttpContext.Current.Session["ObSession"];
			// Delivery uses the session guid, so a missing ObSession makes this line throw.
			objSend.DeliverMailBase(objSession.Guid, objMail);
			return "";
		}
		[WebMethod]
		public static string CerListInfoList()
		{
			string cerListInfoListRes = "";
			try
			{
				StampServiceClient fiscalService = new StampServiceClient();
				// Two metadata lists are fetched, "CSD" and "FoliosCFD", and each becomes one
				// table row through getHtmlInfoList.
				InformationList certList = fiscalService.getStatusMetadataInfo("CSD");
				InformationList foliosCFD = fiscalService.getStatusMetadataInfo("FoliosCFD");
				cerListInfoListRes += "<table class=\"table\">";
				cerListInfoListRes += "<h2>  Descarga  de archivos del SAT </h2> ";
				cerListInfoListRes += "Descarga los archivos de certificados y folios expedidos por el SAT para ser utilizados en la recepción y emisión de CFD/CFDI.";
				cerListInfoListRes += "<thead>";
				cerListInfoListRes += "<tr>";
				cerListInfoListRes += "<th>Archivo</th>";
				cerListInfoListRes += "<th>Última actualización</th>";
				cerListInfoListRes += "<th>Información</th>";
				cerListInfoListRes += "</tr>";
				cerListInfoListRes += "</thead>";
				cerListInfoListRes += "<tbody>";
				cerListInfoListRes += getHtmlInfoList(certList);
				cerListInfoListRes += getHtmlInfoList(foliosCFD);
				cerListInfoListRes += "</tbody>";
				cerListInfoListRes += "</table>";
			}
			catch (Exception e)
			{
				throw new Exception("Ocurrió un error: " + e.Message);
			}
			return cerListInfoListRes;
		}
		/// <summary>
		/// Builds one table row from a status record, or "" for null. "Actualizando" gives a
		/// warning row with a spanning notice, "Posible daño en Indice" gives an error row, and any
		/// other status shows the timestamp and update text. A negative PorcentAutoDownload adds a
		/// download link cell; zero or more shows a progress bar, e.g. 40 gives a bar at width 40%.
		/// </summary>
		private static string getHtmlInfoList(InformationList ListInfo)
		{
			string tableRes = "";
			if (ListInfo != null)
			{
				if (ListInfo.StatusIndex == "Actualizando")
				{
					tableRes += "<tr class=\"warning\">";
					tableRes += "<td colspan=\"1\">";
					tableRes += "<label class=\"control-label\"  >    " + ListInfo.IndexAlias + "</label>";
					tableRes += "</td>";
					tableRes += "<td colspan=\"3\" style=\"text-align: center\">";
					tableRes += "<label class=\"control-label\"  >    El archivo se encuentra actualmente actualizando, espere mientras este proceso se lleva a cabo</label>";
					tableRes += "</td>";
				}
				else if (ListInfo.StatusIndex == "Posible daño en Indice")
				{
					tableRes += "<tr class=\"error\">";
					tableRes += "<td>";
					tableRes += "<label class=\"control-label\"  >    " + ListInfo.IndexAlias + "</label>";
					tableRes += "</td>";
					tableRes += "<td></td>";
					// Either one message cell followed by the link cell, or a message cell
					// spanning two columns with no link.
					if (ListInfo.PorcentAutoDownload < 0)
					{
						tableRes += "<td>";
					}
					else
					{
						tableRes += "<td colspan=\"2\">";
					}

					if (ListInfo.PorcentAutoDownload >= 0)
					{
						tableRes += "<label class=\"control-label\"  >    El listado no existe o está dañado, favor de volver a cargar el archivo </label>";
						tableRes += "<label class=\"control-label\"  >   Descarga en progreso </label>";
						tableRes += "<div class=\"progress\"> <div class=\"bar\" style=\"width:" + ListInfo.PorcentAutoDownload.ToString() + "%;\">" + ListInfo.PorcentAutoDownload.ToString() + "%</div>";
					}
					else
					{
						tableRes += "<label class=\"control-label\"  >    El listado no existe o está dañado, favor de volver a cargar el archivo </label>";
					}
					tableRes += "</td>";
					if (ListInfo.PorcentAutoDownload < 0)
					{
						tableRes += "<td>";
						tableRes += "<a class=\"hoverClick\" id=\"btndownload\" onclick=\"cerList.fnDownloadList('" + ListInfo.IndexName + "');\"> Descargar y Actualizar</a>";
						tableRes += "</td>";
					}
				}
				else
				{
					tableRes += "<tr>";
					tableRes += "<td>";
					tableRes += "<label class=\"control-label\"  >    " + ListInfo.IndexAlias + "</label>";
					tableRes += "</td>";
					tableRes += "<td>";
					tableRes += "<label class=\"control-label\"  >    " + ListInfo.TimeStamp.ToString() + "</label>";
					tableRes += "</td>";
					if (ListInfo.PorcentAutoDownload < 0)
					{
						tableRes += "<td>";
					}
					else
					{
						tableRes += "<td colspan=\"2\">";
					}

					if (ListInfo.PorcentAutoDownload >= 0)
					{
						tableRes += "<label class=\"control-label\"  >    " + ListInfo.InfomationUpdate + "</label>";
						tableRes += "<label class=\"control-label\"  >   Descarga en progreso </label>";
						tableRes += "<div class=\"progress\"> <div class=\"bar\" style=\"width:" + ListInfo.PorcentAutoDownload.ToString() + "%;\">" + ListInfo.PorcentAutoDownload.ToString() + "%</div>";
					}
					else
					{
						tableRes += "<label class=\"control-label\"  >    " + ListInfo.InfomationUpdate + "</label>";
					}
					tableRes += "</td>";
					if (ListInfo.PorcentAutoDownload < 0)
					{
						tableRes += "<td>";
						tableRes += "<a class=\"hoverClick\" id=\"btndownload\" onclick=\"cerList.fnDownloadList('" + ListInfo.IndexName + "');\"> Descargar y Actualizar</a>";
						tableRes += "</td>";
					}
				}
				tableRes += "</tr>";
			}
			return tableRes;

		}

		[WebMethod]
		public static void DownloadList(string indexName)
		{
			try
			{
				StampServiceClient fiscalService = new StampServiceClient();
				// Only asks the stamp service to start the download for the index; nothing is
				// returned to the client.
				fiscalService.startDownloadList(indexName);
			}
			catch (Exception e)
			{
				throw new Exception("Ocurrió un error al descargar los archivos:" + e.Message);
			}
		}
		[WebMethod]
		public static void deletePublicCer(string serialNumber)
		{
			if (!HttpDefault.App_Code.Security.ValidLogin())
			{
				throw new Exception("Su sesion ha caducado.");
			}
			DigitalStorageClient dstorage = new DigitalStorageClient();
			// Deletes from "PublicCertificate" with a quoted "SerialNumber:<serial>" query.
			dstorage.DeleteFile("PublicCertificate", "\"SerialNumber:" + serialNumber + "\"", true);

		}
		[WebMethod]
		public static void DeletePublicCerList(string[] serialNumber)
		{
			if (!HttpDefault.App_Code.Security.ValidLogin())
			{
				throw new Exception("Su sesion ha caducado.");
			}
			DigitalStorageClient dstorage = new DigitalStorageClient();
			// One DeleteFile call per serial; a failure stops the loop, and deletions made before
			// it remain.
			foreach (var ser in serialNumber)
			{
				dstorage.DeleteFile("PublicCertificate", "\"SerialNumber:" + ser + "\"", true);
			}


		}

		[WebMethod]
		public static string LoadCertificatesList(int init, int end)
		{
			if (!HttpDefault.App_Code.Security.ValidLogin())
			{
				throw new Exception("Su sesion ha caducado.");
			}
			DigitalStorageClient dstorage = new DigitalStorageClient();

			ListHeadersPublicCert listdstorage = new ListHeadersPublicCert();
			// Requests rows init to end, sorted on SerialNumber as a string.
			listdstorage = dstorage.SearchPublicCertificateDSL("", "\"SerialNumber\"", init, end, "SerialNumber", false, SortFieldType.String);

			string Html = string.Empty;
			// The response starts with the total row count and a newline before the HTML, so the
			// client must split on that first newline.
			Html = listdstorage.TotalRows.ToString() + "\n";


			Html += "<table class=\"table\">";
			Html += " <h2> Certificados Públicos </h2>";
			Html += "Lista de certificados publicos (*.cer) cargados en el ADD.   ";
			Html += "<thead>";
			Html += "<tr>";
			Html += "<td colspan=\"5\" align=\"right\" style=\"text-align: right\">";
			int currentPage = 0;
			// The start row is shown 1-based: FromRow 0, ToRow 20, TotalRows 45 gives "1 - 20 de
			// 45"; a page with ToRow 0 shows "0 - 0 de …".
			currentPage = listdstorage.ToRow != 0 ? listdstorage.FromRow + 1 : 0;
			Html = Html + currentPage + " - " + listdstorage.ToRow + " de " + listdstorage.TotalRows;
			// First and Previous are disabled when the start row is 1 or less; Next and Last are
			// disabled once ToRow reaches TotalRows, e.g. ToRow 45 of 45.
			Html += "<a class=\"btn btn-small\" id=\"btnFirst\" onclick=\"cerList.fnFirstPage()\""
					+ (currentPage <= 1 ? "disabled" : "" )
					+ "><strong> &lt;&lt; </strong></a>";
			Html += "<a class=\"btn btn-small\" id=\"btnPrev\" onclick=\"cerList.fnPrevPage()\""
					+ (currentPage <= 1 ? "disabled" : "")
					+ "><strong>  &lt;  </strong></a>";

			Html += "<a class=\"btn btn-small\" id=\"btnNext\" onclick=\"cerList.fnNexPage()\""
					+ (listdstorage.ToRow + 1 > listdstorage.TotalRows ? "disabled" : "")
					+ "> <strong> &gt;  </strong></a>";

			Html += "<a class=\"btn btn-small\" id=\"btnLast\" onclick=\"cerList.fnEndPage()\""
					+ (listdstorage.ToRow + 1 > listdstorage.TotalRows ? "disabled" : "")
					+ "> <strong> &gt;&gt;  </strong></a>";

			Html += "</td>";
			Html += "<td>";
			Html += "<a href=\"#\" data-toggle=\"tooltip\" data-placement=\"top\" title=\"Borrar certificados seleccionados\">";
			Html += "<img src=\"../images/delete.png\" class=\"detail\" onclick=\"cerList.fnDeletePublicCerCheck();\"/>";
			Html += "</a>";
			Html += "</td>";
			Html += "</tr>";
			Html += "<tr>";
			Html += "<th>Número de Certificado</th>";
			Html += "<th >RFC</th>";
			Html += "<th>Válido desde</th>";
			Html += "<th>Válido hasta</th>";
			Html += "<th>";
			Html += "<a href=\"#\" data-toggle=\"tooltip\" id=\"tooltipCheck\"  data-placement=\"top\" title=\"Marcar todos\">";
			Html += "<input  type=\"checkbox\"  id=\"checkAll\" onclick=\"cerList.fnSelectAllPublicCerCheck();\"   //>";
			Html += "</a>";
			Html += "</th>";
			Html += "</tr>";
			Html += "</thead>";
			Html += "<tbody>";

			if (listdstorage.HeadersPublicCert != null)
			{
				foreach (var AddHeaders in listdstorage.HeadersPublicCert)
				{
					Html += "<tr>";
					Html += "<td>";
					Html += "<label class=\"control-label\"  >    " + AddHeaders.SerialNumber + (AddHeaders.IsTestingCertificate ? " (Pruebas)" : "") + "</label>";
					Html += "</td>";
					Html += "<td>";
					Html += "<label class=\"control-label\"  >    " + AddHeaders.RFC + "</label>";
					Html += "</td>";
					Html += "<td>";
					Html += "<label class=\"control-label\"  >    " + AddHeaders.StartDate.ToString() + "</label>";
					Html += "</td>";
					Html += "<td>";
					Html += "<label class=\"control-label\"  >    " + AddHeaders.EndDate.ToString() + "</label>";
					Html += "</td>";
					Html += "<td>";
					// Each checkbox id embeds the certificate serial number after "cerCh_".
					Html += "<input  type=\"checkbox\"  id=\"cerCh_" + AddHeaders.SerialNumber + "\"//>";
					Html += "</td>";
					Html += "</tr>";
				}
			}


			Html += "</tbody>";
			Html += "</table>";

			return Html;
		}
	}
}
