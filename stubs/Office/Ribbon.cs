// Stand-in for Microsoft.Office.Tools.Ribbon (the VSTO ribbon designer types): a ribbon is a tree of tabs, groups and
// buttons; stubs/ExcelHost raises its Load event and runs a button's Click handlers when the button is pressed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Office.Core;

namespace Microsoft.Office.Tools.Ribbon
{
    public interface IRibbonExtension { }
    public enum RibbonControlIdType { Office }
    public class RibbonControlId { public RibbonControlIdType ControlIdType { get; set; } }
    /// <summary>
    /// These event arguments carry no data in this stub, unlike VSTO, where RibbonControlEventArgs
    /// gives the Control that raised the event and its Ribbon. A Click handler run by this host can
    /// only use the sender for that.
    /// </summary>
    public class RibbonControlEventArgs : EventArgs { }
    public class RibbonUIEventArgs : EventArgs { }
    public delegate void RibbonControlEventHandler(object sender, RibbonControlEventArgs e);
    public delegate void RibbonUIEventHandler(object sender, RibbonUIEventArgs e);
    public class RibbonDialogLauncher { }

    public class RibbonFactory
    {
        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonDialogLauncher CreateRibbonDialogLauncher() => new RibbonDialogLauncher();
    }

    public abstract class RibbonControl
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        // The host draws no ribbon, so there is no layout to suspend or perform.
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        public void PerformLayout() { }
    }

    public class RibbonTab : RibbonControl
    {
        public RibbonControlId ControlId { get; } = new RibbonControlId();
        public IList<RibbonGroup> Groups { get; } = new List<RibbonGroup>();
    }

    public class RibbonGroup : RibbonControl
    {
        public RibbonDialogLauncher DialogLauncher { get; set; }
        public IList<RibbonControl> Items { get; } = new List<RibbonControl>();
    }

    public class RibbonButton : RibbonControl
    {
        public RibbonControlSize ControlSize { get; set; }
        public Image Image { get; set; }
        public bool ShowImage { get; set; }
        public string SuperTip { get; set; }
        public event RibbonControlEventHandler Click;
        internal void PerformClick() => Click?.Invoke(this, new RibbonControlEventArgs());
    }

    public abstract class RibbonBase : Component, IRibbonExtension
    {
        protected RibbonBase(RibbonFactory factory) { Factory = factory; }
        public RibbonFactory Factory { get; }
        public string Name { get; set; }
        public string RibbonType { get; set; }
        public IList<RibbonTab> Tabs { get; } = new List<RibbonTab>();
        public event RibbonUIEventHandler Load;
        public void SuspendLayout() { }
        public void ResumeLayout(bool performLayout) { }
        internal void OnLoad() => Load?.Invoke(this, new RibbonUIEventArgs());
    }
}
