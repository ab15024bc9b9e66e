using System.ComponentModel;
using System.Windows.Forms;
using MiraRio.Dialogs.Controls.Filters;
using MiraRio.Dialogs.Controls.Selectors;

namespace MiraRio.Dialogs
{
    partial class frmPayrolls
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnAceptar = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.txtGUIDEmpresa = new System.Windows.Forms.TextBox();
            this.lblGUIDEmp = new System.Windows.Forms.Label();
            this.lblRFCEmpresa = new System.Windows.Forms.Label();
            this.txtRFCEmpresa = new System.Windows.Forms.TextBox();
            this.documentFieldSelector = new MiraRio.Dialogs.Controls.Selectors.DocumentFieldSelector();
            this.documentFilter = new MiraRio.Dialogs.Controls.Filters.Document();
            this.rfcRangeFilter = new MiraRio.Dialogs.Controls.Filters.RFCRange();
            this.dateRangeFilter = new MiraRio.Dialogs.Controls.Filters.DateRange();
            this.bgwSdkRequest = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // btnAceptar
            // 
            this.btnAceptar.Location = new System.Drawing.Point(900, 538);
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
            this.btnCancelar.Location = new System.Drawing.Point(1057, 538);
            this.btnCancelar.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(141, 28);
            this.btnCancelar.TabIndex = 21;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // txtGUIDEmpresa
            // 
            this.txtGUIDEmpresa.Enabled = false;
            this.txtGUIDEmpresa.Location = new System.Drawing.Point(139, 21);
            this.txtGUIDEmpresa.Margin = new System.Windows.Forms.Padding(4);
            this.txtGUIDEmpresa.Name = "txtGUIDEmpresa";
            this.txtGUIDEmpresa.ReadOnly = true;
            this.txtGUIDEmpresa.Size = new System.Drawing.Size(603, 22);
            this.txtGUIDEmpresa.TabIndex = 0;
            // 
            // lblGUIDEmp
            // 
            this.lblGUIDEmp.AutoSize = true;
            this.lblGUIDEmp.Location = new System.Drawing.Point(27, 25);
            this.lblGUIDEmp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblGUIDEmp.Name = "lblGUIDEmp";
            this.lblGUIDEmp.Size = new System.Drawing.Size(106, 17);
            this.lblGUIDEmp.TabIndex = 14;
            this.lblGUIDEmp.Text = "GUID Empresa:";
            // 
            // lblRFCEmpresa
            // 
            this.lblRFCEmpresa.AutoSize = true;
            this.lblRFCEmpresa.Location = new System.Drawing.Point(796, 25);
            this.lblRFCEmpresa.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRFCEmpresa.Name = "lblRFCEmpresa";
            this.lblRFCEmpresa.Size = new System.Drawing.Size(99, 17);
            this.lblRFCEmpresa.TabIndex = 15;
            this.lblRFCEmpresa.Text = "RFC Empresa:";
            // 
            // txtRFCEmpresa
            // 
            this.txtRFCEmpresa.Enabled = false;
            this.txtRFCEmpresa.Location = new System.Drawing.Point(900, 21);
            this.txtRFCEmpresa.Margin = new System.Windows.Forms.Padding(4);
            this.txtRFCEmpresa.Name = "txtRFCEmpresa";
            this.txtRFCEmpresa.ReadOnly = true;
            this.txtRFCEmpresa.Size = new System.Drawing.Size(168, 22);
            this.txtRFCEmpresa.TabIndex = 0;
            // 
            // documentFieldSelector
            // 
            this.documentFieldSelector.Location = new System.Drawing.Point(583, 53);
            this.documentFieldSelector.Margin = new System.Windows.Forms.Padding(5);
            this.documentFieldSelector.Name = "documentFieldSelector";
            this.documentFieldSelector.Size = new System.Drawing.Size(616, 463);
            this.documentFieldSelector.TabIndex = 4;
            this.documentFieldSelector.Enter += new System.EventHandler(this.documentFieldSelector_Enter);
            this.documentFieldSelector.Leave += new System.EventHandler(this.documentFieldSelector_Leave);
            // 
            // documentFilter
            // 
            this.documentFilter.Location = new System.Drawing.Point(16, 231);
            this.documentFilter.Margin = new System.Windows.Forms.Padding(5);
            this.documentFilter.Name = "documentFilter";
            this.documentFilter.Size = new System.Drawing.Size(559, 81);
            this.documentFilter.TabIndex = 3;
            // 
            // rfcRangeFilter
            // 
            this.rfcRangeFilter.Location = new System.Drawing.Point(16, 142);
            this.rfcRangeFilter.Margin = new System.Windows.Forms.Padding(5);
            this.rfcRangeFilter.Name = "rfcRangeFilter";
            this.rfcRangeFilter.Size = new System.Drawing.Size(559, 81);
            this.rfcRangeFilter.TabIndex = 2;
            // 
            // dateRangeFilter
            // 
            this.dateRangeFilter.Location = new System.Drawing.Point(16, 53);
            this.dateRangeFilter.Margin = new System.Windows.Forms.Padding(5);
            this.dateRangeFilter.Name = "dateRangeFilter";
            this.dateRangeFilter.Size = new System.Drawing.Size(559, 81);
            this.dateRangeFilter.TabIndex = 1;
            // 
            // bgwSdkRequest
            // 
            this.bgwSdkRequest.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BgwSdkRequest_DoWork);
            this.bgwSdkRequest.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BgwSdkRequest_RunWorkerCompleted);
            // 
            // frmPayrolls
            // 
            this.AcceptButton = this.btnAceptar;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancelar;
            this.ClientSize = new System.Drawing.Size(1212, 576);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnAceptar);
            this.Controls.Add(this.documentFieldSelector);
            this.Controls.Add(this.documentFilter);
            this.Controls.Add(this.rfcRangeFilter);
            this.Controls.Add(this.txtRFCEmpresa);
            this.Controls.Add(this.lblRFCEmpresa);
            this.Controls.Add(this.lblGUIDEmp);
            this.Controls.Add(this.txtGUIDEmpresa);
            this.Controls.Add(this.dateRangeFilter);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "frmPayrolls";
            this.Text = "Nómina";
            this.Shown += new System.EventHandler(this.frmPayrolls_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button btnAceptar;
        private Button btnCancelar;
        private TextBox txtGUIDEmpresa;
        private Label lblGUIDEmp;
        private Label lblRFCEmpresa;
        private TextBox txtRFCEmpresa;
        private DocumentFieldSelector documentFieldSelector;
        private Document documentFilter;
        private RFCRange rfcRangeFilter;
        private DateRange dateRangeFilter;
        private BackgroundWorker bgwSdkRequest;
    }
}
