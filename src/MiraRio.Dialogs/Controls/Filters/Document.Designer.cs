namespace MiraRio.Dialogs.Controls.Filters
{
    partial class Document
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
            this.chbDocument = new System.Windows.Forms.CheckBox();
            this.gbDocument = new System.Windows.Forms.GroupBox();
            this.tbFolio = new System.Windows.Forms.TextBox();
            this.tbSerie = new System.Windows.Forms.TextBox();
            this.lblFolio = new System.Windows.Forms.Label();
            this.lblSerie = new System.Windows.Forms.Label();
            this.gbDocument.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbDocument
            // 
            this.chbDocument.AutoSize = true;
            this.chbDocument.Location = new System.Drawing.Point(12, 2);
            this.chbDocument.Margin = new System.Windows.Forms.Padding(4);
            this.chbDocument.Name = "chbDocument";
            this.chbDocument.Size = new System.Drawing.Size(109, 21);
            this.chbDocument.TabIndex = 1;
            this.chbDocument.Text = "Documentos";
            this.chbDocument.UseVisualStyleBackColor = true;
            this.chbDocument.CheckedChanged += new System.EventHandler(this.chkFiltroDoc_CheckedChanged);
            // 
            // gbDocument
            // 
            this.gbDocument.Controls.Add(this.tbFolio);
            this.gbDocument.Controls.Add(this.tbSerie);
            this.gbDocument.Controls.Add(this.lblFolio);
            this.gbDocument.Controls.Add(this.lblSerie);
            this.gbDocument.Location = new System.Drawing.Point(4, 4);
            this.gbDocument.Margin = new System.Windows.Forms.Padding(4);
            this.gbDocument.Name = "gbDocument";
            this.gbDocument.Padding = new System.Windows.Forms.Padding(4);
            this.gbDocument.Size = new System.Drawing.Size(549, 74);
            this.gbDocument.TabIndex = 2;
            this.gbDocument.TabStop = false;
            // 
            // tbFolio
            // 
            this.tbFolio.Location = new System.Drawing.Point(388, 30);
            this.tbFolio.Margin = new System.Windows.Forms.Padding(4);
            this.tbFolio.MaxLength = 40;
            this.tbFolio.Name = "tbFolio";
            this.tbFolio.Size = new System.Drawing.Size(143, 22);
            this.tbFolio.TabIndex = 2;
            // 
            // tbSerie
            // 
            this.tbSerie.Location = new System.Drawing.Point(120, 30);
            this.tbSerie.Margin = new System.Windows.Forms.Padding(4);
            this.tbSerie.MaxLength = 30;
            this.tbSerie.Name = "tbSerie";
            this.tbSerie.Size = new System.Drawing.Size(143, 22);
            this.tbSerie.TabIndex = 1;
            // 
            // lblFolio
            // 
            this.lblFolio.AutoSize = true;
            this.lblFolio.Location = new System.Drawing.Point(343, 33);
            this.lblFolio.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFolio.Name = "lblFolio";
            this.lblFolio.Size = new System.Drawing.Size(42, 17);
            this.lblFolio.TabIndex = 3;
            this.lblFolio.Text = "Folio:";
            // 
            // lblSerie
            // 
            this.lblSerie.AutoSize = true;
            this.lblSerie.Location = new System.Drawing.Point(72, 33);
            this.lblSerie.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSerie.Name = "lblSerie";
            this.lblSerie.Size = new System.Drawing.Size(45, 17);
            this.lblSerie.TabIndex = 2;
            this.lblSerie.Text = "Serie:";
            // 
            // Document
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chbDocument);
            this.Controls.Add(this.gbDocument);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Document";
            this.Size = new System.Drawing.Size(559, 81);
            this.gbDocument.ResumeLayout(false);
            this.gbDocument.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chbDocument;
        private System.Windows.Forms.GroupBox gbDocument;
        private System.Windows.Forms.TextBox tbFolio;
        private System.Windows.Forms.TextBox tbSerie;
        private System.Windows.Forms.Label lblFolio;
        private System.Windows.Forms.Label lblSerie;
    }
}
