namespace MiraRio.Dialogs.Controls.Filters
{
    partial class DocumentState
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpTipoComp = new System.Windows.Forms.GroupBox();
            this.lblEmitRecib = new System.Windows.Forms.Label();
            this.cbEstadoDocumento = new System.Windows.Forms.ComboBox();
            this.cbTipoComprobante = new System.Windows.Forms.ComboBox();
            this.lblTipoComprobante = new System.Windows.Forms.Label();
            this.grpTipoComp.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTipoComp
            // 
            this.grpTipoComp.Controls.Add(this.lblEmitRecib);
            this.grpTipoComp.Controls.Add(this.cbEstadoDocumento);
            this.grpTipoComp.Controls.Add(this.cbTipoComprobante);
            this.grpTipoComp.Controls.Add(this.lblTipoComprobante);
            this.grpTipoComp.Location = new System.Drawing.Point(3, 3);
            this.grpTipoComp.Name = "grpTipoComp";
            this.grpTipoComp.Size = new System.Drawing.Size(412, 60);
            this.grpTipoComp.TabIndex = 4;
            this.grpTipoComp.TabStop = false;
            // 
            // lblEmitRecib
            // 
            this.lblEmitRecib.AutoSize = true;
            this.lblEmitRecib.Location = new System.Drawing.Point(56, 27);
            this.lblEmitRecib.Name = "lblEmitRecib";
            this.lblEmitRecib.Size = new System.Drawing.Size(32, 13);
            this.lblEmitRecib.TabIndex = 5;
            this.lblEmitRecib.Text = "XML:";
            // 
            // cbEstadoDocumento
            // 
            this.cbEstadoDocumento.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEstadoDocumento.FormattingEnabled = true;
            this.cbEstadoDocumento.Location = new System.Drawing.Point(90, 24);
            this.cbEstadoDocumento.Name = "cbEstadoDocumento";
            this.cbEstadoDocumento.Size = new System.Drawing.Size(88, 21);
            this.cbEstadoDocumento.TabIndex = 1;
            // 
            // cbTipoComprobante
            // 
            this.cbTipoComprobante.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipoComprobante.FormattingEnabled = true;
            this.cbTipoComprobante.Location = new System.Drawing.Point(291, 23);
            this.cbTipoComprobante.Name = "cbTipoComprobante";
            this.cbTipoComprobante.Size = new System.Drawing.Size(108, 21);
            this.cbTipoComprobante.TabIndex = 2;
            // 
            // lblTipoComprobante
            // 
            this.lblTipoComprobante.AutoSize = true;
            this.lblTipoComprobante.Location = new System.Drawing.Point(193, 27);
            this.lblTipoComprobante.Name = "lblTipoComprobante";
            this.lblTipoComprobante.Size = new System.Drawing.Size(96, 13);
            this.lblTipoComprobante.TabIndex = 0;
            this.lblTipoComprobante.Text = "Tipo comprobante:";
            // 
            // DocumentTypeFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpTipoComp);
            this.Name = "DocumentTypeFilter";
            this.Size = new System.Drawing.Size(418, 66);
            this.grpTipoComp.ResumeLayout(false);
            this.grpTipoComp.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox grpTipoComp;
        private System.Windows.Forms.Label lblEmitRecib;
        private System.Windows.Forms.ComboBox cbEstadoDocumento;
        private System.Windows.Forms.ComboBox cbTipoComprobante;
        private System.Windows.Forms.Label lblTipoComprobante;

    }
}
