namespace MiraRio.Dialogs.Controls.Filters
{
    partial class DateRange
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
            this.gbRangoFechas = new System.Windows.Forms.GroupBox();
            this.tbFechaFinal = new System.Windows.Forms.TextBox();
            this.tbFechaInicial = new System.Windows.Forms.TextBox();
            this.dtpFechaInicial = new System.Windows.Forms.DateTimePicker();
            this.dtpFechaFinal = new System.Windows.Forms.DateTimePicker();
            this.lblFechaFin = new System.Windows.Forms.Label();
            this.lblFechaIni = new System.Windows.Forms.Label();
            this.gbRangoFechas.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbRangoFechas
            // 
            this.gbRangoFechas.Controls.Add(this.tbFechaFinal);
            this.gbRangoFechas.Controls.Add(this.tbFechaInicial);
            this.gbRangoFechas.Controls.Add(this.dtpFechaInicial);
            this.gbRangoFechas.Controls.Add(this.dtpFechaFinal);
            this.gbRangoFechas.Controls.Add(this.lblFechaFin);
            this.gbRangoFechas.Controls.Add(this.lblFechaIni);
            this.gbRangoFechas.Location = new System.Drawing.Point(3, 3);
            this.gbRangoFechas.Name = "gbRangoFechas";
            this.gbRangoFechas.Size = new System.Drawing.Size(412, 60);
            this.gbRangoFechas.TabIndex = 3;
            this.gbRangoFechas.TabStop = false;
            this.gbRangoFechas.Text = "Rango de Fechas";
            // 
            // tbFechaFinal
            // 
            this.tbFechaFinal.Location = new System.Drawing.Point(291, 23);
            this.tbFechaFinal.MaxLength = 10;
            this.tbFechaFinal.Name = "tbFechaFinal";
            this.tbFechaFinal.Size = new System.Drawing.Size(90, 20);
            this.tbFechaFinal.TabIndex = 2;
            this.tbFechaFinal.Click += new System.EventHandler(this.tbFechaFinal_Click);
            this.tbFechaFinal.Leave += new System.EventHandler(this.tbFechaFinal_Leave);
            // 
            // tbFechaInicial
            // 
            this.tbFechaInicial.Location = new System.Drawing.Point(90, 24);
            this.tbFechaInicial.MaxLength = 10;
            this.tbFechaInicial.Name = "tbFechaInicial";
            this.tbFechaInicial.Size = new System.Drawing.Size(90, 20);
            this.tbFechaInicial.TabIndex = 1;
            this.tbFechaInicial.Click += new System.EventHandler(this.tbFechaInicial_Click);
            this.tbFechaInicial.Leave += new System.EventHandler(this.tbFechaInicial_Leave);
            // 
            // dtpFechaInicial
            // 
            this.dtpFechaInicial.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFechaInicial.Location = new System.Drawing.Point(179, 24);
            this.dtpFechaInicial.Name = "dtpFechaInicial";
            this.dtpFechaInicial.Size = new System.Drawing.Size(18, 20);
            this.dtpFechaInicial.TabIndex = 1;
            this.dtpFechaInicial.TabStop = false;
            this.dtpFechaInicial.ValueChanged += new System.EventHandler(this.dtpFechaInicial_ValueChanged);
            // 
            // dtpFechaFinal
            // 
            this.dtpFechaFinal.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFechaFinal.Location = new System.Drawing.Point(379, 23);
            this.dtpFechaFinal.Name = "dtpFechaFinal";
            this.dtpFechaFinal.Size = new System.Drawing.Size(18, 20);
            this.dtpFechaFinal.TabIndex = 2;
            this.dtpFechaFinal.TabStop = false;
            this.dtpFechaFinal.ValueChanged += new System.EventHandler(this.dtpFechaFinal_ValueChanged);
            // 
            // lblFechaFin
            // 
            this.lblFechaFin.AutoSize = true;
            this.lblFechaFin.Location = new System.Drawing.Point(224, 26);
            this.lblFechaFin.Name = "lblFechaFin";
            this.lblFechaFin.Size = new System.Drawing.Size(65, 13);
            this.lblFechaFin.TabIndex = 1;
            this.lblFechaFin.Text = "Fecha Final:";
            // 
            // lblFechaIni
            // 
            this.lblFechaIni.AutoSize = true;
            this.lblFechaIni.Location = new System.Drawing.Point(18, 27);
            this.lblFechaIni.Name = "lblFechaIni";
            this.lblFechaIni.Size = new System.Drawing.Size(70, 13);
            this.lblFechaIni.TabIndex = 0;
            this.lblFechaIni.Text = "Fecha Inicial:";
            // 
            // DateRange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbRangoFechas);
            this.Name = "DateRange";
            this.Size = new System.Drawing.Size(419, 66);
            this.gbRangoFechas.ResumeLayout(false);
            this.gbRangoFechas.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbRangoFechas;
        private System.Windows.Forms.TextBox tbFechaFinal;
        private System.Windows.Forms.TextBox tbFechaInicial;
        private System.Windows.Forms.DateTimePicker dtpFechaInicial;
        private System.Windows.Forms.DateTimePicker dtpFechaFinal;
        private System.Windows.Forms.Label lblFechaFin;
        private System.Windows.Forms.Label lblFechaIni;
    }
}
