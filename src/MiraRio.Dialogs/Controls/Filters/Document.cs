/*
 * A Serie/Folio filter switched on by a checkbox that enables or disables the group. FilterData
 * always copies both texts and the checkbox state, so consumers must check Enable. When the
 * checkbox is on, validation requires Folio; Serie may be empty.
 */
using System.Windows.Forms;

using MiraRio.Schema;

namespace MiraRio.Dialogs.Controls.Filters
{
    public partial class Document : UserControl, ICustomControl
    {
        public Document()
        {
            InitializeComponent();
            // The checkbox starts unchecked, so the fields begin disabled.
            CustomControlCommon.EnableDisableControl(gbDocument, chbDocument.Checked);
        }

        #region Properties

        public string Serie { get { return tbSerie.Text; } }

        public string Folio { get { return tbFolio.Text; } }

        public DocumentFilter FilterData
        {
            get
            {
                // Unlike the bank filter, the texts are filled even when the checkbox is off.
                return new DocumentFilter{ Series = tbSerie.Text, Number = tbFolio.Text, Enable = chbDocument.Checked };
            }
        }

        #endregion

        #region Public Methods

        private void chkFiltroDoc_CheckedChanged(object sender, System.EventArgs e)
        {
            var chbox = (CheckBox)sender;
            CustomControlCommon.EnableDisableControl(gbDocument, chbox.Checked);
        }

        public bool IsValidInput()
        {
            if (chbDocument.Checked)
            {
                string stringMsg = string.Empty;
                string title = "Documentos";

                // Only Folio is required; whitespace-only text counts as a value.
                if (string.IsNullOrEmpty(tbFolio.Text))
                {
                    stringMsg = "Debe escribir un valor para Folio.";
                    MessageBox.Show(stringMsg, title);
                    CustomControlCommon.SelectTextBoxText(tbFolio);
                    return false;
                }
            }

            return true;
        }

        bool ICustomControl.Enabled => this.Enabled;

        #endregion
    }
}
