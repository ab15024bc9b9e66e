/*
 * Two drop-down lists whose items the caller fills through the item collections. The control
 * exposes the selected objects and indices, and it has no required input, so IsValidInput always
 * accepts.
 */
using System.Windows.Forms;

namespace MiraRio.Dialogs.Controls.Filters
{
    public partial class DocumentState : UserControl, ICustomControl
    {
        public DocumentState()
        {
            InitializeComponent();
        }

        #region Properties

        public ComboBox.ObjectCollection EstadoDocumentoItems { get { return cbEstadoDocumento.Items; } }

        public ComboBox.ObjectCollection TipoComprobanteItems { get { return cbTipoComprobante.Items; } }

        public object EstadoDocumento { get { return cbEstadoDocumento.SelectedItem; } }

        public object TipoComprobante { get { return cbTipoComprobante.SelectedItem;} }

        /// <summary>
        /// The setter passes through to ComboBox.SelectedIndex, which throws for values below -1 or
        /// at or above the item count.
        /// </summary>
        public int EstadoDocumentoIndice { get { return cbEstadoDocumento.SelectedIndex; } set { cbEstadoDocumento.SelectedIndex = value; } }

        public int TipoComprobanteIndice { get { return cbTipoComprobante.SelectedIndex; } set { cbTipoComprobante.SelectedIndex = value; } }

        #endregion

        #region Public Methods

        public bool IsValidInput()
        {
            return true;
        }

        /// <summary>
        /// Explicit interface implementation that reports the control's own Enabled state.
        /// </summary>
        bool ICustomControl.Enabled => this.Enabled;

        #endregion
    }
}
