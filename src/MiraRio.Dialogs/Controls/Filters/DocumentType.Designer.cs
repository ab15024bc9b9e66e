namespace MiraRio.Dialogs.Controls.Filters
{
    partial class DocumentType
    {
        /// <summary>
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben desechar; false en caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbTipoDoc = new System.Windows.Forms.GroupBox();
            this.cbTipoDoc = new System.Windows.Forms.ComboBox();
            this.lblTipoDoc = new System.Windows.Forms.Label();
            this.gbTipoDoc.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbTipoDoc
            // 
            this.gbTipoDoc.Controls.Add(this.cbTipoDoc);
            this.gbTipoDoc.Controls.Add(this.lblTipoDoc);
            this.gbTipoDoc.Location = new System.Drawing.Point(3, 3);
            this.gbTipoDoc.Name = "gbTipoDoc";
            this.gbTipoDoc.Size = new System.Drawing.Size(412, 50);
            this.gbTipoDoc.TabIndex = 2;
            this.gbTipoDoc.TabStop = false;
            // 
            // cbTipoDoc
            // 
            this.cbTipoDoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTipoDoc.FormattingEnabled = true;
            this.cbTipoDoc.Location = new System.Drawing.Point(167, 17);
            this.cbTipoDoc.Name = "cbTipoDoc";
            this.cbTipoDoc.Size = new System.Drawing.Size(132, 21);
            this.cbTipoDoc.TabIndex = 1;
            this.cbTipoDoc.SelectedIndexChanged += new System.EventHandler(this.cbTipoDoc_SelectedIndexChanged);
            // 
            // lblTipoDoc
            // 
            this.lblTipoDoc.AutoSize = true;
            this.lblTipoDoc.Location = new System.Drawing.Point(74, 20);
            this.lblTipoDoc.Name = "lblTipoDoc";
            this.lblTipoDoc.Size = new System.Drawing.Size(89, 13);
            this.lblTipoDoc.TabIndex = 0;
            this.lblTipoDoc.Text = "Tipo Documento:";
            // 
            // DocumentType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbTipoDoc);
            this.Name = "DocumentType";
            this.Size = new System.Drawing.Size(418, 56);
            this.gbTipoDoc.ResumeLayout(false);
            this.gbTipoDoc.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox gbTipoDoc;
        private System.Windows.Forms.ComboBox cbTipoDoc;
        private System.Windows.Forms.Label lblTipoDoc;
    }
}
