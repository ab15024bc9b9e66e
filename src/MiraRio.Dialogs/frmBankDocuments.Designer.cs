namespace MiraRio.Dialogs
{
    partial class frmBankDocuments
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
            this.documentFieldSelector = new MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector();
            this.dateRangeFilter = new MiraRio.Dialogs.Controls.Filters.DateRange();
            this.bankDocumentFilter = new MiraRio.Dialogs.Controls.Filters.BankDocument();
            this.documentTypeFilter = new MiraRio.Dialogs.Controls.Filters.DocumentType();
            this.bgwSdkRequest = new System.ComponentModel.BackgroundWorker();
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
            // documentFieldSelector
            // 
            this.documentFieldSelector.Location = new System.Drawing.Point(573, 9);
            this.documentFieldSelector.Margin = new System.Windows.Forms.Padding(5);
            this.documentFieldSelector.Name = "documentFieldSelector";
            this.documentFieldSelector.Size = new System.Drawing.Size(616, 463);
            this.documentFieldSelector.TabIndex = 4;
            this.documentFieldSelector.Enter += new System.EventHandler(this.documentFieldSelector_Enter);
            this.documentFieldSelector.Leave += new System.EventHandler(this.documentFieldSelector_Leave);
            // 
            // dateRangeFilter
            // 
            this.dateRangeFilter.Location = new System.Drawing.Point(7, 78);
            this.dateRangeFilter.Margin = new System.Windows.Forms.Padding(5);
            this.dateRangeFilter.Name = "dateRangeFilter";
            this.dateRangeFilter.Size = new System.Drawing.Size(559, 81);
            this.dateRangeFilter.TabIndex = 2;
            // 
            // bankDocumentFilter
            // 
            this.bankDocumentFilter.CuentaBancariaIndice = -1;
            this.bankDocumentFilter.DocumentoDeIndice = -1;
            this.bankDocumentFilter.Location = new System.Drawing.Point(7, 160);
            this.bankDocumentFilter.Margin = new System.Windows.Forms.Padding(5);
            this.bankDocumentFilter.Name = "bankDocumentFilter";
            this.bankDocumentFilter.Size = new System.Drawing.Size(560, 116);
            this.bankDocumentFilter.TabIndex = 3;
            // 
            // documentTypeFilter
            // 
            this.documentTypeFilter.Location = new System.Drawing.Point(7, 9);
            this.documentTypeFilter.Margin = new System.Windows.Forms.Padding(5);
            this.documentTypeFilter.Name = "documentTypeFilter";
            this.documentTypeFilter.Size = new System.Drawing.Size(557, 69);
            this.documentTypeFilter.TabIndex = 1;
            this.documentTypeFilter.TipoComprobanteIndice = -1;
            // 
            // bgwSdkRequest
            // 
            this.bgwSdkRequest.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BgwSdkRequest_DoWork);
            this.bgwSdkRequest.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwSdkRequest_RunWorkerCompleted);
            // 
            // frmBankDocuments
            // 
            this.AcceptButton = this.btnAceptar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(1200, 532);
            this.Controls.Add(this.documentTypeFilter);
            this.Controls.Add(this.bankDocumentFilter);
            this.Controls.Add(this.dateRangeFilter);
            this.Controls.Add(this.documentFieldSelector);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnAceptar);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmBankDocuments";
            this.Text = "Bancos - documentos bancarios";
            this.Shown += new System.EventHandler(this.FrmBankDocuments_Shown);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnAceptar;
        private System.Windows.Forms.Button btnCancelar;
        private MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector documentFieldSelector;
        private MiraRio.Dialogs.Controls.Filters.DateRange dateRangeFilter;
        private MiraRio.Dialogs.Controls.Filters.BankDocument bankDocumentFilter;
        private MiraRio.Dialogs.Controls.Filters.DocumentType documentTypeFilter;
        private System.ComponentModel.BackgroundWorker bgwSdkRequest;
    }
}
