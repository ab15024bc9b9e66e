namespace MiraRio.Addin
{
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase
    {
        protected override void Initialize()
        {
            base.Initialize();
            Globals.ThisAddIn = this;
            InternalStartup();
        }

        protected override Microsoft.Office.Tools.Ribbon.IRibbonExtension[] CreateRibbonObjects()
        {
            Globals.Ribbons = new ThisRibbonCollection { Ribbon1 = new rbnBriteVex_ZALVARIA() };
            return new Microsoft.Office.Tools.Ribbon.IRibbonExtension[] { Globals.Ribbons.Ribbon1 };
        }
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static ThisRibbonCollection Ribbons { get; set; }

        internal static Microsoft.Office.Tools.Excel.ApplicationFactory Factory { get; } = new Microsoft.Office.Tools.Excel.ApplicationFactory();
    }

    /// <summary>
    /// The add-in's ribbons, each under its accessor (in the ribbon's designer file).
    /// </summary>
    internal sealed partial class ThisRibbonCollection
    {
    }
}
