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
    }

    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }
    }
}
