namespace MiraRio.Dialogs
{
    partial class frmCFDI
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

        private void InitializeComponent()
        {
            this.grpTipoComp = new System.Windows.Forms.GroupBox();
            this.lblEmitRecib = new System.Windows.Forms.Label();
            this.cmbEmitRecib = new System.Windows.Forms.ComboBox();
            this.cmbTipoComprobante = new System.Windows.Forms.ComboBox();
            this.lblTipoComprobante = new System.Windows.Forms.Label();
            this.grpFiltroFechas = new System.Windows.Forms.GroupBox();
            this.tbFechaFinal = new System.Windows.Forms.TextBox();
            this.tbFechaInicial = new System.Windows.Forms.TextBox();
            this.dtpFechaIni = new System.Windows.Forms.DateTimePicker();
            this.dtpFechaFin = new System.Windows.Forms.DateTimePicker();
            this.lblFechaFin = new System.Windows.Forms.Label();
            this.lblFechaIni = new System.Windows.Forms.Label();
            this.grpFiltroRFC = new System.Windows.Forms.GroupBox();
            this.txtRFCFin = new System.Windows.Forms.TextBox();
            this.txtRFCIni = new System.Windows.Forms.TextBox();
            this.lblRFCFin = new System.Windows.Forms.Label();
            this.lblRFCIni = new System.Windows.Forms.Label();
            this.chkFiltroDoc = new System.Windows.Forms.CheckBox();
            this.grpFiltroDoc = new System.Windows.Forms.GroupBox();
            this.txtFolio = new System.Windows.Forms.TextBox();
            this.txtSerie = new System.Windows.Forms.TextBox();
            this.lblFolio = new System.Windows.Forms.Label();
            this.lblSerie = new System.Windows.Forms.Label();
            this.grpFiltroConcepto = new System.Windows.Forms.GroupBox();
            this.cmbConceptoTipo = new System.Windows.Forms.ComboBox();
            this.txtConceptoFin = new System.Windows.Forms.TextBox();
            this.lblCodFinal = new System.Windows.Forms.Label();
            this.txtConceptoIni = new System.Windows.Forms.TextBox();
            this.lblCodInicial = new System.Windows.Forms.Label();
            this.lblTipoCodigo = new System.Windows.Forms.Label();
            this.chkFiltroConcepto = new System.Windows.Forms.CheckBox();
            this.chkFiltroRFC = new System.Windows.Forms.CheckBox();
            this.btnAceptar = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.txtGUIDEmpresa = new System.Windows.Forms.TextBox();
            this.lblGUIDEmp = new System.Windows.Forms.Label();
            this.lblRFCEmpresa = new System.Windows.Forms.Label();
            this.txtRFCEmpresa = new System.Windows.Forms.TextBox();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.documentFieldSelector = new MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector();
            this.grpTipoComp.SuspendLayout();
            this.grpFiltroFechas.SuspendLayout();
            this.grpFiltroRFC.SuspendLayout();
            this.grpFiltroDoc.SuspendLayout();
            this.grpFiltroConcepto.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTipoComp
            // 
            this.grpTipoComp.Controls.Add(this.lblEmitRecib);
            this.grpTipoComp.Controls.Add(this.cmbEmitRecib);
            this.grpTipoComp.Controls.Add(this.cmbTipoComprobante);
            this.grpTipoComp.Controls.Add(this.lblTipoComprobante);
            this.grpTipoComp.Location = new System.Drawing.Point(12, 43);
            this.grpTipoComp.Name = "grpTipoComp";
            this.grpTipoComp.Size = new System.Drawing.Size(365, 52);
            this.grpTipoComp.TabIndex = 3;
            this.grpTipoComp.TabStop = false;
            // 
            // lblEmitRecib
            // 
            this.lblEmitRecib.AutoSize = true;
            this.lblEmitRecib.Location = new System.Drawing.Point(7, 19);
            this.lblEmitRecib.Name = "lblEmitRecib";
            this.lblEmitRecib.Size = new System.Drawing.Size(32, 13);
            this.lblEmitRecib.TabIndex = 5;
            this.lblEmitRecib.Text = "XML:";
            // 
            // cmbEmitRecib
            // 
            this.cmbEmitRecib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEmitRecib.FormattingEnabled = true;
            this.cmbEmitRecib.Location = new System.Drawing.Point(80, 16);
            this.cmbEmitRecib.Name = "cmbEmitRecib";
            this.cmbEmitRecib.Size = new System.Drawing.Size(98, 21);
            this.cmbEmitRecib.TabIndex = 1;
            // 
            // cmbTipoComprobante
            // 
            this.cmbTipoComprobante.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTipoComprobante.FormattingEnabled = true;
            this.cmbTipoComprobante.Location = new System.Drawing.Point(258, 16);
            this.cmbTipoComprobante.Name = "cmbTipoComprobante";
            this.cmbTipoComprobante.Size = new System.Drawing.Size(98, 21);
            this.cmbTipoComprobante.TabIndex = 2;
            // 
            // lblTipoComprobante
            // 
            this.lblTipoComprobante.AutoSize = true;
            this.lblTipoComprobante.Location = new System.Drawing.Point(192, 19);
            this.lblTipoComprobante.Name = "lblTipoComprobante";
            this.lblTipoComprobante.Size = new System.Drawing.Size(31, 13);
            this.lblTipoComprobante.TabIndex = 0;
            this.lblTipoComprobante.Text = "Tipo:";
            // 
            // grpFiltroFechas
            // 
            this.grpFiltroFechas.Controls.Add(this.tbFechaFinal);
            this.grpFiltroFechas.Controls.Add(this.tbFechaInicial);
            this.grpFiltroFechas.Controls.Add(this.dtpFechaIni);
            this.grpFiltroFechas.Controls.Add(this.dtpFechaFin);
            this.grpFiltroFechas.Controls.Add(this.lblFechaFin);
            this.grpFiltroFechas.Controls.Add(this.lblFechaIni);
            this.grpFiltroFechas.Location = new System.Drawing.Point(12, 101);
            this.grpFiltroFechas.Name = "grpFiltroFechas";
            this.grpFiltroFechas.Size = new System.Drawing.Size(365, 50);
            this.grpFiltroFechas.TabIndex = 4;
            this.grpFiltroFechas.TabStop = false;
            this.grpFiltroFechas.Text = "Rango de Fechas";
            // 
            // tbFechaFinal
            // 
            this.tbFechaFinal.Location = new System.Drawing.Point(258, 20);
            this.tbFechaFinal.Name = "tbFechaFinal";
            this.tbFechaFinal.Size = new System.Drawing.Size(78, 20);
            this.tbFechaFinal.TabIndex = 2;
            this.tbFechaFinal.Click += new System.EventHandler(this.tbFechaFinal_Click);
            this.tbFechaFinal.Leave += new System.EventHandler(this.tbFechaFinal_Leave);
            // 
            // tbFechaInicial
            // 
            this.tbFechaInicial.Location = new System.Drawing.Point(83, 19);
            this.tbFechaInicial.Name = "tbFechaInicial";
            this.tbFechaInicial.Size = new System.Drawing.Size(78, 20);
            this.tbFechaInicial.TabIndex = 1;
            this.tbFechaInicial.Click += new System.EventHandler(this.tbFechaInicial_Click);
            this.tbFechaInicial.Leave += new System.EventHandler(this.tbFechaInicial_Leave);
            // 
            // dtpFechaIni
            // 
            this.dtpFechaIni.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFechaIni.Location = new System.Drawing.Point(160, 19);
            this.dtpFechaIni.Name = "dtpFechaIni";
            this.dtpFechaIni.Size = new System.Drawing.Size(18, 20);
            this.dtpFechaIni.TabIndex = 3;
            this.dtpFechaIni.TabStop = false;
            this.dtpFechaIni.ValueChanged += new System.EventHandler(this.dtpFechaIni_ValueChanged);
            // 
            // dtpFechaFin
            // 
            this.dtpFechaFin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpFechaFin.Location = new System.Drawing.Point(335, 20);
            this.dtpFechaFin.Name = "dtpFechaFin";
            this.dtpFechaFin.Size = new System.Drawing.Size(18, 20);
            this.dtpFechaFin.TabIndex = 2;
            this.dtpFechaFin.ValueChanged += new System.EventHandler(this.dtpFechaFin_ValueChanged);
            // 
            // lblFechaFin
            // 
            this.lblFechaFin.AutoSize = true;
            this.lblFechaFin.Location = new System.Drawing.Point(192, 23);
            this.lblFechaFin.Name = "lblFechaFin";
            this.lblFechaFin.Size = new System.Drawing.Size(65, 13);
            this.lblFechaFin.TabIndex = 1;
            this.lblFechaFin.Text = "Fecha Final:";
            // 
            // lblFechaIni
            // 
            this.lblFechaIni.AutoSize = true;
            this.lblFechaIni.Location = new System.Drawing.Point(7, 23);
            this.lblFechaIni.Name = "lblFechaIni";
            this.lblFechaIni.Size = new System.Drawing.Size(70, 13);
            this.lblFechaIni.TabIndex = 0;
            this.lblFechaIni.Text = "Fecha Inicial:";
            // 
            // grpFiltroRFC
            // 
            this.grpFiltroRFC.Controls.Add(this.txtRFCFin);
            this.grpFiltroRFC.Controls.Add(this.txtRFCIni);
            this.grpFiltroRFC.Controls.Add(this.lblRFCFin);
            this.grpFiltroRFC.Controls.Add(this.lblRFCIni);
            this.grpFiltroRFC.Location = new System.Drawing.Point(12, 162);
            this.grpFiltroRFC.Name = "grpFiltroRFC";
            this.grpFiltroRFC.Size = new System.Drawing.Size(365, 49);
            this.grpFiltroRFC.TabIndex = 6;
            this.grpFiltroRFC.TabStop = false;
            // 
            // txtRFCFin
            // 
            this.txtRFCFin.Location = new System.Drawing.Point(255, 19);
            this.txtRFCFin.MaxLength = 15;
            this.txtRFCFin.Name = "txtRFCFin";
            this.txtRFCFin.Size = new System.Drawing.Size(101, 20);
            this.txtRFCFin.TabIndex = 2;
            // 
            // txtRFCIni
            // 
            this.txtRFCIni.Location = new System.Drawing.Point(80, 19);
            this.txtRFCIni.MaxLength = 15;
            this.txtRFCIni.Name = "txtRFCIni";
            this.txtRFCIni.Size = new System.Drawing.Size(98, 20);
            this.txtRFCIni.TabIndex = 1;
            // 
            // lblRFCFin
            // 
            this.lblRFCFin.AutoSize = true;
            this.lblRFCFin.Location = new System.Drawing.Point(192, 22);
            this.lblRFCFin.Name = "lblRFCFin";
            this.lblRFCFin.Size = new System.Drawing.Size(53, 13);
            this.lblRFCFin.TabIndex = 3;
            this.lblRFCFin.Text = "RFC Final";
            // 
            // lblRFCIni
            // 
            this.lblRFCIni.AutoSize = true;
            this.lblRFCIni.Location = new System.Drawing.Point(7, 23);
            this.lblRFCIni.Name = "lblRFCIni";
            this.lblRFCIni.Size = new System.Drawing.Size(58, 13);
            this.lblRFCIni.TabIndex = 2;
            this.lblRFCIni.Text = "RFC Inicial";
            // 
            // chkFiltroDoc
            // 
            this.chkFiltroDoc.AutoSize = true;
            this.chkFiltroDoc.Location = new System.Drawing.Point(21, 217);
            this.chkFiltroDoc.Name = "chkFiltroDoc";
            this.chkFiltroDoc.Size = new System.Drawing.Size(86, 17);
            this.chkFiltroDoc.TabIndex = 7;
            this.chkFiltroDoc.Text = "Documentos";
            this.chkFiltroDoc.UseVisualStyleBackColor = true;
            this.chkFiltroDoc.CheckedChanged += new System.EventHandler(this.chkFiltroDoc_CheckedChanged);
            // 
            // grpFiltroDoc
            // 
            this.grpFiltroDoc.Controls.Add(this.txtFolio);
            this.grpFiltroDoc.Controls.Add(this.txtSerie);
            this.grpFiltroDoc.Controls.Add(this.lblFolio);
            this.grpFiltroDoc.Controls.Add(this.lblSerie);
            this.grpFiltroDoc.Location = new System.Drawing.Point(11, 221);
            this.grpFiltroDoc.Name = "grpFiltroDoc";
            this.grpFiltroDoc.Size = new System.Drawing.Size(365, 48);
            this.grpFiltroDoc.TabIndex = 8;
            this.grpFiltroDoc.TabStop = false;
            // 
            // txtFolio
            // 
            this.txtFolio.Location = new System.Drawing.Point(255, 15);
            this.txtFolio.MaxLength = 40;
            this.txtFolio.Name = "txtFolio";
            this.txtFolio.Size = new System.Drawing.Size(102, 20);
            this.txtFolio.TabIndex = 2;
            // 
            // txtSerie
            // 
            this.txtSerie.Location = new System.Drawing.Point(81, 15);
            this.txtSerie.MaxLength = 30;
            this.txtSerie.Name = "txtSerie";
            this.txtSerie.Size = new System.Drawing.Size(98, 20);
            this.txtSerie.TabIndex = 1;
            // 
            // lblFolio
            // 
            this.lblFolio.AutoSize = true;
            this.lblFolio.Location = new System.Drawing.Point(193, 18);
            this.lblFolio.Name = "lblFolio";
            this.lblFolio.Size = new System.Drawing.Size(29, 13);
            this.lblFolio.TabIndex = 3;
            this.lblFolio.Text = "Folio";
            // 
            // lblSerie
            // 
            this.lblSerie.AutoSize = true;
            this.lblSerie.Location = new System.Drawing.Point(10, 18);
            this.lblSerie.Name = "lblSerie";
            this.lblSerie.Size = new System.Drawing.Size(31, 13);
            this.lblSerie.TabIndex = 2;
            this.lblSerie.Text = "Serie";
            // 
            // grpFiltroConcepto
            // 
            this.grpFiltroConcepto.Controls.Add(this.cmbConceptoTipo);
            this.grpFiltroConcepto.Controls.Add(this.txtConceptoFin);
            this.grpFiltroConcepto.Controls.Add(this.lblCodFinal);
            this.grpFiltroConcepto.Controls.Add(this.txtConceptoIni);
            this.grpFiltroConcepto.Controls.Add(this.lblCodInicial);
            this.grpFiltroConcepto.Controls.Add(this.lblTipoCodigo);
            this.grpFiltroConcepto.Location = new System.Drawing.Point(12, 280);
            this.grpFiltroConcepto.Name = "grpFiltroConcepto";
            this.grpFiltroConcepto.Size = new System.Drawing.Size(365, 84);
            this.grpFiltroConcepto.TabIndex = 10;
            this.grpFiltroConcepto.TabStop = false;
            // 
            // cmbConceptoTipo
            // 
            this.cmbConceptoTipo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbConceptoTipo.FormattingEnabled = true;
            this.cmbConceptoTipo.Location = new System.Drawing.Point(9, 48);
            this.cmbConceptoTipo.Name = "cmbConceptoTipo";
            this.cmbConceptoTipo.Size = new System.Drawing.Size(172, 21);
            this.cmbConceptoTipo.TabIndex = 1;
            this.cmbConceptoTipo.SelectedIndexChanged += new System.EventHandler(this.CmbConceptoTipo_SelectedIndexChanged);
            // 
            // txtConceptoFin
            // 
            this.txtConceptoFin.Location = new System.Drawing.Point(255, 49);
            this.txtConceptoFin.Name = "txtConceptoFin";
            this.txtConceptoFin.Size = new System.Drawing.Size(101, 20);
            this.txtConceptoFin.TabIndex = 3;
            // 
            // lblCodFinal
            // 
            this.lblCodFinal.AutoSize = true;
            this.lblCodFinal.Location = new System.Drawing.Point(192, 52);
            this.lblCodFinal.Name = "lblCodFinal";
            this.lblCodFinal.Size = new System.Drawing.Size(29, 13);
            this.lblCodFinal.TabIndex = 6;
            this.lblCodFinal.Text = "Final";
            // 
            // txtConceptoIni
            // 
            this.txtConceptoIni.Location = new System.Drawing.Point(254, 15);
            this.txtConceptoIni.Name = "txtConceptoIni";
            this.txtConceptoIni.Size = new System.Drawing.Size(102, 20);
            this.txtConceptoIni.TabIndex = 2;
            // 
            // lblCodInicial
            // 
            this.lblCodInicial.AutoSize = true;
            this.lblCodInicial.Location = new System.Drawing.Point(192, 18);
            this.lblCodInicial.Name = "lblCodInicial";
            this.lblCodInicial.Size = new System.Drawing.Size(34, 13);
            this.lblCodInicial.TabIndex = 3;
            this.lblCodInicial.Text = "Inicial";
            // 
            // lblTipoCodigo
            // 
            this.lblTipoCodigo.AutoSize = true;
            this.lblTipoCodigo.Location = new System.Drawing.Point(6, 18);
            this.lblTipoCodigo.Name = "lblTipoCodigo";
            this.lblTipoCodigo.Size = new System.Drawing.Size(53, 13);
            this.lblTipoCodigo.TabIndex = 2;
            this.lblTipoCodigo.Text = "Filtrar por:";
            // 
            // chkFiltroConcepto
            // 
            this.chkFiltroConcepto.AutoSize = true;
            this.chkFiltroConcepto.Location = new System.Drawing.Point(21, 273);
            this.chkFiltroConcepto.Name = "chkFiltroConcepto";
            this.chkFiltroConcepto.Size = new System.Drawing.Size(72, 17);
            this.chkFiltroConcepto.TabIndex = 9;
            this.chkFiltroConcepto.Text = "Concepto";
            this.chkFiltroConcepto.UseVisualStyleBackColor = true;
            this.chkFiltroConcepto.CheckedChanged += new System.EventHandler(this.chkFiltroConcepto_CheckedChanged);
            // 
            // chkFiltroRFC
            // 
            this.chkFiltroRFC.AutoSize = true;
            this.chkFiltroRFC.Location = new System.Drawing.Point(22, 157);
            this.chkFiltroRFC.Name = "chkFiltroRFC";
            this.chkFiltroRFC.Size = new System.Drawing.Size(136, 17);
            this.chkFiltroRFC.TabIndex = 5;
            this.chkFiltroRFC.Text = "RFC Emisor / Receptor";
            this.chkFiltroRFC.UseVisualStyleBackColor = true;
            this.chkFiltroRFC.CheckedChanged += new System.EventHandler(this.chkRFCEmiRes_CheckedChanged);
            // 
            // btnAceptar
            // 
            this.btnAceptar.Location = new System.Drawing.Point(570, 383);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new System.Drawing.Size(106, 23);
            this.btnAceptar.TabIndex = 20;
            this.btnAceptar.Text = "Aceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
            // 
            // btnCancelar
            // 
            this.btnCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancelar.Location = new System.Drawing.Point(694, 383);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(106, 23);
            this.btnCancelar.TabIndex = 21;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // txtGUIDEmpresa
            // 
            this.txtGUIDEmpresa.Enabled = false;
            this.txtGUIDEmpresa.Location = new System.Drawing.Point(115, 17);
            this.txtGUIDEmpresa.Name = "txtGUIDEmpresa";
            this.txtGUIDEmpresa.Size = new System.Drawing.Size(457, 20);
            this.txtGUIDEmpresa.TabIndex = 1;
            // 
            // lblGUIDEmp
            // 
            this.lblGUIDEmp.AutoSize = true;
            this.lblGUIDEmp.Location = new System.Drawing.Point(21, 20);
            this.lblGUIDEmp.Name = "lblGUIDEmp";
            this.lblGUIDEmp.Size = new System.Drawing.Size(78, 13);
            this.lblGUIDEmp.TabIndex = 14;
            this.lblGUIDEmp.Text = "GUID Empresa";
            // 
            // lblRFCEmpresa
            // 
            this.lblRFCEmpresa.AutoSize = true;
            this.lblRFCEmpresa.Location = new System.Drawing.Point(595, 20);
            this.lblRFCEmpresa.Name = "lblRFCEmpresa";
            this.lblRFCEmpresa.Size = new System.Drawing.Size(72, 13);
            this.lblRFCEmpresa.TabIndex = 15;
            this.lblRFCEmpresa.Text = "RFC Empresa";
            // 
            // txtRFCEmpresa
            // 
            this.txtRFCEmpresa.Enabled = false;
            this.txtRFCEmpresa.Location = new System.Drawing.Point(673, 17);
            this.txtRFCEmpresa.Name = "txtRFCEmpresa";
            this.txtRFCEmpresa.Size = new System.Drawing.Size(127, 20);
            this.txtRFCEmpresa.TabIndex = 2;
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker1_RunWorkerCompleted);
            // 
            // documentFieldSelector
            // 
            this.documentFieldSelector.Location = new System.Drawing.Point(394, 43);
            this.documentFieldSelector.Name = "documentFieldSelector";
            this.documentFieldSelector.Size = new System.Drawing.Size(416, 320);
            this.documentFieldSelector.TabIndex = 22;
            // 
            // frmCFDI
            // 
            this.AcceptButton = this.btnAceptar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(836, 418);
            this.Controls.Add(this.documentFieldSelector);
            this.Controls.Add(this.txtRFCEmpresa);
            this.Controls.Add(this.lblRFCEmpresa);
            this.Controls.Add(this.lblGUIDEmp);
            this.Controls.Add(this.txtGUIDEmpresa);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnAceptar);
            this.Controls.Add(this.chkFiltroRFC);
            this.Controls.Add(this.chkFiltroConcepto);
            this.Controls.Add(this.chkFiltroDoc);
            this.Controls.Add(this.grpFiltroConcepto);
            this.Controls.Add(this.grpFiltroDoc);
            this.Controls.Add(this.grpFiltroRFC);
            this.Controls.Add(this.grpFiltroFechas);
            this.Controls.Add(this.grpTipoComp);
            this.Name = "frmCFDI";
            this.Text = "Factura";
            this.Shown += new System.EventHandler(this.frmCFDI_Shown);
            this.grpTipoComp.ResumeLayout(false);
            this.grpTipoComp.PerformLayout();
            this.grpFiltroFechas.ResumeLayout(false);
            this.grpFiltroFechas.PerformLayout();
            this.grpFiltroRFC.ResumeLayout(false);
            this.grpFiltroRFC.PerformLayout();
            this.grpFiltroDoc.ResumeLayout(false);
            this.grpFiltroDoc.PerformLayout();
            this.grpFiltroConcepto.ResumeLayout(false);
            this.grpFiltroConcepto.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox grpTipoComp;
        private System.Windows.Forms.GroupBox grpFiltroFechas;
        private System.Windows.Forms.GroupBox grpFiltroRFC;
        private System.Windows.Forms.Label lblTipoComprobante;
        private System.Windows.Forms.ComboBox cmbTipoComprobante;
        private System.Windows.Forms.Label lblFechaFin;
        private System.Windows.Forms.Label lblFechaIni;
        private System.Windows.Forms.DateTimePicker dtpFechaIni;
        private System.Windows.Forms.DateTimePicker dtpFechaFin;
        private System.Windows.Forms.TextBox txtRFCFin;
        private System.Windows.Forms.TextBox txtRFCIni;
        private System.Windows.Forms.Label lblRFCFin;
        private System.Windows.Forms.Label lblRFCIni;
        private System.Windows.Forms.CheckBox chkFiltroDoc;
        private System.Windows.Forms.GroupBox grpFiltroDoc;
        private System.Windows.Forms.TextBox txtFolio;
        private System.Windows.Forms.TextBox txtSerie;
        private System.Windows.Forms.Label lblFolio;
        private System.Windows.Forms.Label lblSerie;
        private System.Windows.Forms.GroupBox grpFiltroConcepto;
        private System.Windows.Forms.ComboBox cmbConceptoTipo;
        private System.Windows.Forms.TextBox txtConceptoFin;
        private System.Windows.Forms.Label lblCodFinal;
        private System.Windows.Forms.TextBox txtConceptoIni;
        private System.Windows.Forms.Label lblCodInicial;
        private System.Windows.Forms.Label lblTipoCodigo;
        private System.Windows.Forms.CheckBox chkFiltroConcepto;
        private System.Windows.Forms.CheckBox chkFiltroRFC;
        private System.Windows.Forms.Button btnAceptar;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.TextBox txtGUIDEmpresa;
        private System.Windows.Forms.Label lblGUIDEmp;
        private System.Windows.Forms.Label lblRFCEmpresa;
        private System.Windows.Forms.TextBox txtRFCEmpresa;
        private System.Windows.Forms.Label lblEmitRecib;
        private System.Windows.Forms.ComboBox cmbEmitRecib;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.TextBox tbFechaInicial;
        private System.Windows.Forms.TextBox tbFechaFinal;
        private MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector documentFieldSelector;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
    }
}
