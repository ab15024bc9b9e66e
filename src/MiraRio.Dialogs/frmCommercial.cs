using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MiraRio.Core;
using MiraRio.Core.Framework.Commercial;
using MiraRio.Core.Framework.Factory;
using MiraRio.Core.Framework.Interfaces;
using MiraRio.Dialogs.Helpers;
using MiraRio.Dialogs.Utilities;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using MiraRio.Schema.Framework.Schemas.Commercial;
using MiraRio.Schema.Framework.WindowCustomControl;

namespace MiraRio.Dialogs
{
    /// <summary>
    /// Comercial: the documents of the active company in the commercial system (the database of its path) of one
    /// document model and concept, by date and client code range, with the chosen fields (TagDomain's commercial
    /// fields and the company's taxes), written into the sheet from the active cell by ComConnector's paged query.
    /// </summary>
    public partial class frmCommercial : Form
    {
        public Worksheet F3Worksheet { get; set; }
        public Range F3Cell { get; set; }
        public Workbook WorkBook { get; set; }

        private ExcelUtility excelUtility;
        private ComConnector connector;
        private List<TagDomain> fields;

        public frmCommercial()
        {
            InitializeComponent();
            // As in the other dialogs, SubmitForm reads the filters from the worker thread.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Opens the active company in the commercial system, which writes its GUID, alias and RFC back, and fills the
        /// lists from it: the document models, the client codes (the range's ends) and the names of its taxes.
        /// </summary>
        private void InitializeCustomComponents()
        {
            var company = AddOpenCompaniesManager.CompanyActive;
            connector = (ComConnector)new FactorySystemConnector().GetSystemConnector(SystemName.SistemaComercial);
            if (!connector.Initialize(ref company) || !connector.GetColumns())
                throw new InvalidOperationException(connector.Result);
            cmbDocumentoModelo.Items.AddRange(connector.ListResult.Select(x => (object)new ComboboxItem { Value = x[0], Text = x[1] }).ToArray());
            cmbDocumentoModelo.SelectedIndex = 0;

            var clients = connector.GetClients() ? connector.ListResult.FirstOrDefault() : null;
            txtClienteInicial.Text = clients?[0]?.ToString();
            txtClienteFinal.Text = clients?[1]?.ToString();
            chkClientes_CheckedChanged(chkClientes, EventArgs.Empty);

            // The fields once each by name (the commercial lists repeat some); the taxes are the document's amounts of
            // its taxes 1 to 3, under the names the company gives them.
            fields = TagDomain.ConvertToADD(TagDomain.CommercialAllFields).Select(x => TagDomain.GetByName(x, TagDomain.CommercialAllFields)).ToList();
            var taxes = (connector.GetImpNames() ? connector.ListResult.FirstOrDefault() : null) ?? new object[0];
            var taxFields = taxes.Select((x, i) => new TagDomain { Name = x?.ToString(), Description = x?.ToString(), LoweredName = "cimpuesto" + (i + 1), TableName = "documentos" })
                .Where(x => !string.IsNullOrWhiteSpace(x.Name)).ToList();
            documentFieldSelector.FillListViewSection("Campos Principales", "Campos Principales", fields);
            documentFieldSelector.FillListViewSection("Impuestos", "Impuestos", TagDomainHelper.SetOrder(taxFields, 1));
            fields.AddRange(taxFields);

            excelUtility = new ExcelUtility(F3Worksheet, F3Cell, WorkBook);
        }

        #region Events

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            bgwSdkRequest.RunWorkerAsync();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void documentFieldSelector_Enter(object sender, EventArgs e)
        {
            // Enter inside the selector moves a field; it must not also press Aceptar.
            AcceptButton = null;
        }

        private void documentFieldSelector_Leave(object sender, EventArgs e)
        {
            AcceptButton = btnAceptar;
        }

        /// <summary>
        /// The concepts of the document model chosen, after "Todos" (every concept).
        /// </summary>
        private void cmbDocumentoModelo_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmbConcepto.Items.Clear();
            cmbConcepto.Items.Add("Todos");
            if (connector.GetConcepts(((ComboboxItem)cmbDocumentoModelo.SelectedItem).Value.ToString()))
                cmbConcepto.Items.AddRange(connector.ListResult.Select(x => (object)new ConceptResult
                {
                    CidConceptoDocumento = x[0].ToString(),
                    Cnaturaleza = x[1].ToString(),
                    CnombreConcepto = x[2].ToString(),
                    Cescfd = x[3].ToString()
                }).ToArray());
            cmbConcepto.SelectedIndex = 0;
        }

        private void chkClientes_CheckedChanged(object sender, EventArgs e)
        {
            grpClientes.Enabled = chkClientes.Checked;
        }

        private void frmCommercial_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                InitializeCustomComponents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Empresa activa.");
                Close();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void frmCommercial_FormClosed(object sender, FormClosedEventArgs e)
        {
            connector?.CloseConnection();
        }

        private void BgwSdkRequest_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Validation, the buttons and Close run on the form's thread (Invoke).
            if (!(bool)Invoke((Func<bool>)ValidateFormInput))
                return;

            Invoke((Action)(() =>
            {
                btnAceptar.Enabled = false;
                btnCancelar.Enabled = false;
            }));
            Cursor.Current = Cursors.WaitCursor;
            SubmitForm();
            Invoke((Action)Close);
        }

        private void BgwSdkRequest_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            btnAceptar.Enabled = true;
            btnCancelar.Enabled = true;
            if (e.Error != null)
                MessageBox.Show(e.Error.Message, Text);
        }

        #endregion

        #region Methods

        private bool ValidateFormInput()
        {
            string title = "Clientes";
            if (chkClientes.Checked && string.IsNullOrWhiteSpace(txtClienteInicial.Text))
                return Warn("Debe escribir un valor para Cliente Inicial.", title, txtClienteInicial);
            if (chkClientes.Checked && string.IsNullOrWhiteSpace(txtClienteFinal.Text))
                return Warn("Debe escribir un valor para Cliente Final.", title, txtClienteFinal);

            return dateRangeFilter.IsValidInput() && documentFieldSelector.IsValidInput();
        }

        private static bool Warn(string message, string title, TextBox box)
        {
            MessageBox.Show(message, title);
            box.SelectAll();
            box.Focus();
            return false;
        }

        /// <summary>
        /// The documents of the model (and concept) chosen in the date range (and client range), one row each, the
        /// fields in the order chosen; pages of them by document id.
        /// </summary>
        private void SubmitForm()
        {
            var dates = dateRangeFilter.FilterData;
            var search = connector.SearchBuilder;
            search.PrepareQuery();
            search.SetTable("admDocumentos documentos left join admDocumentosModelo modelos on modelos.CIDDOCUMENTODE = documentos.CIDDOCUMENTODE" +
                " left join admConceptos conceptos on conceptos.CIDCONCEPTODOCUMENTO = documentos.CIDCONCEPTODOCUMENTO" +
                " left join admClientes clientes on clientes.CIDCLIENTEPROVEEDOR = documentos.CIDCLIENTEPROVEEDOR" +
                " left join admAgentes agentes on agentes.CIDAGENTE = documentos.CIDAGENTE" +
                " left join admFoliosDigitales foldig on foldig.CIDDOCUMENTO = documentos.CIDDOCUMENTO");
            search.SetColumns(documentFieldSelector.SelectedItemsLowered);
            search.SetFilter("CIDDOCUMENTODE", ((ComboboxItem)cmbDocumentoModelo.SelectedItem).Value, TypeFilter.Equal, "documentos", TypeData.Numeric);
            if (cmbConcepto.SelectedItem is ConceptResult concept)
                search.SetFilter("CIDCONCEPTODOCUMENTO", concept.CidConceptoDocumento, TypeFilter.Equal, "documentos", TypeData.Numeric);
            search.SetFilter("CFECHA", dates.InitialDate.ToString("yyyy-MM-dd"), TypeFilter.GreaterThat, "documentos", TypeData.Date);
            search.SetFilter("CFECHA", dates.FinalDate.ToString("yyyy-MM-dd"), TypeFilter.LessThat, "documentos", TypeData.Date);
            if (chkClientes.Checked)
            {
                search.SetFilter("CCODIGOCLIENTE", txtClienteInicial.Text, TypeFilter.GreaterThat, "clientes");
                search.SetFilter("CCODIGOCLIENTE", txtClienteFinal.Text, TypeFilter.LessThat, "clientes");
            }
            search.SetPaginationFilter("CIDDOCUMENTO", TypeFilter.Equal, "documentos");

            var selected = documentFieldSelector.SelectedItems;
            if (!connector.ExecuteQuery(selected.ToArray(), selected.Select(x => fields.First(f => f.Description == x)).ToList(), excelUtility))
                throw new InvalidOperationException(connector.Result);
        }

        #endregion
    }
}
