/*
 * Handles uploads of certificate material. A public .cer certificate is sent to digital storage,
 * and SAT list files in .txt form are saved to server paths read from configuration. Page_Load
 * checks the login. On first load it asks the session service for the application type and hides
 * the MnuCerPub menu for satellite applications. Button1_Click walks the posted files and picks a
 * branch by extension. It reports the outcome in lblMessageFiles and, in every case, registers a
 * processClose call for the client.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.UI.WebControls;
using HttpDefault.App_Code;
using SaciEntities.Sessions.Etc;
using SaciEntities.Sessions;
using SaciReferences.SessionsServices;
using SaciReferences.FiscalServices;
using SaciReferences.DigitalStorageServices;
using SaciReferences.ConfigurationServices;
using Ext.Net;

namespace HttpDefault.App
{
    public partial class CerList : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Security.ValidLogin())
            {
                // Redirect ends the response, so the rest of Page_Load runs only for valid logins.
                Response.Redirect("Logout.aspx?error_message=Su sesion ha caducado.");
            }
            if (!Page.IsPostBack)
            {
               
                ObSession obSession = null;

                // Validate Session
                if (Session["ObSession"] == null)
                {
                    Response.Redirect("Logout.aspx");
                }
                else
                {
                    obSession = (ObSession)Session["ObSession"];
                }

                //validate if it is type SAT rute.
                ISessionServices sessionClient = new SessionServicesClient();
                Session session = sessionClient.GetSession(new Session() { guid = obSession != null ? obSession.Guid : "" });

                // Only satellite applications lose MnuCerPub. Administrators and other types keep
                // it.
                if (session.aplication.type != SaciEntities.Sessions.Type.Administrator)
                {
                    if (session.aplication.type == SaciEntities.Sessions.Type.Satellite)
                    {
                        MnuCerPub.Visible = false;
                    }
                }   
            }
            
        }


        protected void Button1_Click(object sender, EventArgs e)
        {
            // The label starts blank and in the informational color. Error branches below switch
            // it to red.
            lblMessageFiles.Text = "";
            lblMessageFiles.Style["color"] = "#3a87ad";

            try
            {
                if (Request.Files.Count > 0)
                {
                    // Files are handled in turn and empty slots are skipped. A later file's
                    // message overwrites an earlier one's, so only the last outcome is visible.
                    for (int i = 0; i < Request.Files.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(Request.Files[i].FileName))
                        {

                            HttpPostedFile uploadedFile = Request.Files[i];
                            string fileName = uploadedFile.FileName;
                            // Some browsers send a full client path. The name is trimmed to start
                            // at its last backslash before the extension test.
                            if (fileName.Contains(@"\"))
                            {
                                fileName = fileName.Substring(fileName.LastIndexOf('\\'));
                            }

                            // The extension test ignores case, so .CER and .cer both take this
                            // branch. Files with any other extension produce no message.
                            if (fileName.EndsWith(".cer", StringComparison.OrdinalIgnoreCase))
                            {
                                // It's a .CER
                                DigitalStorageClient client = new DigitalStorageClient();
                                Byte[] bytes = null;
                                using (var reader = new BinaryReader(uploadedFile.InputStream))
                                {
                                    // Reads ContentLength bytes. The certificate is then sent to
                                    // storage as Base64 text.
                                    bytes = reader.ReadBytes(uploadedFile.ContentLength);

                                }

                                if (bytes != null)
                                {
                                    try
                                    {
                                        // The service returns the identifier of the stored
                                        // certificate, which is shown to the user.
                                        string IdCert = client.SetPublicCertificate(Convert.ToBase64String(bytes));
                                        lblMessageFiles.Text = "Se guardo correctamente el certificado con número " + IdCert;
                                    }
                                    catch (Exception ex)
                                    {
                                        // The listed numeric prefixes are removed from the error
                                        // text before it is shown.
                                        lblMessageFiles.Text = ex.Message.Replace("160899|", "").Replace("160408|", "").Replace("160409|", "");
                                        lblMessageFiles.Style["color"] = "red";
                                    }
                                }
                                
                            }
                            else if (fileName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase))
                            {  

                                // It's a .TXT
                                StreamReader sr = new StreamReader(uploadedFile.InputStream);
                                ConfigurationClient configurationClient = new ConfigurationClient();
                                // The first line decides the file type. A header containing
                                // edo_certificado is taken as the CSD list, and one containing
                                // NoAprobacion as the authorized folio list. An empty file gives a
                                // null header and the error message.
                                string header = sr.ReadLine();

                                if (header != null && header.Contains("edo_certificado"))
                                {
                                    
                                    string rute = (string)configurationClient.GetValue("Fiscal", "AppSettings", "FullPathCSDUpload");
                                    // SaveAs writes to one fixed configured path, so each upload
                                    // replaces the previous file. The message tells the user that
                                    // indexing may take minutes.
                                    uploadedFile.SaveAs(rute);
                                    lblMessageFiles.Text = "El listado de certificados del SAT(CSD) se guardó correctamente en el servidor, el proceso de indexación puede tomar unos minutos.";
                                }
                                else if (header != null && header.Contains("NoAprobacion"))
                                {   
                                    
                                    string rute = (string)configurationClient.GetValue("Fiscal", "AppSettings", "FullPathFoliosCFDUpload");
                                    uploadedFile.SaveAs(rute);
                                    lblMessageFiles.Text = "El listado de Folios autorizados por del SAT se guardó correctamente en el servidor, el proceso de indexación puede tomar unos minutos.";
                                }
                                else
                                {
                                    lblMessageFiles.Text = "No se pudo identificar el contenido del archivo, verifique su información o vuelva a descargarlo del SAT";
                                    lblMessageFiles.Style["color"] = "red";
                                }
                            }
                            
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure outside the certificate call, such as reading configuration or
                // saving a file, also stops processing of the remaining files.
                lblMessageFiles.Text = "ERROR: " + ex.Message;
                lblMessageFiles.Style["color"] = "red";
            }

            finally
            {
                // Registered whether or not an error occurred, so the client's processClose runs
                // after every submit.
                ClientScript.RegisterStartupScript(GetType(), "script", "<script type=\"text/javascript\">processClose(); </script>");
            }
        }
    }
}
