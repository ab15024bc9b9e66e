namespace MiraRio.Dialogs
{
    partial class frmPayrollReceipts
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
            this.grpRecibo = new System.Windows.Forms.GroupBox();
            this.lblTipoPeriodo = new System.Windows.Forms.Label();
            this.cmbTipoPeriodo = new System.Windows.Forms.ComboBox();
            this.lblDepartamento = new System.Windows.Forms.Label();
            this.cmbDepartamento = new System.Windows.Forms.ComboBox();
            this.lblRegistroPatronal = new System.Windows.Forms.Label();
            this.cmbRegistroPatronal = new System.Windows.Forms.ComboBox();
            this.dateRangeFilter = new MiraRio.Dialogs.Controls.Filters.DateRange();
            this.chkEmpleados = new System.Windows.Forms.CheckBox();
            this.grpEmpleados = new System.Windows.Forms.GroupBox();
            this.lblEmpleadoInicial = new System.Windows.Forms.Label();
            this.cmbEmpleadoInicial = new System.Windows.Forms.ComboBox();
            this.lblEmpleadoFinal = new System.Windows.Forms.Label();
            this.cmbEmpleadoFinal = new System.Windows.Forms.ComboBox();
            this.documentFieldSelector = new MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector();
            this.bgwSdkRequest = new System.ComponentModel.BackgroundWorker();
            this.grpRecibo.SuspendLayout();
            this.grpEmpleados.SuspendLayout();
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
            // grpRecibo
            // 
            this.grpRecibo.Controls.Add(this.lblTipoPeriodo);
            this.grpRecibo.Controls.Add(this.cmbTipoPeriodo);
            this.grpRecibo.Controls.Add(this.lblDepartamento);
            this.grpRecibo.Controls.Add(this.cmbDepartamento);
            this.grpRecibo.Controls.Add(this.lblRegistroPatronal);
            this.grpRecibo.Controls.Add(this.cmbRegistroPatronal);
            this.grpRecibo.Location = new System.Drawing.Point(7, 9);
            this.grpRecibo.Name = "grpRecibo";
            this.grpRecibo.Size = new System.Drawing.Size(557, 122);
            this.grpRecibo.TabIndex = 1;
            this.grpRecibo.TabStop = false;
            this.grpRecibo.Text = "Recibo";
            // 
            // lblTipoPeriodo
            // 
            this.lblTipoPeriodo.AutoSize = true;
            this.lblTipoPeriodo.Location = new System.Drawing.Point(15, 28);
            this.lblTipoPeriodo.Name = "lblTipoPeriodo";
            this.lblTipoPeriodo.Size = new System.Drawing.Size(115, 17);
            this.lblTipoPeriodo.TabIndex = 0;
            this.lblTipoPeriodo.Text = "Tipo de periodo:";
            // 
            // cmbTipoPeriodo
            // 
            this.cmbTipoPeriodo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoPeriodo.Location = new System.Drawing.Point(160, 24);
            this.cmbTipoPeriodo.Name = "cmbTipoPeriodo";
            this.cmbTipoPeriodo.Size = new System.Drawing.Size(300, 24);
            this.cmbTipoPeriodo.TabIndex = 1;
            // 
            // lblDepartamento
            // 
            this.lblDepartamento.AutoSize = true;
            this.lblDepartamento.Location = new System.Drawing.Point(15, 59);
            this.lblDepartamento.Name = "lblDepartamento";
            this.lblDepartamento.Size = new System.Drawing.Size(102, 17);
            this.lblDepartamento.TabIndex = 2;
            this.lblDepartamento.Text = "Departamento:";
            // 
            // cmbDepartamento
            // 
            this.cmbDepartamento.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDepartamento.Location = new System.Drawing.Point(160, 55);
            this.cmbDepartamento.Name = "cmbDepartamento";
            this.cmbDepartamento.Size = new System.Drawing.Size(300, 24);
            this.cmbDepartamento.TabIndex = 3;
            // 
            // lblRegistroPatronal
            // 
            this.lblRegistroPatronal.AutoSize = true;
            this.lblRegistroPatronal.Location = new System.Drawing.Point(15, 90);
            this.lblRegistroPatronal.Name = "lblRegistroPatronal";
            this.lblRegistroPatronal.Size = new System.Drawing.Size(127, 17);
            this.lblRegistroPatronal.TabIndex = 4;
            this.lblRegistroPatronal.Text = "Registro patronal:";
            // 
            // cmbRegistroPatronal
            // 
            this.cmbRegistroPatronal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRegistroPatronal.Location = new System.Drawing.Point(160, 86);
            this.cmbRegistroPatronal.Name = "cmbRegistroPatronal";
            this.cmbRegistroPatronal.Size = new System.Drawing.Size(300, 24);
            this.cmbRegistroPatronal.TabIndex = 5;
            // 
            // dateRangeFilter
            // 
            this.dateRangeFilter.Location = new System.Drawing.Point(7, 137);
            this.dateRangeFilter.Margin = new System.Windows.Forms.Padding(5);
            this.dateRangeFilter.Name = "dateRangeFilter";
            this.dateRangeFilter.Size = new System.Drawing.Size(559, 81);
            this.dateRangeFilter.TabIndex = 3;
            // 
            // chkEmpleados
            // 
            this.chkEmpleados.AutoSize = true;
            this.chkEmpleados.Location = new System.Drawing.Point(19, 236);
            this.chkEmpleados.Name = "chkEmpleados";
            this.chkEmpleados.Size = new System.Drawing.Size(97, 21);
            this.chkEmpleados.TabIndex = 4;
            this.chkEmpleados.Text = "Empleados";
            this.chkEmpleados.UseVisualStyleBackColor = true;
            this.chkEmpleados.CheckedChanged += new System.EventHandler(this.chkEmpleados_CheckedChanged);
            // 
            // grpEmpleados
            // 
            this.grpEmpleados.Controls.Add(this.lblEmpleadoInicial);
            this.grpEmpleados.Controls.Add(this.cmbEmpleadoInicial);
            this.grpEmpleados.Controls.Add(this.lblEmpleadoFinal);
            this.grpEmpleados.Controls.Add(this.cmbEmpleadoFinal);
            this.grpEmpleados.Location = new System.Drawing.Point(7, 238);
            this.grpEmpleados.Name = "grpEmpleados";
            this.grpEmpleados.Size = new System.Drawing.Size(557, 96);
            this.grpEmpleados.TabIndex = 5;
            this.grpEmpleados.TabStop = false;
            // 
            // lblEmpleadoInicial
            // 
            this.lblEmpleadoInicial.AutoSize = true;
            this.lblEmpleadoInicial.Location = new System.Drawing.Point(36, 31);
            this.lblEmpleadoInicial.Name = "lblEmpleadoInicial";
            this.lblEmpleadoInicial.Size = new System.Drawing.Size(52, 17);
            this.lblEmpleadoInicial.TabIndex = 0;
            this.lblEmpleadoInicial.Text = "Inicial:";
            // 
            // cmbEmpleadoInicial
            // 
            this.cmbEmpleadoInicial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEmpleadoInicial.Location = new System.Drawing.Point(120, 28);
            this.cmbEmpleadoInicial.Name = "cmbEmpleadoInicial";
            this.cmbEmpleadoInicial.Size = new System.Drawing.Size(400, 24);
            this.cmbEmpleadoInicial.TabIndex = 1;
            // 
            // lblEmpleadoFinal
            // 
            this.lblEmpleadoFinal.AutoSize = true;
            this.lblEmpleadoFinal.Location = new System.Drawing.Point(36, 63);
            this.lblEmpleadoFinal.Name = "lblEmpleadoFinal";
            this.lblEmpleadoFinal.Size = new System.Drawing.Size(43, 17);
            this.lblEmpleadoFinal.TabIndex = 2;
            this.lblEmpleadoFinal.Text = "Final:";
            // 
            // cmbEmpleadoFinal
            // 
            this.cmbEmpleadoFinal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEmpleadoFinal.Location = new System.Drawing.Point(120, 60);
            this.cmbEmpleadoFinal.Name = "cmbEmpleadoFinal";
            this.cmbEmpleadoFinal.Size = new System.Drawing.Size(400, 24);
            this.cmbEmpleadoFinal.TabIndex = 3;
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
            // frmPayrollReceipts
            // 
            this.AcceptButton = this.btnAceptar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(1200, 532);
            this.Controls.Add(this.btnAceptar);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.grpRecibo);
            this.Controls.Add(this.dateRangeFilter);
            this.Controls.Add(this.chkEmpleados);
            this.Controls.Add(this.grpEmpleados);
            this.Controls.Add(this.documentFieldSelector);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmPayrollReceipts";
            this.Text = "Nóminas - recibos";
            this.Shown += new System.EventHandler(this.frmPayrollReceipts_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmPayrollReceipts_FormClosed);
            this.grpRecibo.ResumeLayout(false);
            this.grpRecibo.PerformLayout();
            this.grpEmpleados.ResumeLayout(false);
            this.grpEmpleados.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnAceptar;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.GroupBox grpRecibo;
        private System.Windows.Forms.Label lblTipoPeriodo;
        private System.Windows.Forms.ComboBox cmbTipoPeriodo;
        private System.Windows.Forms.Label lblDepartamento;
        private System.Windows.Forms.ComboBox cmbDepartamento;
        private System.Windows.Forms.Label lblRegistroPatronal;
        private System.Windows.Forms.ComboBox cmbRegistroPatronal;
        private MiraRio.Dialogs.Controls.Filters.DateRange dateRangeFilter;
        private System.Windows.Forms.CheckBox chkEmpleados;
        private System.Windows.Forms.GroupBox grpEmpleados;
        private System.Windows.Forms.Label lblEmpleadoInicial;
        private System.Windows.Forms.ComboBox cmbEmpleadoInicial;
        private System.Windows.Forms.Label lblEmpleadoFinal;
        private System.Windows.Forms.ComboBox cmbEmpleadoFinal;
        private MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector documentFieldSelector;
        private System.ComponentModel.BackgroundWorker bgwSdkRequest;
    }
}
