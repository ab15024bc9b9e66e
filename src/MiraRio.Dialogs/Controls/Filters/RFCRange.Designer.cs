namespace MiraRio.Dialogs.Controls.Filters
{
    partial class RFCRange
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
            this.chbRFC = new System.Windows.Forms.CheckBox();
            this.gbRFC = new System.Windows.Forms.GroupBox();
            this.tbRFCFinal = new System.Windows.Forms.TextBox();
            this.tbRFCInicial = new System.Windows.Forms.TextBox();
            this.lblRFCFinal = new System.Windows.Forms.Label();
            this.lblRFCInicial = new System.Windows.Forms.Label();
            this.gbRFC.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbRFC
            // 
            this.chbRFC.AutoSize = true;
            this.chbRFC.Location = new System.Drawing.Point(9, 2);
            this.chbRFC.Name = "chbRFC";
            this.chbRFC.Size = new System.Drawing.Size(136, 17);
            this.chbRFC.TabIndex = 1;
            this.chbRFC.Text = "RFC Emisor / Receptor";
            this.chbRFC.UseVisualStyleBackColor = true;
            this.chbRFC.CheckedChanged += new System.EventHandler(this.chbRFC_CheckedChanged);
            // 
            // gbRFC
            // 
            this.gbRFC.Controls.Add(this.tbRFCFinal);
            this.gbRFC.Controls.Add(this.tbRFCInicial);
            this.gbRFC.Controls.Add(this.lblRFCFinal);
            this.gbRFC.Controls.Add(this.lblRFCInicial);
            this.gbRFC.Location = new System.Drawing.Point(3, 3);
            this.gbRFC.Name = "gbRFC";
            this.gbRFC.Size = new System.Drawing.Size(412, 60);
            this.gbRFC.TabIndex = 2;
            this.gbRFC.TabStop = false;
            // 
            // tbRFCFinal
            // 
            this.tbRFCFinal.Location = new System.Drawing.Point(291, 24);
            this.tbRFCFinal.MaxLength = 13;
            this.tbRFCFinal.Name = "tbRFCFinal";
            this.tbRFCFinal.Size = new System.Drawing.Size(108, 20);
            this.tbRFCFinal.TabIndex = 3;
            // 
            // tbRFCInicial
            // 
            this.tbRFCInicial.Location = new System.Drawing.Point(90, 24);
            this.tbRFCInicial.MaxLength = 13;
            this.tbRFCInicial.Name = "tbRFCInicial";
            this.tbRFCInicial.Size = new System.Drawing.Size(108, 20);
            this.tbRFCInicial.TabIndex = 2;
            // 
            // lblRFCFinal
            // 
            this.lblRFCFinal.AutoSize = true;
            this.lblRFCFinal.Location = new System.Drawing.Point(233, 27);
            this.lblRFCFinal.Name = "lblRFCFinal";
            this.lblRFCFinal.Size = new System.Drawing.Size(56, 13);
            this.lblRFCFinal.TabIndex = 3;
            this.lblRFCFinal.Text = "RFC Final:";
            // 
            // lblRFCInicial
            // 
            this.lblRFCInicial.AutoSize = true;
            this.lblRFCInicial.Location = new System.Drawing.Point(27, 27);
            this.lblRFCInicial.Name = "lblRFCInicial";
            this.lblRFCInicial.Size = new System.Drawing.Size(61, 13);
            this.lblRFCInicial.TabIndex = 2;
            this.lblRFCInicial.Text = "RFC Inicial:";
            // 
            // RFCRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chbRFC);
            this.Controls.Add(this.gbRFC);
            this.Name = "RFCRange";
            this.Size = new System.Drawing.Size(419, 66);
            this.gbRFC.ResumeLayout(false);
            this.gbRFC.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chbRFC;
        private System.Windows.Forms.GroupBox gbRFC;
        private System.Windows.Forms.TextBox tbRFCFinal;
        private System.Windows.Forms.TextBox tbRFCInicial;
        private System.Windows.Forms.Label lblRFCFinal;
        private System.Windows.Forms.Label lblRFCInicial;
    }
}
