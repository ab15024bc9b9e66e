/*
 * Static getters forward calls to a COM add-in loaded in the same Excel instance, through its
 * late-bound Object. They all share instance and _Addin. The first getter call sets instance and
 * then runs getAddin, which scans Excel's COM add-ins and stores the match in _Addin. Later calls
 * skip the scan. If no add-in matched, _Addin stays null, so each later call throws a
 * NullReferenceException inside its try block and returns its default value. Exceptions thrown by
 * getAddin itself are caught the same way, and the scan is not retried.
 */
using MiraRio.Schema.Framework.Schemas.AddConnection;
using ExcelDna.Integration;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.InteropServices;

namespace MiraRio.Functions
{
    /// <summary>
    /// Each getter looks up the COM add-in on its first call and then calls through its Object. Any
    /// failure returns a default: "", false or 0.
    /// </summary>
    public sealed class GetCompanyInfo
    {
        public static String GetGUID()
        {
            try
            {
                // instance is set before the lookup, so the lookup runs only once per process,
                // even if it found nothing.
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                // Object is called late-bound, so a method the add-in does not expose fails only
                // at run time. That exception is caught below, and the call returns "".
                return _Addin.Object.GetGUIDEmpresaActiva();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static String GetRfc()
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                return _Addin.Object.GetRfc();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static String GetGUIDPos(int pos)
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                // pos is passed through unchecked. FunctionValidator only calls this with a
                // truncated value from 1 to 30.
                return _Addin.Object.GetGUIDEmpresa(pos);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static String GetRfcPos(int pos)
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                return _Addin.Object.GetRfcEmpresa(pos);
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static Boolean GetNuevoADD()
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                // The active-company case, next to the positional GetNuevoADDPos below. A failure
                // reads as false, meaning no new ADD.
                return _Addin.Object.GetNuevoADD();
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static Boolean GetNuevoADDPos(int pos)
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                return _Addin.Object.GetNuevoADDPos(pos);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A return of 0 is read by FunctionValidator as calculation switched off, so a failure
        /// here freezes cell values.
        /// </summary>
        public static Int32 GetModoCalculo()
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                // A failed call returns 0, the same value as calculation being switched off.
                return _Addin.Object.GetModoCalculo();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        public static bool IsSystemInfo(SystemName systemName)
        {
            try
            {
                if (instance == null)
                {
                    instance = new GetCompanyInfo();
                    getAddin();
                }
                // Any failure reads as not permitted, so ValidatePermissions throws its error
                // message.
                return _Addin.Object.IsSystemOf(systemName);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on Description. The loop stops at the
        /// first match that exposes a non-null Object.
        /// </summary>
        static void getAddin()
        {
            // The Excel that hosts this add-in.
            var xlApp = ExcelDnaUtil.Application as Application;
            // Each add-in's Description is upper-cased before matching. A null Description would
            // throw out of the loop, and the scan would end with no match.
            foreach (COMAddIn addin in xlApp.COMAddIns)
            {
                MiraRio.Core.Logging.LogMessageToFile("Nombre AddIn:" + addin.Description.ToUpper());
                // Both the description and the pattern are upper-cased, so the test ignores case.
                // A match whose Object is null is still kept in _Addin. It stays there unless a
                // later matching add-in replaces it.
                if (addin.Description.ToUpper().Contains("BriteVex-ZALVARIA.AddIn".ToUpper()) ||
                    addin.Description.ToUpper().Contains("LORLEREL i® Hoja Electrónica ADD".ToUpper()))
                {
                    _Addin = addin;
                    if (_Addin != null && _Addin.Object != null) return;
                }
            }
        }

        #region Singleton
        static GetCompanyInfo instance = null;
        static readonly object padlock = new object();
        /// <summary>
        /// Holds the last matching add-in found by getAddin, or null if nothing matched.
        /// </summary>
        static COMAddIn _Addin = null;
        #endregion
    }
}
