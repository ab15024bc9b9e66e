using Microsoft.Office.Tools.Ribbon;

namespace MiraRio.Addin
{
    partial class rbnBriteVex_ZALVARIA : Microsoft.Office.Tools.Ribbon.RibbonBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public rbnBriteVex_ZALVARIA()
            : base(Globals.Factory.GetRibbonFactory())
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.tabCTi_ZALVARIA = this.Factory.CreateRibbonTab();
            this.grpCFDI = this.Factory.CreateRibbonGroup();
            this.btnGetDocuments = this.Factory.CreateRibbonButton();
            this.btnREP = this.Factory.CreateRibbonButton();
            this.btnNom = this.Factory.CreateRibbonButton();
            this.grpDocumentos = this.Factory.CreateRibbonGroup();
            this.btnContabilidad = this.Factory.CreateRibbonButton();
            this.btnBancos = this.Factory.CreateRibbonButton();
            this.btnComercial = this.Factory.CreateRibbonButton();
            this.btnNominas = this.Factory.CreateRibbonButton();
            this.grpAyuda = this.Factory.CreateRibbonGroup();
            this.btnAyuda = this.Factory.CreateRibbonButton();
            this.tabCTi_ZALVARIA.SuspendLayout();
            this.grpCFDI.SuspendLayout();
            this.grpDocumentos.SuspendLayout();
            this.grpAyuda.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabCTi_ZALVARIA
            // 
            this.tabCTi_ZALVARIA.ControlId.ControlIdType = Microsoft.Office.Tools.Ribbon.RibbonControlIdType.Office;
            this.tabCTi_ZALVARIA.Groups.Add(this.grpCFDI);
            this.tabCTi_ZALVARIA.Groups.Add(this.grpDocumentos);
            this.tabCTi_ZALVARIA.Groups.Add(this.grpAyuda);
            this.tabCTi_ZALVARIA.Label = "Hoja Electrónica ADD";
            this.tabCTi_ZALVARIA.Name = "tabCTi_ZALVARIA";
            // 
            // grpCFDI
            // 
            this.grpCFDI.DialogLauncher = this.Factory.CreateRibbonDialogLauncher();
            this.grpCFDI.Items.Add(this.btnGetDocuments);
            this.grpCFDI.Items.Add(this.btnREP);
            this.grpCFDI.Items.Add(this.btnNom);
            this.grpCFDI.Label = "CFDI";
            this.grpCFDI.Name = "grpCFDI";
            this.grpCFDI.Visible = false;
            // 
            // btnGetDocuments
            // 
            this.btnGetDocuments.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnGetDocuments.Image = Properties.Resources.FAC;
            this.btnGetDocuments.Label = "Facturas";
            this.btnGetDocuments.Name = "btnGetDocuments";
            this.btnGetDocuments.ShowImage = true;
            this.btnGetDocuments.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnGetDocuments_Click);
            // 
            // btnREP
            // 
            this.btnREP.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnREP.Image = Properties.Resources.Recurso_3Ícono;
            this.btnREP.Label = "Pagos";
            this.btnREP.Name = "btnREP";
            this.btnREP.ShowImage = true;
            this.btnREP.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnREP_Click);
            // 
            // btnNom
            // 
            this.btnNom.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnNom.Enabled = false;
            this.btnNom.Image = Properties.Resources.NOM;
            this.btnNom.Label = "Nómina";
            this.btnNom.Name = "btnNom";
            this.btnNom.ShowImage = true;
            this.btnNom.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnNom_Click);
            // 
            // grpDocumentos
            // 
            this.grpDocumentos.DialogLauncher = this.Factory.CreateRibbonDialogLauncher();
            this.grpDocumentos.Items.Add(this.btnContabilidad);
            this.grpDocumentos.Items.Add(this.btnBancos);
            this.grpDocumentos.Items.Add(this.btnComercial);
            this.grpDocumentos.Items.Add(this.btnNominas);
            this.grpDocumentos.Label = "Documentos";
            this.grpDocumentos.Name = "grpDocumentos";
            this.grpDocumentos.Visible = false;
            // 
            // btnContabilidad
            // 
            this.btnContabilidad.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnContabilidad.Enabled = false;
            this.btnContabilidad.Image = Properties.Resources.CONT;
            this.btnContabilidad.Label = "Contabilidad";
            this.btnContabilidad.Name = "btnContabilidad";
            this.btnContabilidad.ShowImage = true;
            this.btnContabilidad.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnContabilidad_Click);
            // 
            // btnBancos
            // 
            this.btnBancos.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnBancos.Enabled = false;
            this.btnBancos.Image = Properties.Resources.BAN;
            this.btnBancos.Label = "Bancos";
            this.btnBancos.Name = "btnBancos";
            this.btnBancos.ShowImage = true;
            this.btnBancos.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnBancos_Click);
            // 
            // btnComercial
            // 
            this.btnComercial.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnComercial.Enabled = false;
            this.btnComercial.Image = Properties.Resources.COM;
            this.btnComercial.Label = "Comercial";
            this.btnComercial.Name = "btnComercial";
            this.btnComercial.ShowImage = true;
            this.btnComercial.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnComercial_Click);
            // 
            // btnNominas
            // 
            this.btnNominas.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnNominas.Enabled = false;
            this.btnNominas.Image = Properties.Resources.NOMINAS;
            this.btnNominas.Label = "Nóminas";
            this.btnNominas.Name = "btnNominas";
            this.btnNominas.ShowImage = true;
            this.btnNominas.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnNominas_Click);
            // 
            // grpAyuda
            // 
            this.grpAyuda.DialogLauncher = this.Factory.CreateRibbonDialogLauncher();
            this.grpAyuda.Items.Add(this.btnAyuda);
            this.grpAyuda.Label = "Ayuda";
            this.grpAyuda.Name = "grpAyuda";
            this.grpAyuda.Visible = false;
            // 
            // btnAyuda
            // 
            this.btnAyuda.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnAyuda.Image = MiraRio.Addin.Properties.Resources.AYUDA;
            this.btnAyuda.Label = "Ayuda";
            this.btnAyuda.Name = "btnAyuda";
            this.btnAyuda.ShowImage = true;
            this.btnAyuda.SuperTip = "Versión 1.4.4";
            this.btnAyuda.Click += new Microsoft.Office.Tools.Ribbon.RibbonControlEventHandler(this.btnAyuda_Click);
            // 
            // rbnBriteVex_ZALVARIA
            // 
            this.Name = "rbnBriteVex_ZALVARIA";
            this.RibbonType = "Microsoft.Excel.Workbook";
            this.Tabs.Add(this.tabCTi_ZALVARIA);
            this.Load += new Microsoft.Office.Tools.Ribbon.RibbonUIEventHandler(this.rbnBriteVex_ZALVARIA_Load);
            this.tabCTi_ZALVARIA.ResumeLayout(false);
            this.tabCTi_ZALVARIA.PerformLayout();
            this.grpCFDI.ResumeLayout(false);
            this.grpCFDI.PerformLayout();
            this.grpDocumentos.ResumeLayout(false);
            this.grpDocumentos.PerformLayout();
            this.grpAyuda.ResumeLayout(false);
            this.grpAyuda.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        internal Microsoft.Office.Tools.Ribbon.RibbonTab tabCTi_ZALVARIA;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpCFDI;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnGetDocuments;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnREP;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnNom;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpDocumentos;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnContabilidad;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnBancos;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnComercial;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnNominas;
        internal Microsoft.Office.Tools.Ribbon.RibbonGroup grpAyuda;
        internal Microsoft.Office.Tools.Ribbon.RibbonButton btnAyuda;
    }

    partial class ThisRibbonCollection
    {
        internal rbnBriteVex_ZALVARIA Ribbon1 { get; set; }
    }
}
