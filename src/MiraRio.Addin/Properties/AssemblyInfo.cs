using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Excel lists the COM add-in under this description; the worksheet functions (004) find it by it.
[assembly: AssemblyDescription("BriteVex-ZALVARIA.AddIn")]
[assembly: ComVisible(false)]
// The dialogs' tests press the ribbon's buttons (Globals.Ribbons).
[assembly: InternalsVisibleTo("MiraRio.Dialogs.Tests")]
