using System.Reflection;
using System.Runtime.InteropServices;

// Excel lists the COM add-in under this description; the worksheet functions (004) find it by it.
[assembly: AssemblyTitle("MiraRio.Addin")]
[assembly: AssemblyDescription("BriteVex-ZALVARIA.AddIn")]
[assembly: ComVisible(false)]
