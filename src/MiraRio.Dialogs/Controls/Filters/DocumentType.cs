/*
 * Wraps a drop-down list of document types in a group box. Callers fill it through
 * TipoComprobanteItems and read or set the choice through TipoComprobante and
 * TipoComprobanteIndice. IsValidInput, from ICustomControl, rejects the control while nothing is
 * chosen. The DropDownList style means only listed items can be picked.
 */
using System;
using System.Windows.Forms;

namespace MiraRio.Dialogs.Controls.Filters
{
    public partial class DocumentType : UserControl, ICustomControl
    {
        public DocumentType()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the live item collection, so callers add items straight to it; adding items does
        /// not select one.
        /// </summary>
        public ComboBox.ObjectCollection TipoComprobanteItems{
            get { return this.cbTipoDoc.Items; }
        }
        public object TipoComprobante{
            // Null while SelectedIndex is -1.
            get { return this.cbTipoDoc.SelectedItem; }
        }
        /// <summary>
        /// Setting -1 clears the choice; a value below -1 or past the last item makes the ComboBox
        /// throw.
        /// </summary>
        public int TipoComprobanteIndice{
            set { this.cbTipoDoc.SelectedIndex = value; }
            get { return this.cbTipoDoc.SelectedIndex; }
        }
        private void cbTipoDoc_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        #region Interface Implementation
        /// <summary>
        /// Explicit implementation that reports this control's own Enabled value.
        /// </summary>
        bool ICustomControl.Enabled => this.Enabled;

        public bool IsValidInput()
        {
            string mensaje = string.Empty;
            string Titulo = "Tipo Documento";
            
            // Fails when no item is selected (an empty list included), after showing the warning.
            if (this.cbTipoDoc.SelectedIndex == -1)
            {
                mensaje = "Debe de seleccionar un valor para Tipo Documento.";
                MessageBox.Show(mensaje, Titulo);
                return false;
            }

            return true;
        }
        #endregion
    }
}
