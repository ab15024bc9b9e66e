namespace MiraRio.Dialogs
{
    partial class frmCommercial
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
            this.lblDocumentoModelo = new System.Windows.Forms.Label();
            this.cmbDocumentoModelo = new System.Windows.Forms.ComboBox();
            this.lblConcepto = new System.Windows.Forms.Label();
            this.cmbConcepto = new System.Windows.Forms.ComboBox();
            this.dateRangeFilter = new MiraRio.Dialogs.Controls.Filters.DateRange();
            this.chkClientes = new System.Windows.Forms.CheckBox();
            this.grpClientes = new System.Windows.Forms.GroupBox();
            this.lblClienteInicial = new System.Windows.Forms.Label();
            this.txtClienteInicial = new System.Windows.Forms.TextBox();
            this.lblClienteFinal = new System.Windows.Forms.Label();
            this.txtClienteFinal = new System.Windows.Forms.TextBox();
            this.documentFieldSelector = new MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector();
            this.bgwSdkRequest = new System.ComponentModel.BackgroundWorker();
            this.grpDocumento.SuspendLayout();
            this.grpClientes.SuspendLayout();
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
            this.grpDocumento.Controls.Add(this.lblDocumentoModelo);
            this.grpDocumento.Controls.Add(this.cmbDocumentoModelo);
            this.grpDocumento.Controls.Add(this.lblConcepto);
            this.grpDocumento.Controls.Add(this.cmbConcepto);
            this.grpDocumento.Location = new System.Drawing.Point(7, 9);
            this.grpDocumento.Name = "grpDocumento";
            this.grpDocumento.Size = new System.Drawing.Size(557, 90);
            this.grpDocumento.TabIndex = 1;
            this.grpDocumento.TabStop = false;
            this.grpDocumento.Text = "Documento";
            // 
            // lblDocumentoModelo
            // 
            this.lblDocumentoModelo.AutoSize = true;
            this.lblDocumentoModelo.Location = new System.Drawing.Point(15, 28);
            this.lblDocumentoModelo.Name = "lblDocumentoModelo";
            this.lblDocumentoModelo.Size = new System.Drawing.Size(130, 17);
            this.lblDocumentoModelo.TabIndex = 0;
            this.lblDocumentoModelo.Text = "Documento modelo:";
            // 
            // cmbDocumentoModelo
            // 
            this.cmbDocumentoModelo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDocumentoModelo.Location = new System.Drawing.Point(160, 24);
            this.cmbDocumentoModelo.Name = "cmbDocumentoModelo";
            this.cmbDocumentoModelo.Size = new System.Drawing.Size(300, 24);
            this.cmbDocumentoModelo.TabIndex = 1;
            this.cmbDocumentoModelo.SelectedIndexChanged += new System.EventHandler(this.cmbDocumentoModelo_SelectedIndexChanged);
            // 
            // lblConcepto
            // 
            this.lblConcepto.AutoSize = true;
            this.lblConcepto.Location = new System.Drawing.Point(15, 59);
            this.lblConcepto.Name = "lblConcepto";
            this.lblConcepto.Size = new System.Drawing.Size(72, 17);
            this.lblConcepto.TabIndex = 2;
            this.lblConcepto.Text = "Concepto:";
            // 
            // cmbConcepto
            // 
            this.cmbConcepto.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConcepto.Location = new System.Drawing.Point(160, 55);
            this.cmbConcepto.Name = "cmbConcepto";
            this.cmbConcepto.Size = new System.Drawing.Size(300, 24);
            this.cmbConcepto.TabIndex = 2;
            // 
            // dateRangeFilter
            // 
            this.dateRangeFilter.Location = new System.Drawing.Point(7, 105);
            this.dateRangeFilter.Margin = new System.Windows.Forms.Padding(5);
            this.dateRangeFilter.Name = "dateRangeFilter";
            this.dateRangeFilter.Size = new System.Drawing.Size(559, 81);
            this.dateRangeFilter.TabIndex = 3;
            // 
            // chkClientes
            // 
            this.chkClientes.AutoSize = true;
            this.chkClientes.Location = new System.Drawing.Point(19, 204);
            this.chkClientes.Name = "chkClientes";
            this.chkClientes.Size = new System.Drawing.Size(80, 21);
            this.chkClientes.TabIndex = 4;
            this.chkClientes.Text = "Clientes";
            this.chkClientes.UseVisualStyleBackColor = true;
            this.chkClientes.CheckedChanged += new System.EventHandler(this.chkClientes_CheckedChanged);
            // 
            // grpClientes
            // 
            this.grpClientes.Controls.Add(this.lblClienteInicial);
            this.grpClientes.Controls.Add(this.txtClienteInicial);
            this.grpClientes.Controls.Add(this.lblClienteFinal);
            this.grpClientes.Controls.Add(this.txtClienteFinal);
            this.grpClientes.Location = new System.Drawing.Point(7, 206);
            this.grpClientes.Name = "grpClientes";
            this.grpClientes.Size = new System.Drawing.Size(557, 64);
            this.grpClientes.TabIndex = 5;
            this.grpClientes.TabStop = false;
            // 
            // lblClienteInicial
            // 
            this.lblClienteInicial.AutoSize = true;
            this.lblClienteInicial.Location = new System.Drawing.Point(36, 31);
            this.lblClienteInicial.Name = "lblClienteInicial";
            this.lblClienteInicial.Size = new System.Drawing.Size(52, 17);
            this.lblClienteInicial.TabIndex = 0;
            this.lblClienteInicial.Text = "Inicial:";
            // 
            // txtClienteInicial
            // 
            this.txtClienteInicial.Location = new System.Drawing.Point(120, 28);
            this.txtClienteInicial.Name = "txtClienteInicial";
            this.txtClienteInicial.Size = new System.Drawing.Size(120, 22);
            this.txtClienteInicial.TabIndex = 1;
            // 
            // lblClienteFinal
            // 
            this.lblClienteFinal.AutoSize = true;
            this.lblClienteFinal.Location = new System.Drawing.Point(300, 31);
            this.lblClienteFinal.Name = "lblClienteFinal";
            this.lblClienteFinal.Size = new System.Drawing.Size(43, 17);
            this.lblClienteFinal.TabIndex = 2;
            this.lblClienteFinal.Text = "Final:";
            // 
            // txtClienteFinal
            // 
            this.txtClienteFinal.Location = new System.Drawing.Point(388, 28);
            this.txtClienteFinal.Name = "txtClienteFinal";
            this.txtClienteFinal.Size = new System.Drawing.Size(120, 22);
            this.txtClienteFinal.TabIndex = 3;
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
            // frmCommercial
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
            this.Controls.Add(this.chkClientes);
            this.Controls.Add(this.grpClientes);
            this.Controls.Add(this.documentFieldSelector);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmCommercial";
            this.Text = "Comercial - documentos";
            this.Shown += new System.EventHandler(this.frmCommercial_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmCommercial_FormClosed);
            this.grpDocumento.ResumeLayout(false);
            this.grpDocumento.PerformLayout();
            this.grpClientes.ResumeLayout(false);
            this.grpClientes.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnAceptar;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.GroupBox grpDocumento;
        private System.Windows.Forms.Label lblDocumentoModelo;
        private System.Windows.Forms.ComboBox cmbDocumentoModelo;
        private System.Windows.Forms.Label lblConcepto;
        private System.Windows.Forms.ComboBox cmbConcepto;
        private MiraRio.Dialogs.Controls.Filters.DateRange dateRangeFilter;
        private System.Windows.Forms.CheckBox chkClientes;
        private System.Windows.Forms.GroupBox grpClientes;
        private System.Windows.Forms.Label lblClienteInicial;
        private System.Windows.Forms.TextBox txtClienteInicial;
        private System.Windows.Forms.Label lblClienteFinal;
        private System.Windows.Forms.TextBox txtClienteFinal;
        private MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector documentFieldSelector;
        private System.ComponentModel.BackgroundWorker bgwSdkRequest;
    }
}
