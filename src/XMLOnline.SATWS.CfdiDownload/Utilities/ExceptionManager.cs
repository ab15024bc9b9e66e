/*
 * Turns exceptions into "code - text." strings drawn from a fixed table, and writes some of them
 * to a daily log file. The WebException overload decides by transport status and HTTP status
 * without logging. The general overload reports a CustomException directly. Otherwise it unwraps
 * to the innermost inner exception, logs that message with the caller's extra info, and picks a
 * code by searching the message for status numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using XMLOnline.SATWS.CfdiDownload.Models;

namespace XMLOnline.SATWS.CfdiDownload.Utilities
{
    public static class ExceptionManager
    {
        public static string ManageException(WebException ex)
        {
            switch (ex.Status)
            {
                case WebExceptionStatus.UnknownError:
                    return GetErrorMessage(404);                    
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.RequestCanceled:
                case WebExceptionStatus.Timeout:
                    return GetErrorMessage(600);
                case WebExceptionStatus.ProtocolError:
                    // ProtocolError means a response arrived. NotFound, Forbidden and
                    // PaymentRequired get specific codes; any other status, or a null response,
                    // falls to 600.
                    if (ex.Response != null)
                    {
                        switch (((HttpWebResponse)ex.Response).StatusCode)
                        {
                            case HttpStatusCode.NotFound:
                                return GetErrorMessage(600);
                            case HttpStatusCode.Forbidden:
                                return GetErrorMessage(401);
                            case HttpStatusCode.PaymentRequired:
                                return GetErrorMessage(402);
                        }
                    }
                    return GetErrorMessage(600);
                default:
                    return GetErrorMessage(600);
            }
        }

        public static string ManageException(Exception ex, string extraInfo)
        {
            // A CustomException already holds its code and message, and the caller's extraInfo is
            // ignored. For example, code "E1" with message "Bad" yields "E1 - Bad".
            if (ex is CustomException)
            {
                CustomException cex = (CustomException)ex;

                if (!string.IsNullOrWhiteSpace(cex.ExtraInfo))
                {
                    Log(cex.Message, cex.ExtraInfo);
                }

                return cex.Code + " - " + cex.Message;
            }

            // Recurses to the innermost exception, passing extraInfo along, so the checks below
            // see the root message; a CustomException met on the way is returned as above.
            if (ex.InnerException != null)
            {
                return ManageException(ex.InnerException, extraInfo);
            }

            if (ex.Message != null)
            {
                Log(ex.Message, extraInfo);
                // Checks run in this order and the first match wins, so a message containing both
                // "400" and "500" takes the 400 branch. The digits can appear anywhere in the
                // text. A message matching none gets the 404 text.
                if (ex.Message.Contains("400"))
                {
                    return GetErrorMessageDetail(ex.Message, 404);                    
                }
                else if (ex.Message.Contains("402"))
                {
                    return GetErrorMessageDetail(ex.Message, 402);
                }
                else if (ex.Message.Contains("404"))
                {
                    return GetErrorMessage(404);
                }
                else if (ex.Message.Contains("401"))
                {
                    return GetErrorMessage(401);
                }
                else if (ex.Message.Contains("500"))
                {
                    return GetErrorMessage(500);
                }

                return GetErrorMessage(404);
            }
            return GetErrorMessage(600);
        }

        private static string GetErrorMessage(int code)
        {
            // A code missing from _errors throws KeyNotFoundException; every call here passes 404,
            // 401, 402, 500 or 600.
            return string.Format("{0} - {1}.", code, _errors[code]);
        }

        /// <summary>
        /// Pulls a Detail value out of raw text by string search. For example, with text
        /// {"Detail":"Bad date"}, the marker is 9 characters long, and cutting at the next quote
        /// returns Bad date. If the marker or the closing quote is missing, it returns the table
        /// text for code.
        /// </summary>
        private static string GetErrorMessageDetail(string message, int code)
        {
            int i = message.IndexOf("Detail\":\"");

            if (i < 0)
            {
                return GetErrorMessage(code);
            }

            message = message.Substring(i + 9);
            i = message.IndexOf("\"");

            if (i < 0)
            {
                return GetErrorMessage(code);
            }

            return message.Substring(0, i);
        }
        /// <summary>
        /// Creates the fixed folder if needed and writes one file per day, named with the yyyyMMdd
        /// date. Each entry is stamped with local time and followed by an Extra Info line. A new
        /// file starts without the leading CRLF.
        /// </summary>
        private static void Log(string message, string extraInfo)
        {            
            string sysLog = @"C:\DescargasXMLenlinea\Bitacoras servicios";

            DirectoryInfo directoryInfo = new DirectoryInfo(sysLog);

            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            string filePath = sysLog + @"\service_log_" + DateTime.Now.ToString("yyyyMMdd") + ".txt";
            try
            {
                message = DateTime.Now.ToString("yyyy-MM-dd:HH-mm-ss") + " - " + message;
                message = message + "\r\nExtra Info: " + extraInfo;
                if (File.Exists(filePath))
                {
                    File.AppendAllText(filePath, "\r\n" + message);
                }
                else
                {
                    File.WriteAllText(filePath, message);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }      

        /// <summary>
        /// Keyed by the codes that GetErrorMessage receives; 500 and 600 share the same text.
        /// </summary>
        private static Dictionary<int, string> _errors = new Dictionary<int, string>()
        {
            { 404, "No se pudo establecer la comunicación, verifique que tenga conexión con Internet" },
            { 401, "El Token ha caducado o no es válido. Intente de nuevo" },
            { 402, "El servicio no esta disponible para esta licencia" },
            { 500, "El servicio no esta disponible inténtelo mas tarde" },
            { 600, "El servicio no esta disponible inténtelo mas tarde" },
            { 601, "No se pudo procesar la solicitud, @code@ - @error@" },
        };
    }
}
