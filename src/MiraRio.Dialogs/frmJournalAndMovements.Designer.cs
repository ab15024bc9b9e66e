namespace MiraRio.Dialogs
{
    partial class frmJournalAndMovements
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnAceptar = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.grpDocumento = new System.Windows.Forms.GroupBox();
            this.lblTipoDocumento = new System.Windows.Forms.Label();
            this.cmbTipoDocumento = new System.Windows.Forms.ComboBox();
            this.lblTipoPoliza = new System.Windows.Forms.Label();
            this.cmbTipoPoliza = new System.Windows.Forms.ComboBox();
            this.dateRangeFilter = new MiraRio.Dialogs.Controls.Filters.DateRange();
            this.chkFolio = new System.Windows.Forms.CheckBox();
            this.grpFolio = new System.Windows.Forms.GroupBox();
            this.lblFolioInicial = new System.Windows.Forms.Label();
            this.txtFolioInicial = new System.Windows.Forms.TextBox();
            this.lblFolioFinal = new System.Windows.Forms.Label();
            this.txtFolioFinal = new System.Windows.Forms.TextBox();
            this.chkCuentas = new System.Windows.Forms.CheckBox();
            this.grpCuentas = new System.Windows.Forms.GroupBox();
            this.lblTipoCuenta = new System.Windows.Forms.Label();
            this.cmbTipoCuenta = new System.Windows.Forms.ComboBox();
            this.lblCuentaInicial = new System.Windows.Forms.Label();
            this.mtbCuentaInicial = new System.Windows.Forms.MaskedTextBox();
            this.btnCuentaInicial = new System.Windows.Forms.Button();
            this.lblCuentaFinal = new System.Windows.Forms.Label();
            this.mtbCuentaFinal = new System.Windows.Forms.MaskedTextBox();
            this.btnCuentaFinal = new System.Windows.Forms.Button();
            this.chkAsociaciones = new System.Windows.Forms.CheckBox();
            this.documentFieldSelector = new MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector();
            this.bgwSdkRequest = new System.ComponentModel.BackgroundWorker();
            this.grpDocumento.SuspendLayout();
            this.grpFolio.SuspendLayout();
            this.grpCuentas.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAceptar
            // 
            this.btnAceptar.Location = new System.Drawing.Point(896, 491);
            this.btnAceptar.Margin = new System.Windows.Forms.Padding(4);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new System.Drawing.Size(141, 28);
            this.btnAceptar.TabIndex = 20;
            this.btnAceptar.Text = "Aceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
            // 
            // btnCancelar
            // 
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Location = new System.Drawing.Point(1048, 491);
            this.btnCancelar.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(141, 28);
            this.btnCancelar.TabIndex = 21;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // grpDocumento
            // 
            this.grpDocumento.Controls.Add(this.lblTipoDocumento);
            this.grpDocumento.Controls.Add(this.cmbTipoDocumento);
            this.grpDocumento.Controls.Add(this.lblTipoPoliza);
            this.grpDocumento.Controls.Add(this.cmbTipoPoliza);
            this.grpDocumento.Location = new System.Drawing.Point(7, 9);
            this.grpDocumento.Name = "grpDocumento";
            this.grpDocumento.Size = new System.Drawing.Size(557, 90);
            this.grpDocumento.TabIndex = 1;
            this.grpDocumento.TabStop = false;
            this.grpDocumento.Text = "Documento";
            // 
            // lblTipoDocumento
            // 
            this.lblTipoDocumento.AutoSize = true;
            this.lblTipoDocumento.Location = new System.Drawing.Point(15, 28);
            this.lblTipoDocumento.Name = "lblTipoDocumento";
            this.lblTipoDocumento.Size = new System.Drawing.Size(113, 17);
            this.lblTipoDocumento.TabIndex = 0;
            this.lblTipoDocumento.Text = "Tipo documento:";
            // 
            // cmbTipoDocumento
            // 
            this.cmbTipoDocumento.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoDocumento.Location = new System.Drawing.Point(140, 24);
            this.cmbTipoDocumento.Name = "cmbTipoDocumento";
            this.cmbTipoDocumento.Size = new System.Drawing.Size(220, 24);
            this.cmbTipoDocumento.TabIndex = 1;
            this.cmbTipoDocumento.SelectedIndexChanged += new System.EventHandler(this.cmbTipoDocumento_SelectedIndexChanged);
            // 
            // lblTipoPoliza
            // 
            this.lblTipoPoliza.AutoSize = true;
            this.lblTipoPoliza.Location = new System.Drawing.Point(15, 59);
            this.lblTipoPoliza.Name = "lblTipoPoliza";
            this.lblTipoPoliza.Size = new System.Drawing.Size(87, 17);
            this.lblTipoPoliza.TabIndex = 2;
            this.lblTipoPoliza.Text = "Tipo póliza:";
            // 
            // cmbTipoPoliza
            // 
            this.cmbTipoPoliza.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoPoliza.Location = new System.Drawing.Point(140, 55);
            this.cmbTipoPoliza.Name = "cmbTipoPoliza";
            this.cmbTipoPoliza.Size = new System.Drawing.Size(220, 24);
            this.cmbTipoPoliza.TabIndex = 2;
            this.cmbTipoPoliza.SelectedIndexChanged += new System.EventHandler(this.cmbTipoPoliza_SelectedIndexChanged);
            // 
            // dateRangeFilter
            // 
            this.dateRangeFilter.Location = new System.Drawing.Point(7, 105);
            this.dateRangeFilter.Margin = new System.Windows.Forms.Padding(5);
            this.dateRangeFilter.Name = "dateRangeFilter";
            this.dateRangeFilter.Size = new System.Drawing.Size(559, 81);
            this.dateRangeFilter.TabIndex = 3;
            // 
            // chkFolio
            // 
            this.chkFolio.AutoSize = true;
            this.chkFolio.Location = new System.Drawing.Point(19, 204);
            this.chkFolio.Name = "chkFolio";
            this.chkFolio.Size = new System.Drawing.Size(129, 21);
            this.chkFolio.TabIndex = 4;
            this.chkFolio.Text = "Folio de póliza";
            this.chkFolio.UseVisualStyleBackColor = true;
            this.chkFolio.CheckedChanged += new System.EventHandler(this.chkFolio_CheckedChanged);
            // 
            // grpFolio
            // 
            this.grpFolio.Controls.Add(this.lblFolioInicial);
            this.grpFolio.Controls.Add(this.txtFolioInicial);
            this.grpFolio.Controls.Add(this.lblFolioFinal);
            this.grpFolio.Controls.Add(this.txtFolioFinal);
            this.grpFolio.Location = new System.Drawing.Point(7, 206);
            this.grpFolio.Name = "grpFolio";
            this.grpFolio.Size = new System.Drawing.Size(557, 64);
            this.grpFolio.TabIndex = 5;
            this.grpFolio.TabStop = false;
            // 
            // lblFolioInicial
            // 
            this.lblFolioInicial.AutoSize = true;
            this.lblFolioInicial.Location = new System.Drawing.Point(36, 31);
            this.lblFolioInicial.Name = "lblFolioInicial";
            this.lblFolioInicial.Size = new System.Drawing.Size(52, 17);
            this.lblFolioInicial.TabIndex = 0;
            this.lblFolioInicial.Text = "Inicial:";
            // 
            // txtFolioInicial
            // 
            this.txtFolioInicial.Location = new System.Drawing.Point(120, 28);
            this.txtFolioInicial.MaxLength = 9;
            this.txtFolioInicial.Name = "txtFolioInicial";
            this.txtFolioInicial.Size = new System.Drawing.Size(120, 22);
            this.txtFolioInicial.TabIndex = 1;
            // 
            // lblFolioFinal
            // 
            this.lblFolioFinal.AutoSize = true;
            this.lblFolioFinal.Location = new System.Drawing.Point(300, 31);
            this.lblFolioFinal.Name = "lblFolioFinal";
            this.lblFolioFinal.Size = new System.Drawing.Size(43, 17);
            this.lblFolioFinal.TabIndex = 2;
            this.lblFolioFinal.Text = "Final:";
            // 
            // txtFolioFinal
            // 
            this.txtFolioFinal.Location = new System.Drawing.Point(388, 28);
            this.txtFolioFinal.MaxLength = 9;
            this.txtFolioFinal.Name = "txtFolioFinal";
            this.txtFolioFinal.Size = new System.Drawing.Size(120, 22);
            this.txtFolioFinal.TabIndex = 3;
            // 
            // chkCuentas
            // 
            this.chkCuentas.AutoSize = true;
            this.chkCuentas.Location = new System.Drawing.Point(19, 276);
            this.chkCuentas.Name = "chkCuentas";
            this.chkCuentas.Size = new System.Drawing.Size(81, 21);
            this.chkCuentas.TabIndex = 6;
            this.chkCuentas.Text = "Cuentas";
            this.chkCuentas.UseVisualStyleBackColor = true;
            this.chkCuentas.CheckedChanged += new System.EventHandler(this.chkCuentas_CheckedChanged);
            // 
            // grpCuentas
            // 
            this.grpCuentas.Controls.Add(this.lblTipoCuenta);
            this.grpCuentas.Controls.Add(this.cmbTipoCuenta);
            this.grpCuentas.Controls.Add(this.lblCuentaInicial);
            this.grpCuentas.Controls.Add(this.mtbCuentaInicial);
            this.grpCuentas.Controls.Add(this.btnCuentaInicial);
            this.grpCuentas.Controls.Add(this.lblCuentaFinal);
            this.grpCuentas.Controls.Add(this.mtbCuentaFinal);
            this.grpCuentas.Controls.Add(this.btnCuentaFinal);
            this.grpCuentas.Location = new System.Drawing.Point(7, 278);
            this.grpCuentas.Name = "grpCuentas";
            this.grpCuentas.Size = new System.Drawing.Size(557, 130);
            this.grpCuentas.TabIndex = 7;
            this.grpCuentas.TabStop = false;
            // 
            // lblTipoCuenta
            // 
            this.lblTipoCuenta.AutoSize = true;
            this.lblTipoCuenta.Location = new System.Drawing.Point(36, 33);
            this.lblTipoCuenta.Name = "lblTipoCuenta";
            this.lblTipoCuenta.Size = new System.Drawing.Size(89, 17);
            this.lblTipoCuenta.TabIndex = 0;
            this.lblTipoCuenta.Text = "Tipo cuenta:";
            // 
            // cmbTipoCuenta
            // 
            this.cmbTipoCuenta.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoCuenta.Location = new System.Drawing.Point(140, 29);
            this.cmbTipoCuenta.Name = "cmbTipoCuenta";
            this.cmbTipoCuenta.Size = new System.Drawing.Size(220, 24);
            this.cmbTipoCuenta.TabIndex = 1;
            this.cmbTipoCuenta.SelectedIndexChanged += new System.EventHandler(this.cmbTipoCuenta_SelectedIndexChanged);
            // 
            // lblCuentaInicial
            // 
            this.lblCuentaInicial.AutoSize = true;
            this.lblCuentaInicial.Location = new System.Drawing.Point(36, 64);
            this.lblCuentaInicial.Name = "lblCuentaInicial";
            this.lblCuentaInicial.Size = new System.Drawing.Size(52, 17);
            this.lblCuentaInicial.TabIndex = 2;
            this.lblCuentaInicial.Text = "Inicial:";
            // 
            // mtbCuentaInicial
            // 
            this.mtbCuentaInicial.Location = new System.Drawing.Point(140, 61);
            this.mtbCuentaInicial.Name = "mtbCuentaInicial";
            this.mtbCuentaInicial.Size = new System.Drawing.Size(180, 22);
            this.mtbCuentaInicial.TabIndex = 3;
            // 
            // btnCuentaInicial
            // 
            this.btnCuentaInicial.Location = new System.Drawing.Point(326, 60);
            this.btnCuentaInicial.Name = "btnCuentaInicial";
            this.btnCuentaInicial.Size = new System.Drawing.Size(34, 24);
            this.btnCuentaInicial.TabIndex = 4;
            this.btnCuentaInicial.Text = "...";
            this.btnCuentaInicial.UseVisualStyleBackColor = true;
            this.btnCuentaInicial.Click += new System.EventHandler(this.btnCuentaInicial_Click);
            // 
            // lblCuentaFinal
            // 
            this.lblCuentaFinal.AutoSize = true;
            this.lblCuentaFinal.Location = new System.Drawing.Point(36, 96);
            this.lblCuentaFinal.Name = "lblCuentaFinal";
            this.lblCuentaFinal.Size = new System.Drawing.Size(43, 17);
            this.lblCuentaFinal.TabIndex = 5;
            this.lblCuentaFinal.Text = "Final:";
            // 
            // mtbCuentaFinal
            // 
            this.mtbCuentaFinal.Location = new System.Drawing.Point(140, 93);
            this.mtbCuentaFinal.Name = "mtbCuentaFinal";
            this.mtbCuentaFinal.Size = new System.Drawing.Size(180, 22);
            this.mtbCuentaFinal.TabIndex = 6;
            // 
            // btnCuentaFinal
            // 
            this.btnCuentaFinal.Location = new System.Drawing.Point(326, 92);
            this.btnCuentaFinal.Name = "btnCuentaFinal";
            this.btnCuentaFinal.Size = new System.Drawing.Size(34, 24);
            this.btnCuentaFinal.TabIndex = 7;
            this.btnCuentaFinal.Text = "...";
            this.btnCuentaFinal.UseVisualStyleBackColor = true;
            this.btnCuentaFinal.Click += new System.EventHandler(this.btnCuentaFinal_Click);
            // 
            // chkAsociaciones
            // 
            this.chkAsociaciones.AutoSize = true;
            this.chkAsociaciones.Location = new System.Drawing.Point(19, 418);
            this.chkAsociaciones.Name = "chkAsociaciones";
            this.chkAsociaciones.Size = new System.Drawing.Size(330, 21);
            this.chkAsociaciones.TabIndex = 8;
            this.chkAsociaciones.Text = "UUID de la póliza en los movimientos sin UUID";
            this.chkAsociaciones.UseVisualStyleBackColor = true;
            // 
            // documentFieldSelector
            // 
            this.documentFieldSelector.Location = new System.Drawing.Point(573, 9);
            this.documentFieldSelector.Margin = new System.Windows.Forms.Padding(5);
            this.documentFieldSelector.Name = "documentFieldSelector";
            this.documentFieldSelector.Size = new System.Drawing.Size(616, 463);
            this.documentFieldSelector.TabIndex = 9;
            this.documentFieldSelector.Enter += new System.EventHandler(this.documentFieldSelector_Enter);
            this.documentFieldSelector.Leave += new System.EventHandler(this.documentFieldSelector_Leave);
            // 
            // bgwSdkRequest
            // 
            this.bgwSdkRequest.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BgwSdkRequest_DoWork);
            this.bgwSdkRequest.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwSdkRequest_RunWorkerCompleted);
            // 
            // frmJournalAndMovements
            // 
            this.AcceptButton = this.btnAceptar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(1200, 532);
            this.Controls.Add(this.btnAceptar);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.grpDocumento);
            this.Controls.Add(this.dateRangeFilter);
            this.Controls.Add(this.chkFolio);
            this.Controls.Add(this.grpFolio);
            this.Controls.Add(this.chkCuentas);
            this.Controls.Add(this.grpCuentas);
            this.Controls.Add(this.chkAsociaciones);
            this.Controls.Add(this.documentFieldSelector);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmJournalAndMovements";
            this.Text = "Contabilidad - pólizas y movimientos";
            this.Shown += new System.EventHandler(this.frmJournalAndMovements_Shown);
            this.grpDocumento.ResumeLayout(false);
            this.grpDocumento.PerformLayout();
            this.grpFolio.ResumeLayout(false);
            this.grpFolio.PerformLayout();
            this.grpCuentas.ResumeLayout(false);
            this.grpCuentas.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnAceptar;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.GroupBox grpDocumento;
        private System.Windows.Forms.Label lblTipoDocumento;
        private System.Windows.Forms.ComboBox cmbTipoDocumento;
        private System.Windows.Forms.Label lblTipoPoliza;
        private System.Windows.Forms.ComboBox cmbTipoPoliza;
        private MiraRio.Dialogs.Controls.Filters.DateRange dateRangeFilter;
        private System.Windows.Forms.CheckBox chkFolio;
        private System.Windows.Forms.GroupBox grpFolio;
        private System.Windows.Forms.Label lblFolioInicial;
        private System.Windows.Forms.TextBox txtFolioInicial;
        private System.Windows.Forms.Label lblFolioFinal;
        private System.Windows.Forms.TextBox txtFolioFinal;
        private System.Windows.Forms.CheckBox chkCuentas;
        private System.Windows.Forms.GroupBox grpCuentas;
        private System.Windows.Forms.Label lblTipoCuenta;
        private System.Windows.Forms.ComboBox cmbTipoCuenta;
        private System.Windows.Forms.Label lblCuentaInicial;
        private System.Windows.Forms.MaskedTextBox mtbCuentaInicial;
        private System.Windows.Forms.Button btnCuentaInicial;
        private System.Windows.Forms.Label lblCuentaFinal;
        private System.Windows.Forms.MaskedTextBox mtbCuentaFinal;
        private System.Windows.Forms.Button btnCuentaFinal;
        private System.Windows.Forms.CheckBox chkAsociaciones;
        private MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector documentFieldSelector;
        private System.ComponentModel.BackgroundWorker bgwSdkRequest;
    }
}
