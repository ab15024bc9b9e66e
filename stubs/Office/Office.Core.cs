// Stand-in for Microsoft.Office.Core (office.dll): the host's list of COM add-ins and the ribbon control size.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum RibbonControlSize { RibbonControlSizeLarge }

    /// <summary>A COM add-in loaded by the host: its description and the automation object that it hands out.</summary>
    public class COMAddIn
    {
        public string Description { get; internal set; }
        public dynamic Object { get; internal set; }
    }

    public class COMAddIns : IEnumerable
    {
        internal readonly List<COMAddIn> List = new List<COMAddIn>();
        public IEnumerator GetEnumerator() => List.GetEnumerator();
    }
}
