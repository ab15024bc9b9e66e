/*
 * Sends uploaded files one by one to the fiscal service and collects the documents, files and
 * errors it returns into one AjaxResult. setValue selects the branch: 0 and 2 process received
 * documents using form values; 1 processes issued documents and stores each one in digital
 * storage; 3 and 4 mark files as staging, and 4 calls the metadata service instead. After the
 * loop, a non-null error array from the last fiscal call makes ListErrorsMsg build an XML
 * attachment of all collected errors and mail it. Its text is appended after the messages for each
 * file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using Ext.Net;
using SaciReferences;
using SaciEntities;
using SaciEntities.Security;
using SaciReferences.AdministratorService;
using SaciEntities.Etc;
using SaciEntities.TagsSaci;
using SaciReferences.MessagingServices;
using SaciEntities.Etc.TagsSaci;
using SaciReferences.DigitalStorageServices;
using SaciEntities.Etc.CustomViews;
using SaciReferences.FiscalServices;
using SaciEntities.Fiscal;
using SaciEntities.Structures.Form;
using SaciEntities.DigitalStorage;

namespace HttpDefault.App_Code
{
    /// <summary>
    /// Both methods are static and share no fields, so the class keeps no state between calls.
    /// </summary>
    public class ProcessFileRequest
    {
        /// <summary>
        /// Metodo que agrega al almacen digital los archivos pasados como parametro en la lista
        /// </summary>
        /// <param name="files">Lista de Files a procesar</param>
        /// <param name="obSession">Sesion del Request</param>
        /// <param name="setValue">1 = Añadir Emitidas en Informe de gestión de BS, 0 añadir Recibidos en Informe de gestión de BS o Almacen Digital </param>
        /// <returns> AjaxResult con el resultado del procesamiento de los archivos pasados como parametro </returns>
        public static HttpDefault.App_Code.AjaxResult FileUpload(HttpFileCollection files, SaciEntities.Sessions.Etc.ObSession obSession, int setValue, MetadataChargingProcess metadata)
        {
            // sResult3 and sResult4 are overwritten by every fiscal call, while the lists
            // accumulate their contents across files.
            TAL_HDFile[] sResult1 = null;
            // sResult2 is the returned value; its StackTraceError collects the messages for each
            // file as they occur.
            HttpDefault.App_Code.AjaxResult sResult2 = new HttpDefault.App_Code.AjaxResult();
            List<TAL_HDFile> listHDFiles = new List<TAL_HDFile> { };
            TAL_DTE[] sResult3 = null;
            List<TAL_DTE> listTalDTE = new List<TAL_DTE> { };
            ErrorMessage[] sResult4 = null;
            List<ErrorMessage> listErrors = new List<ErrorMessage> { };
            SaciReferences.FiscalServices.FiscalServicesClient clienteFiscal = new SaciReferences.FiscalServices.FiscalServicesClient();
            SaciReferences.DigitalStorageServices.DigitalStorageClient clienteDS = new SaciReferences.DigitalStorageServices.DigitalStorageClient();
            // validationErrors is reassigned on each call, so each file's text is appended right
            // after that file's call.
            string validationErrors = "";
            // Files are handled in posted order. Each branch processes a file only when its stream
            // length is under 4000000 bytes: a 3999999-byte file is processed and a 4000000-byte
            // file is rejected.
            for (int i = 0; i < files.Count; i++)
            {
                HttpPostedFile file = files[i];
                //++++++++++++ PROCEDIMIENTO GENERICO PARA OBTENER ARCHIVO POR ARCHIVO ++++++++++++
                if (setValue == 0)
                {
                    TAL_HDFile obj = new TAL_HDFile();
                    byte[] input = new byte[file.InputStream.Length];
                    if (Convert.ToInt32(file.InputStream.Length) < 4000000)
                    {
                        obj.fileName = System.IO.Path.GetFileName(file.FileName);
                        obj.extension = System.IO.Path.GetExtension(file.FileName).ToLower();
                        file.InputStream.Read(input, 0, Convert.ToInt32(file.InputStream.Length));
                        obj.file = input;
                        // Boolean.Parse needs modificacionReceptor posted as true or false in any
                        // letter case. A missing value throws ArgumentNullException and other text
                        // throws FormatException, and either exception leaves FileUpload.
                        obj.receptorModificado = Boolean.Parse((System.Web.HttpContext.Current.Request.Form["modificacionReceptor"]));

                        if (!String.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form["codigoiso"]))
                        {
                            // codigoiso is forwarded only when non-empty; an empty field is sent
                            // as null.
                            obj.codigoiso = System.Web.HttpContext.Current.Request.Form["codigoiso"];
                        }
                        else
                        {
                            obj.codigoiso = null;
                        }

                        if (!String.IsNullOrEmpty(System.Web.HttpContext.Current.Request.Form["tasa"]))
                        {
                            // float.Parse uses the server's current culture. When tasa is missing,
                            // -1 is sent, so an absent field gives tasaccpm -1.
                            obj.tasaccpm = float.Parse(System.Web.HttpContext.Current.Request.Form["tasa"]);
                        }
                        else
                        {
                            obj.tasaccpm = -1;
                        }

                        // setValue 0 is passed as the mode with the posted referencia. The last
                        // flag is true in branches 0 and 2 and false in 1 and 3.
                        clienteFiscal.ProcessFiscalFile(obj, out sResult3, out sResult4, out validationErrors, obSession.Token, 0, System.Web.HttpContext.Current.Request.Form["referencia"], false, 0, true);

                        if (!String.IsNullOrEmpty(validationErrors))
                        {
                            sResult2.StackTraceError += validationErrors;
                        }

                        // sResult4.Length is read without a null check, so this step needs the
                        // service to return an array.
                        if (sResult4.Length > 0)
                        {
                            listErrors.AddRange(sResult4);
                        }

                        // Only the locally built obj gets GUID_Reference. When the service returns
                        // one document, obj is swapped below for that document's File.
                        obj.GUID_Reference = obSession.ControlTagSaci.GuidDSL;
                        if (sResult3 != null)
                        {
                            listTalDTE.AddRange(sResult3);
                        }

                        listHDFiles.Add(obj);
                        // Exactly one returned document replaces the just-added obj with the
                        // service's File. With zero or several documents the uploaded obj stays.
                        // One document gives sResult3[0].File; two documents leave obj.
                        if (sResult3 != null && sResult3.Length == 1)
                        {
                            listHDFiles.RemoveAt(listHDFiles.Count - 1);
                            listHDFiles.Add(sResult3[0].File);
                        }
                    }
                    else
                    {
                        // Oversized files are reported by name and skipped, with no fiscal call
                        // made for them.
                        sResult2.StackTraceError += "No se puede Almacenar el archivo,excede el tamaño permitido, archivo " + file.FileName;
                    }
                }
                else
                {
                    //PROCEDIMIENTO EXPERIMENTAL
                    if (setValue == 1)
                    {
                        TAL_HDFile obj = new TAL_HDFile();
                        if (Convert.ToInt32(file.InputStream.Length) < 4000000)
                        {
                            obj.fileName = System.IO.Path.GetFileName(file.FileName);
                            obj.extension = System.IO.Path.GetExtension(file.FileName).ToLower();
                            byte[] input = new byte[file.InputStream.Length];
                            file.InputStream.Read(input, 0, Convert.ToInt32(file.InputStream.Length));
                            obj.file = input;
                            // Issued uploads carry an edit timestamp and send an empty referencia
                            // instead of the form value.
                            obj.FechaEdicion = System.DateTime.Now;
                            clienteFiscal.ProcessFiscalFile(obj, out sResult3, out sResult4, out validationErrors, obSession.Token, setValue, "", true, 0, false);

                            if (!String.IsNullOrEmpty(validationErrors))
                            {
                                sResult2.StackTraceError += validationErrors;
                            }

                            if (sResult4.Length > 0)
                            {
                                listErrors.AddRange(sResult4);
                            }

                            if (sResult3 != null)
                            {
                                listTalDTE.AddRange(sResult3);
                            }

                            // A single returned document is stored directly in digital storage
                            // with the session's GuidDSL and FolderPosition -1. This branch adds
                            // nothing to listHDFiles, so ObResult2 stays empty for setValue 1.
                            if (sResult3 != null && sResult3.Length == 1)
                            {
                                sResult3[0].File.GUID_Reference = obSession.ControlTagSaci.GuidDSL;
                                sResult3[0].File.FolderPosition = -1;
                                clienteDS.AddMassiveFile(sResult3[0].File);
                            }
                        }
                        else
                        {
                            sResult2.StackTraceError += "No se puede Almacenar el archivo,excede el tamaño permitido, archivo " + file.FileName;
                        }
                    }
                    //Almacenar Masivos Recibidos
                    else if (setValue == 2)
                    {
                        TAL_HDFile obj = new TAL_HDFile();
                        if (Convert.ToInt32(file.InputStream.Length) < 4000000)
                        {
                            obj.fileName = System.IO.Path.GetFileName(file.FileName);
                            obj.extension = System.IO.Path.GetExtension(file.FileName).ToLower();
                            byte[] input = new byte[file.InputStream.Length];
                            file.InputStream.Read(input, 0, Convert.ToInt32(file.InputStream.Length));
                            obj.file = input;
                            obj.receptorModificado = Boolean.Parse((System.Web.HttpContext.Current.Request.Form["modificacionReceptor"]));
                            clienteFiscal.ProcessFiscalFile(obj, out sResult3, out sResult4, out validationErrors, obSession.Token, setValue, System.Web.HttpContext.Current.Request.Form["referencia"], false, 0, true);

                            if (!String.IsNullOrEmpty(validationErrors))
                            {
                                sResult2.StackTraceError += validationErrors;
                            }

                            if (sResult4.Length > 0)
                            {
                                listErrors.AddRange(sResult4);
                            }

                            // As in branch 0, one returned document contributes its File,
                            // otherwise obj with GUID_Reference is kept. Here the choice is made
                            // before adding rather than by swapping.
                            obj.GUID_Reference = obSession.ControlTagSaci.GuidDSL;
                            if (sResult3 != null)
                            {
                                listTalDTE.AddRange(sResult3);
                            }

                            if (sResult3 != null && sResult3.Length == 1)
                            {
                                listHDFiles.Add(sResult3[0].File);
                            }
                            else
                            {
                                listHDFiles.Add(obj);
                            }
                        }
                        else
                        {
                            sResult2.StackTraceError += "No se puede Almacenar el archivo,excede el tamaño permitido, archivo" + file.FileName;
                        }
                    }
                    //Almacenar Masivos Recibidos, ESTE WEBAPP ENVIA A ADD
                    else if (setValue == 3)
                    {
                        TAL_HDFile obj = new TAL_HDFile();
                        if (Convert.ToInt32(file.InputStream.Length) < 4000000)
                        {
                            obj.fileName = System.IO.Path.GetFileName(file.FileName);
                            obj.extension = System.IO.Path.GetExtension(file.FileName).ToLower();
                            byte[] input = new byte[file.InputStream.Length];
                            file.InputStream.Read(input, 0, Convert.ToInt32(file.InputStream.Length));
                            obj.file = input;
                            // Staging files get a fixed source and tag. Validation text and error
                            // arrays from this call are not collected, although sResult4 still
                            // decides the mail step after the loop. Oversized files are dropped
                            // without a message.
                            obj.staging = true;
                            obj.source = "Viewer";
                            obj.tag = "4.0";
                            clienteFiscal.ProcessFiscalFile(obj, out sResult3, out sResult4, out validationErrors, obSession.Token, setValue, System.Web.HttpContext.Current.Request.Form["referencia"], false, 0, false);
                            if (sResult3 != null)
                            {
                                listTalDTE.AddRange(sResult3);
                            }
                            listHDFiles.Add(obj);
                        }
                    }
                    //Almacenar Masivos Recibidos, ESTE WEBAPP ENVIA A Processing (Carga XML Metadata Service)
                    else if (setValue == 4)
                    {
                        TAL_HDFile obj = new TAL_HDFile();
                        if (Convert.ToInt32(file.InputStream.Length) < 4000000)
                        {
                            obj.fileName = System.IO.Path.GetFileName(file.FileName);
                            obj.extension = System.IO.Path.GetExtension(file.FileName).ToLower();
                            byte[] input = new byte[file.InputStream.Length];
                            file.InputStream.Read(input, 0, Convert.ToInt32(file.InputStream.Length));
                            obj.file = input;
                            obj.staging = true;
                            obj.source = "Viewer";
                            obj.tag = "4.0";
                            // ProcessMetadataFile is not given obj, so the file bytes prepared
                            // above reach only listHDFiles. The service gets the metadata and the
                            // posted referencia.
                            clienteFiscal.ProcessMetadataFile(out sResult3, out sResult4, out validationErrors, obSession.Token, setValue, System.Web.HttpContext.Current.Request.Form["referencia"], false, 0, metadata);
                            if (sResult3 != null)
                            {
                                listTalDTE.AddRange(sResult3);
                            }
                            listHDFiles.Add(obj);
                        }
                    }
                }
            }
            // Only the error array from the last fiscal call decides whether mail is sent, while
            // listErrors holds errors from branches 0, 1 and 2 across all files. When no file
            // reached a fiscal call, sResult4 stays null and nothing is mailed.
            if (sResult4 != null)
            {
                string stackTraceError = sResult2.StackTraceError;
                // ListErrorsMsg replaces sResult2 with a new AjaxResult, so the earlier messages
                // are saved first and put back in front. For example, "X" followed by "Correo
                // enviado" gives "XCorreo enviado".
                ListErrorsMsg(listErrors, obSession.ControlTagSaci.GuidReference, setValue, out sResult2);
                sResult2.StackTraceError = stackTraceError + sResult2.StackTraceError;
            }
            // On normal return ObError is empty, and any ObResult set by ListErrorsMsg is replaced
            // by the document list, so failures surface only through StackTraceError.
            sResult2.ObError = "";
            sResult2.ObResult = listTalDTE.ToArray();
            sResult2.ObResult2 = listHDFiles.ToArray();
            return sResult2;
        }
        /// <summary>
        /// Metodo que genera un archivo de Errores y lo envia mediante correo al contacto SACI_BONITASOFT
        /// </summary>
        /// <param name="aErrors">Lista de Errores</param>
        /// <param name="guidReference">Guid Reference de la Factura enviada</param>
        /// <param name="setValue">En caso de ser 0, la instruccion de negocio se envia desde el almacen digital, en caso de ser
        /// alguna de las siguientes 1 = emitidas , 2 = recibidas, 3 = staging corresponde a cambios del Informe de gestion de BS</param>
        /// <param name="sResult">Resultados del Request en HttpDefault</param>
        public static void ListErrorsMsg(List<ErrorMessage> aErrors, String guidReference, int setValue, out HttpDefault.App_Code.AjaxResult sResult)
        {
            // Returns a new result each time; ObResult holds the messaging client only when the
            // send call returned without an exception.
            sResult = new HttpDefault.App_Code.AjaxResult();
            MemoryStream ms = new MemoryStream();
            // StreamWriter uses UTF-8 by default, and the XML text is built directly into memory
            // for the attachment.
            TextWriter tw = new StreamWriter(ms);

            #region formato xml errores

            tw.Write("<xml><header><guidReference>");
            tw.Write(guidReference);
            tw.Write("</guidReference> <userName>");
            tw.Write(System.Web.HttpContext.Current.User.Identity.Name);
            tw.Write("</userName><timestamp>");
            // The "s" format gives a sortable UTC timestamp down to seconds, with no zone marker.
            tw.Write(DateTime.UtcNow.ToString("s"));
            tw.Write("</timestamp><dbName>db.tenant.example</dbName></header>");
            // With no errors, the document is just the header closed by </xml>. Otherwise each
            // error becomes one failedFile element.
            if (aErrors.Count > 0)
            {
                tw.Write("<failedFiles>");
                for (int a = 0; aErrors.Count > a; a++)
                {
                    tw.Write("<failedFile><fileName>");
                    // A missing DTE gives an empty file name and an empty responsible value
                    // instead of throwing.
                    tw.Write(aErrors[a].DTE == null ? "" : aErrors[a].DTE.file);
                    tw.Write("</fileName><errorMessage>");
                    // Every message gets the same fixed note about the Responsable field, followed
                    // by that DTE's Responsable value.
                    tw.Write(aErrors[a].MensajeError + "." + "(Campo Responsable excede los caracteres permitidos) : " + (aErrors[a].DTE == null ? "" : aErrors[a].DTE.Responsable));
                    tw.Write("</errorMessage></failedFile>");
                }
                tw.Write("</failedFiles></xml>");
            }
            else
            {
                tw.Write("</xml>");
            }

            #endregion
            // Flush moves the writer's buffered text into ms before its bytes are copied; without
            // it the attachment could be truncated.
            tw.Flush();
            // The attachment has the same name and type whatever setValue is.
            ByteArrayContent baArchivos = new ByteArrayContent(ms.ToArray(), "ArchivosParaProcesar.xml", "xml");
            // setValue 0 uses the digital storage mail template, and 1, 2 and 3 share another with
            // a title suffix. Any other value, such as 4, sends nothing but still returns an empty
            // ObError.
            if (setValue == 0)
            {
                try
                {
                    MessagingServicesClient serv = new MessagingServicesClient();
                    serv.SendMail("ArchivosParaProcesarAlmacenDigital.txt", "mail.html", "procesamiento@mail.example", "Archivos para procesar del Almacén Digital", System.Web.HttpContext.Current.User.Identity.Name, null, baArchivos);
                    sResult.ObResult = serv;
                }
                catch (Exception)
                {
                    // A send failure is swallowed and only this text is appended to
                    // StackTraceError.
                    sResult.StackTraceError += "Correo enviado";
                }
            }
            else
            {
                if (setValue == 1 || setValue == 2 || setValue == 3)
                {
                    String strTitle = null;
                    if (setValue == 1)
                    {
                        strTitle = "Emitidas";
                    }
                    else if (setValue == 2)
                    {
                        strTitle = "Recibidas";
                    }
                    else
                    {
                        // setValue 3 is the only value left here, so it gets the Staging title.
                        strTitle = "Staging";
                    }
                    try
                    {
                        MessagingServicesClient serv = new MessagingServicesClient();
                        serv.SendMail("ArchivosParaProcesarReportsMSG.txt", "mail.html", "procesamiento@mail.example", "Archivos para procesar " + strTitle, System.Web.HttpContext.Current.User.Identity.Name, null, baArchivos);
                        sResult.ObResult = serv;
                    }
                    catch (Exception)
                    {
                        // Here the text is assigned rather than appended; since sResult is new,
                        // the effect is the same.
                        sResult.StackTraceError = "Correo enviado";
                    }
                }
            }
            // ObError is set to empty whether or not the mail was sent.
            sResult.ObError = "";
        }
    }
}
