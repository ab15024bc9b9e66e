// Stand-in for the VSTO add-in runtime (Microsoft.Office.Tools.AddInBase, Microsoft.Office.Tools.Excel.ApplicationFactory):
// the base of an add-in's ThisAddIn class, which stubs/ExcelHost starts as Excel starts a VSTO add-in.
using System;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        public Microsoft.Office.Interop.Excel.Application Application { get; internal set; }
        public event EventHandler Startup;
        internal IRibbonExtension[] Ribbons = new IRibbonExtension[0];

        protected virtual void Initialize() { }
        protected virtual IRibbonExtension[] CreateRibbonObjects() => new IRibbonExtension[0];
        protected virtual object RequestComAddInAutomationService() => null;

        /// <summary>
        /// The host's start of the add-in: Initialize, the ribbons created and loaded, Startup, and last the automation
        /// object that the host registers in Application.COMAddIns.
        /// </summary>
        internal object Start(Microsoft.Office.Interop.Excel.Application application)
        {
            Application = application;
            Initialize();
            Ribbons = CreateRibbonObjects() ?? Ribbons;
            foreach (var ribbon in Ribbons.OfType<RibbonBase>()) ribbon.OnLoad();
            Startup?.Invoke(this, EventArgs.Empty);
            return RequestComAddInAutomationService();
        }
    }
}

namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory
    {
        readonly RibbonFactory ribbonFactory = new RibbonFactory();
        public RibbonFactory GetRibbonFactory() => ribbonFactory;
    }
}
