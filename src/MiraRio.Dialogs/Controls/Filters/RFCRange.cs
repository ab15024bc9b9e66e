/*
 * Lets the user turn on an RFC range filter with a check box and type its initial and final
 * values, which the designer limits to 13 characters each. The check box enables or disables the
 * group holding the text boxes, at construction and on each change. FilterData builds a new
 * RFCRangeFilter from the two texts and the check state on every read. IsValidInput asks for both
 * texts only while the box is checked.
 */
using System;
using System.Windows.Forms;

namespace MiraRio.Dialogs.Controls.Filters
{
    public partial class RFCRange : UserControl, ICustomControl
    {
        public RFCRange()
        {
            InitializeComponent();
            // Applies the starting check state, because CheckedChanged is not raised for the
            // designer's default.
            CustomControlCommon.EnableDisableControl(this.gbRFC, this.chbRFC.Checked);
        }

        public String RFCInicial
        {
            get { return tbRFCInicial.Text; }
        }

        public String RFCFinal
        {
            get { return tbRFCFinal.Text; }
        }

        public Schema.RFCRangeFilter FilterData
        {
            // Texts are copied even when unchecked; Enable tells the consumer whether to use them.
            get {
                return new MiraRio.Schema.RFCRangeFilter() {
                    InitialRFC = this.tbRFCInicial.Text,
                    FinalRFC = this.tbRFCFinal.Text,
                    Enable = this.chbRFC.Checked
                };
            }
        }

        private void chbRFC_CheckedChanged(object sender, EventArgs e)
        {
            CustomControlCommon.EnableDisableControl(this.gbRFC, ((CheckBox)sender).Checked);
        }

        #region Interface Implementation

        bool ICustomControl.Enabled => this.Enabled;

        public bool IsValidInput()
        {
            // An unchecked filter accepts empty boxes.
            if (this.chbRFC.Checked)
            {
                string mensaje = string.Empty;
                string Titulo = "RFC Emisor/Receptor";

                if (string.IsNullOrEmpty(this.tbRFCInicial.Text))
                {
                    mensaje = "Debe escribir un valor para RFC Inicial.";
                    MessageBox.Show(mensaje, Titulo);
                    CustomControlCommon.SelectTextBoxText(tbRFCInicial);
                    return false;
                }

                if (string.IsNullOrEmpty(this.tbRFCFinal.Text))
                {
                    mensaje = "Debe escribir un valor para RFC Final.";
                    MessageBox.Show(mensaje, Titulo);
                    CustomControlCommon.SelectTextBoxText(tbRFCFinal);
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
