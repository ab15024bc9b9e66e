/*
 * Excel-DNA add-in lifecycle hooks. On load it re-registers the COM server, caches the running
 * Excel application and its active workbook, and starts IntelliSense; on unload it undoes both.
 * RegisterFunctions routes each discovered function through UpdateHelpTopic before registering.
 */
using System.Linq;
using System.Runtime.InteropServices;
using ExcelDna.ComInterop;
using ExcelDna.Integration;
using ExcelDna.IntelliSense;
using ExcelDna.Registration;
using Microsoft.Office.Interop.Excel;

namespace MiraRio.Functions {
    [ComVisible(false)]
    public class ExcelAddin : IExcelAddIn {
        public static Application ApplicationActive;
        /// <summary>
        /// Set only in AutoOpen, so it keeps the workbook that was active at load.
        /// </summary>
        public static Workbook WorkbookActive;

        public void AutoOpen() {
            // Unregisters first so each load registers the COM server afresh.
            ComServer.DllUnregisterServer();
            ApplicationActive = (Application)ExcelDnaUtil.Application;
            WorkbookActive = ApplicationActive.ActiveWorkbook;
            ComServer.DllRegisterServer();
            IntelliSenseServer.Install();
            IntelliSenseServer.Refresh();
        }

        public void AutoClose() {
            IntelliSenseServer.Uninstall();
            ComServer.DllUnregisterServer();
        }

        public void RegisterFunctions() {
            var excelFunctions = ExcelRegistration.GetExcelFunctions();
            // Select is lazy, so UpdateHelpTopic runs while RegisterFunctions enumerates.
            var excelFunctionRegistrations = excelFunctions.Select(UpdateHelpTopic);
            ExcelRegistration.RegisterFunctions(excelFunctionRegistrations);
        }

        public ExcelFunctionRegistration UpdateHelpTopic(ExcelFunctionRegistration funcReg) {
            // Returns the registration unchanged.
            return funcReg;
        }
    }
}
