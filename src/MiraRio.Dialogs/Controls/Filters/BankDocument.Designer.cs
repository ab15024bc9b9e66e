namespace MiraRio.Dialogs.Controls.Filters
{
    partial class BankDocument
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
            this.chbDoctoBancario = new System.Windows.Forms.CheckBox();
            this.gbDoctoBancario = new System.Windows.Forms.GroupBox();
            this.cbDocumentoDe = new System.Windows.Forms.ComboBox();
            this.cbCuentaBancaria = new System.Windows.Forms.ComboBox();
            this.lblDocumentoDe = new System.Windows.Forms.Label();
            this.lblCuentaBancaria = new System.Windows.Forms.Label();
            this.gbDoctoBancario.SuspendLayout();
            this.SuspendLayout();
            // 
            // chbDoctoBancario
            // 
            this.chbDoctoBancario.AutoSize = true;
            this.chbDoctoBancario.Location = new System.Drawing.Point(9, 2);
            this.chbDoctoBancario.Name = "chbDoctoBancario";
            this.chbDoctoBancario.Size = new System.Drawing.Size(126, 17);
            this.chbDoctoBancario.TabIndex = 30;
            this.chbDoctoBancario.Text = "Documento Bancario";
            this.chbDoctoBancario.UseVisualStyleBackColor = true;
            this.chbDoctoBancario.CheckedChanged += new System.EventHandler(this.chbDoctoBancario_CheckedChanged);
            // 
            // gbDoctoBancario
            // 
            this.gbDoctoBancario.Controls.Add(this.cbDocumentoDe);
            this.gbDoctoBancario.Controls.Add(this.cbCuentaBancaria);
            this.gbDoctoBancario.Controls.Add(this.lblDocumentoDe);
            this.gbDoctoBancario.Controls.Add(this.lblCuentaBancaria);
            this.gbDoctoBancario.Location = new System.Drawing.Point(3, 3);
            this.gbDoctoBancario.Name = "gbDoctoBancario";
            this.gbDoctoBancario.Size = new System.Drawing.Size(412, 87);
            this.gbDoctoBancario.TabIndex = 29;
            this.gbDoctoBancario.TabStop = false;
            // 
            // cbDocumentoDe
            // 
            this.cbDocumentoDe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDocumentoDe.FormattingEnabled = true;
            this.cbDocumentoDe.Location = new System.Drawing.Point(90, 53);
            this.cbDocumentoDe.Name = "cbDocumentoDe";
            this.cbDocumentoDe.Size = new System.Drawing.Size(108, 21);
            this.cbDocumentoDe.TabIndex = 5;
            // 
            // cbCuentaBancaria
            // 
            this.cbCuentaBancaria.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCuentaBancaria.FormattingEnabled = true;
            this.cbCuentaBancaria.Location = new System.Drawing.Point(90, 24);
            this.cbCuentaBancaria.Name = "cbCuentaBancaria";
            this.cbCuentaBancaria.Size = new System.Drawing.Size(201, 21);
            this.cbCuentaBancaria.TabIndex = 4;
            // 
            // lblDocumentoDe
            // 
            this.lblDocumentoDe.AutoSize = true;
            this.lblDocumentoDe.Location = new System.Drawing.Point(8, 56);
            this.lblDocumentoDe.Name = "lblDocumentoDe";
            this.lblDocumentoDe.Size = new System.Drawing.Size(80, 13);
            this.lblDocumentoDe.TabIndex = 2;
            this.lblDocumentoDe.Text = "Documento de:";
            // 
            // lblCuentaBancaria
            // 
            this.lblCuentaBancaria.AutoSize = true;
            this.lblCuentaBancaria.Location = new System.Drawing.Point(14, 27);
            this.lblCuentaBancaria.Name = "lblCuentaBancaria";
            this.lblCuentaBancaria.Size = new System.Drawing.Size(74, 13);
            this.lblCuentaBancaria.TabIndex = 0;
            this.lblCuentaBancaria.Text = "Cta. Bancaria:";
            // 
            // BankDocument
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chbDoctoBancario);
            this.Controls.Add(this.gbDoctoBancario);
            this.Name = "BankDocument";
            this.Size = new System.Drawing.Size(420, 94);
            this.gbDoctoBancario.ResumeLayout(false);
            this.gbDoctoBancario.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chbDoctoBancario;
        private System.Windows.Forms.GroupBox gbDoctoBancario;
        private System.Windows.Forms.ComboBox cbDocumentoDe;
        private System.Windows.Forms.ComboBox cbCuentaBancaria;
        private System.Windows.Forms.Label lblDocumentoDe;
        private System.Windows.Forms.Label lblCuentaBancaria;
    }
}
