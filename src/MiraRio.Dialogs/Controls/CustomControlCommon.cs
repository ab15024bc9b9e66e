using System.Windows.Forms;

namespace MiraRio.Dialogs.Controls
{
    /// <summary>
    /// What the filter controls share: a group that follows its checkbox, and a text box whose whole text is
    /// selected so that typing replaces it.
    /// </summary>
    internal static class CustomControlCommon
    {
        public static void EnableDisableControl(Control control, bool enabled)
        {
            control.Enabled = enabled;
        }

        public static void SelectTextBoxText(TextBox textBox)
        {
            textBox.SelectAll();
            textBox.Focus();
        }
    }
}
