using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using MiraRio.Core;
using MiraRio.Core.Framework.Factory;
using MiraRio.Core.Framework.Interfaces;
using MiraRio.Core.Framework.Payroll;
using MiraRio.Dialogs.Utilities;
using MiraRio.Schema;
using MiraRio.Schema.Framework.Schemas;
using MiraRio.Schema.Framework.Schemas.AddConnection;
using MiraRio.Schema.Framework.Schemas.Payroll;

namespace MiraRio.Dialogs
{
    /// <summary>
    /// Nóminas: the payroll receipts of the active company in the payroll system (its database on the server of its
    /// settings) by payment date, period type, department, employer registration and employee code range, with the
    /// chosen fields, written into the sheet from the active cell by PayrollConnector's paged query.
    /// </summary>
    public partial class frmPayrollReceipts : Form
    {
        public Worksheet F3Worksheet { get; set; }
        public Range F3Cell { get; set; }

        private ExcelUtility excelUtility;
        private PayrollConnector connector;

        /// <summary>
        /// The fields of a receipt, each with the column of the payroll database it is read from and its type
        /// (the connector converts the values by it; "Estatus" shows the status' name).
        /// </summary>
        private static readonly List<CustomTag> Fields = new[]
        {
            new[] { "Código Empleado", "emp.codigoempleado", "varchar" },
            new[] { "Nombre", "emp.nombrelargo", "varchar" },
            new[] { "Tipo Periodo", "tp.nombretipoperiodo", "varchar" },
            new[] { "Período", "rec.numeroperiodo", "int" },
            new[] { "Fecha Pago", "rec.fechapago", "date" },
            new[] { "Departamento", "dep.descripcion", "varchar" },
            new[] { "Registro Patronal", "reg.cregistroimss", "varchar" },
            new[] { "Total Percepciones", "rec.totalpercepciones", "decimal" },
            new[] { "Total Deducciones", "rec.totaldeducciones", "decimal" },
            new[] { "Estatus", "rec.estatus", "varchar" },
            new[] { "UUID", "rec.uuid", "varchar" }
        }.Select(x => new CustomTag { TagDescription = x[0], DbColumnName = x[1], Tag = new TagDomain { Name = x[0], Description = x[0], DataType = x[2] } }).ToList();

        public frmPayrollReceipts()
        {
            InitializeComponent();
            // As in the other dialogs, SubmitForm reads the filters from the worker thread.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Opens the active company in the payroll system, which writes its GUID and RFC back, and fills the lists from
        /// it: period types, departments and employer registrations (each after "Todos") and the employees.
        /// </summary>
        private void InitializeCustomComponents()
        {
            var company = AddOpenCompaniesManager.CompanyActive;
            connector = (PayrollConnector)new FactorySystemConnector().GetSystemConnector(SystemName.SistemaNominas);
            connector.Initialize(ref company);
            dateRangeFilter.ModifyTitle("Rango de Fechas de Pago");

            // The lists come in the connector's shared Result: each is copied before the next query.
            Fill(cmbTipoPeriodo, connector.GetPeriodTypes().Select(x => new ComboResult { Key = x[0].ToString(), Value = x[1].ToString() }));
            Fill(cmbDepartamento, connector.GetDepartments().Select(x => new ComboResult { Key = x.ToString(), Value = x.ToString() }));
            Fill(cmbRegistroPatronal, connector.GetRegistries().Select(x => new ComboResult { Key = x.ToString(), Value = x.ToString() }));
            var employees = connector.GetEmployeeCodes().Select(x => (object)new ComboResult { Key = x[0].ToString(), Value = x[0].ToString(), Str1 = x[1].ToString() }).ToArray();
            cmbEmpleadoInicial.Items.AddRange(employees);
            cmbEmpleadoFinal.Items.AddRange(employees);
            cmbEmpleadoInicial.SelectedIndex = 0;
            cmbEmpleadoFinal.SelectedIndex = employees.Length - 1;
            chkEmpleados_CheckedChanged(chkEmpleados, EventArgs.Empty);

            documentFieldSelector.FillListViewSection("Campos Principales", "Recibo", Fields.Select(x => x.Tag));

            excelUtility = new ExcelUtility(F3Worksheet, F3Cell, null);
        }

        private static void Fill(ComboBox comboBox, IEnumerable<ComboResult> items)
        {
            comboBox.Items.Add("Todos");
            comboBox.Items.AddRange(items.ToArray());
            comboBox.SelectedIndex = 0;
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

        private void chkEmpleados_CheckedChanged(object sender, EventArgs e)
        {
            grpEmpleados.Enabled = chkEmpleados.Checked;
        }

        private void frmPayrollReceipts_Shown(object sender, EventArgs e)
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

        private void frmPayrollReceipts_FormClosed(object sender, FormClosedEventArgs e)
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
            return dateRangeFilter.IsValidInput() && documentFieldSelector.IsValidInput();
        }

        /// <summary>
        /// The receipts paid in the date range (and of the period type, department, registration and employees
        /// chosen), one row each, the fields in the order chosen; pages of them by receipt id, which the connector
        /// leaves out of the rows.
        /// </summary>
        private void SubmitForm()
        {
            var dates = dateRangeFilter.FilterData;
            var tags = documentFieldSelector.SelectedItems.Select(x => Fields.First(f => f.TagDescription == x)).ToList();
            var search = connector.SearchBuilder;
            search.PrepareQuery();
            search.SetTable("nomRecibos rec inner join nom10001 emp on emp.idempleado = rec.idempleado" +
                " inner join nom10023 tp on tp.IdTipoPeriodo = rec.idtipoperiodo" +
                " inner join nom10003 dep on dep.iddepartamento = rec.iddepartamento" +
                " inner join nom10035 reg on reg.idregistropatronal = rec.idregistropatronal");
            search.SetColumns(new[] { "rec.idrecibo" }.Concat(tags.Select(x => x.DbColumnName)).ToList());
            search.SetFilter("fechapago", dates.InitialDate.ToString("yyyy-MM-dd"), TypeFilter.GreaterThat, "rec", TypeData.Date);
            search.SetFilter("fechapago", dates.FinalDate.ToString("yyyy-MM-dd"), TypeFilter.LessThat, "rec", TypeData.Date);
            if (cmbTipoPeriodo.SelectedItem is ComboResult periodType)
                search.SetFilter("idtipoperiodo", periodType.Key, TypeFilter.Equal, "rec", TypeData.Numeric);
            if (cmbDepartamento.SelectedItem is ComboResult department)
                search.SetFilter("descripcion", department.Key, TypeFilter.Equal, "dep");
            if (cmbRegistroPatronal.SelectedItem is ComboResult registry)
                search.SetFilter("cregistroimss", registry.Key, TypeFilter.Equal, "reg");
            if (chkEmpleados.Checked)
            {
                search.SetFilter("codigoempleado", ((ComboResult)cmbEmpleadoInicial.SelectedItem).Key, TypeFilter.GreaterThat, "emp");
                search.SetFilter("codigoempleado", ((ComboResult)cmbEmpleadoFinal.SelectedItem).Key, TypeFilter.LessThat, "emp");
            }
            search.SetPaginationFilter("idrecibo", TypeFilter.Equal, "rec");

            if (!connector.ExecuteQuery(tags.Select(x => x.TagDescription).ToArray(), tags, excelUtility))
                throw new InvalidOperationException("No se pudieron leer los recibos de la empresa.");
        }

        #endregion
    }
}
