/*
 * Handles the clicks on the add-in's ribbon buttons. Each handler first checks that Excel has an
 * active sheet and that the active company in AddOpenCompaniesManager passes its checks, then
 * opens one modal dialog bound to the active worksheet and cell. The frmCFDI, frmPayments and
 * frmPayrolls handlers require a nonzero CompanyActiveIndex and a blank AddCodeError. The other
 * three require the open model to belong to a given system, tested through IsSystemOf. The load
 * handler hides the three groups, and the help button opens the manual through the shell.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Tools.Ribbon;
using MiraRio.Dialogs;
using MiraRio.Core;
using AddConnection = MiraRio.Schema.Framework.Schemas.AddConnection;

namespace MiraRio.Addin
{
    public partial class rbnBriteVex_ZALVARIA
    {
        // The storage index of the active company is not in SQL (ProviderError), or no company has a current one.
        private const string LuceneErrorMessage = "Las funciones de BriteVex® Hoja Electrónica del ADD solo estarán disponibles para ADD en base de datos SQL.";
        private const string LuceneCaptionMessage = "Empresa activa.";
        /// <summary>
        /// Shown when CompanyActiveIndex is zero or the active company carries a nonblank
        /// AddCodeError.
        /// </summary>
        private const string NuevoADDError = "No se cuenta con un ADD activo en la última versión.";

        #region Events
        /// <summary>
        /// Runs three guards in a fixed order, each ending the handler with a message box, and only
        /// then opens frmCFDI; the dialog is modal, so the click handler returns only after it
        /// closes.
        /// </summary>
        private void btnGetDocuments_Click(object sender, RibbonControlEventArgs e)
        {
            // ActiveSheet is null when no workbook is open; checking it first keeps the cast and
            // the ActiveCell read below from running without a sheet.
            if (Globals.ThisAddIn.Application.ActiveSheet == null)
            {
                MessageBox.Show("¡Debe tener una hoja elecrónica de BriteVex abierta!", "Hoja Electrónica del ADD");
                return;
            }
            // A null CompanyActive skips this check rather than failing it; because this check
            // comes before the index check, a company with ProviderError gets the SQL message even
            // when its index is zero.
            if (AddOpenCompaniesManager.CompanyActive != null && AddOpenCompaniesManager.CompanyActive.ProviderError)
            {
                MessageBox.Show(LuceneErrorMessage, LuceneCaptionMessage);
                return;
            }

            // Worked case: index 2 with AddCodeError null or only spaces passes, while index 0
            // fails whatever the error text. If CompanyActive is null, the ?. yields null, which
            // IsNullOrWhiteSpace treats as blank, so only the index decides.
            if (AddOpenCompaniesManager.CompanyActiveIndex == 0 || !string.IsNullOrWhiteSpace(AddOpenCompaniesManager.CompanyActive?.AddCodeError))
            {
                MessageBox.Show(NuevoADDError, "Hoja Electrónica del ADD");
                return;
            }

            // A bare NativeWindow serves as the IWin32Window owner that ShowDialog takes.
            var owner = new NativeWindow();
            // The sheet and cell are captured at click time; as Worksheet yields null for a sheet
            // that is not a worksheet, such as a chart sheet, which still passes the null check
            // above.
            var dlg = new frmCFDI
            {
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                F3Worksheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet,
                F3Cell = Globals.ThisAddIn.Application.Application.ActiveCell
            };
            // ShowDialog blocks until the form closes; Dispose is then needed because a form shown
            // modally is not disposed when it closes.
            dlg.ShowDialog(owner);
            dlg.Dispose();
        }

        /// <summary>
        /// Hands the manual's address to the shell, which opens it with the system's default
        /// handler; no active sheet or company check runs here.
        /// </summary>
        private void btnAyuda_Click(object sender, RibbonControlEventArgs e)
        {
            var url = "https://docs.example/2018/General/Manual_HE/index.htm";
            System.Diagnostics.Process.Start(url);
        }

        /// <summary>
        /// Hides all three groups each time the ribbon loads, repeating the designer's Visible =
        /// false, so the tab shows no groups until code sets Visible on one of them again.
        /// </summary>
        private void rbnBriteVex_ZALVARIA_Load(object sender, RibbonUIEventArgs e)
        {
            Globals.Ribbons.Ribbon1.grpCFDI.Visible = false;
            Globals.Ribbons.Ribbon1.grpDocumentos.Visible = false;
            Globals.Ribbons.Ribbon1.grpAyuda.Visible = false;
        }

        /// <summary>
        /// Unlike the CFDI handlers, this one does not check CompanyActiveIndex or AddCodeError;
        /// instead the model must belong to one of two accounting systems. It also passes the
        /// active workbook to frmJournalAndMovements.
        /// </summary>
        private void btnContabilidad_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.Application.ActiveSheet == null)
            {
                MessageBox.Show("Debe tener una hoja elecrónica de BriteVex abierta", "Hoja Electrónica del ADD");
                return;
            }
            
            if (AddOpenCompaniesManager.CompanyActive != null && AddOpenCompaniesManager.CompanyActive.ProviderError)
            {
                MessageBox.Show(LuceneErrorMessage, LuceneCaptionMessage);
                return;
            }

            // IsSystemOf is called once per name, so a model of either SistemaContableComercial or
            // SistemaContableCorporativo opens the dialog, and any other system falls through to
            // the message below.
            if (AddOpenCompaniesManager.IsSystemOf(AddConnection.SystemName.SistemaContableComercial) ||
                AddOpenCompaniesManager.IsSystemOf(AddConnection.SystemName.SistemaContableCorporativo))
            {
                var owner = new NativeWindow();
                var dlg = new frmJournalAndMovements
                {
                    FormBorderStyle = FormBorderStyle.FixedDialog,
                    MaximizeBox = false,
                    MinimizeBox = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    F3Worksheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet,
                    F3Cell = Globals.ThisAddIn.Application.Application.ActiveCell,
                    WorkBook = Globals.ThisAddIn.Application.Application.ActiveWorkbook,
                };
                // The same modal show-then-dispose order as the invoice handler; the workbook
                // reference is taken before the dialog opens.
                dlg.ShowDialog(owner);
                dlg.Dispose();
            }
            else
            {
                MessageBox.Show("El modelo de HE no es del sistema Contabilidad.", "Hoja Electrónica del ADD");
            }
        }

        /// <summary>
        /// Same guards in the same order as btnGetDocuments_Click, opening frmPayments instead.
        /// </summary>
        private void btnREP_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.Application.ActiveSheet == null)
            {
                MessageBox.Show("Debe tener una hoja elecrónica de BriteVex abierta", "Hoja Electrónica del ADD");
                return;
            }
            if (AddOpenCompaniesManager.CompanyActive != null && AddOpenCompaniesManager.CompanyActive.ProviderError)
            {
                MessageBox.Show(LuceneErrorMessage, LuceneCaptionMessage);
                return;
            }

            // Same index and AddCodeError rule as for invoices: a zero index or any nonblank error
            // text stops here.
            if (AddOpenCompaniesManager.CompanyActiveIndex == 0 || !string.IsNullOrWhiteSpace(AddOpenCompaniesManager.CompanyActive?.AddCodeError))
            {
                MessageBox.Show(NuevoADDError, "Hoja Electrónica del ADD");
                return;
            }

            var owner = new NativeWindow();
            var dlg = new frmPayments
            {
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                F3Worksheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet,
                F3Cell = Globals.ThisAddIn.Application.Application.ActiveCell
            };
            dlg.ShowDialog(owner);
            dlg.Dispose();
        }

        /// <summary>
        /// Accepts the same two system names as btnContabilidad_Click, but the message names Bancos
        /// and frmBankDocuments receives only the sheet and cell, not the workbook.
        /// </summary>
        private void btnBancos_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.Application.ActiveSheet == null)
            {
                MessageBox.Show("Debe tener una hoja elecrónica de BriteVex abierta", "Hoja Electrónica del ADD");
                return;
            }

            if (AddOpenCompaniesManager.CompanyActive != null && AddOpenCompaniesManager.CompanyActive.ProviderError)
            {
                MessageBox.Show(LuceneErrorMessage, LuceneCaptionMessage);
                return;
            }

            if (AddOpenCompaniesManager.IsSystemOf(AddConnection.SystemName.SistemaContableComercial) ||
                AddOpenCompaniesManager.IsSystemOf(AddConnection.SystemName.SistemaContableCorporativo))
            {
                var owner = new NativeWindow();
                var dlg = new frmBankDocuments
                {
                    FormBorderStyle = FormBorderStyle.FixedDialog,
                    MaximizeBox = false,
                    MinimizeBox = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    F3Worksheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet,
                    F3Cell = Globals.ThisAddIn.Application.Application.ActiveCell
                };
                dlg.ShowDialog(owner);
                dlg.Dispose();
            }
            else
            {
                MessageBox.Show("El modelo de HE no es del sistema Bancos.", "Hoja Electrónica del ADD");
            }
        }


        /// <summary>
        /// Uses the same three guards as the invoice handler. The designer leaves btnNom disabled,
        /// so this handler runs only after code enables the button.
        /// </summary>
        private void btnNom_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.Application.ActiveSheet == null)
            {
                MessageBox.Show("¡Debe tener una hoja elecrónica de BriteVex abierta!", "Hoja Electrónica del ADD");
                return;
            }
            if (AddOpenCompaniesManager.CompanyActive != null && AddOpenCompaniesManager.CompanyActive.ProviderError)
            {
                MessageBox.Show(LuceneErrorMessage, LuceneCaptionMessage);
                return;
            }

            if (AddOpenCompaniesManager.CompanyActiveIndex == 0 || !string.IsNullOrWhiteSpace(AddOpenCompaniesManager.CompanyActive?.AddCodeError))
            {
                MessageBox.Show(NuevoADDError, "Hoja Electrónica del ADD");
                return;
            }
            var owner = new NativeWindow();
            var dlg = new frmPayrolls
            {
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                F3Worksheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet,
                F3Cell = Globals.ThisAddIn.Application.Application.ActiveCell
            };
            dlg.ShowDialog(owner);
            dlg.Dispose();
        }

        /// <summary>
        /// Only SistemaComercial is accepted. Like the accounting handler, it hands the active
        /// workbook to the dialog along with the sheet and cell.
        /// </summary>
        private void btnComercial_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.Application.ActiveSheet == null)
            {
                MessageBox.Show("Debe tener una hoja elecrónica de BriteVex abierta", "Hoja Electrónica del ADD");
                return;
            }
            if (AddOpenCompaniesManager.CompanyActive != null && AddOpenCompaniesManager.CompanyActive.ProviderError)
            {
                MessageBox.Show(LuceneErrorMessage, LuceneCaptionMessage);
                return;
            }

            // A model of any other system, including either accounting system, gets the message
            // below instead of the dialog.
            if (AddOpenCompaniesManager.IsSystemOf(AddConnection.SystemName.SistemaComercial))
            {
                var owner = new NativeWindow();
                var dlg = new frmCommercial
                {
                    FormBorderStyle = FormBorderStyle.FixedDialog,
                    MaximizeBox = false,
                    MinimizeBox = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    F3Worksheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet,
                    F3Cell = Globals.ThisAddIn.Application.Application.ActiveCell,
                    WorkBook = Globals.ThisAddIn.Application.Application.ActiveWorkbook,
                };
                dlg.ShowDialog(owner);
                dlg.Dispose();
            }
            else
            {
                MessageBox.Show("El modelo de HE no es del sistema Comercial.", "Hoja Electrónica del ADD");
            }
        }

        #endregion

        /// <summary>
        /// Only SistemaNominas is accepted. The designer starts this button disabled, like the
        /// other buttons in the Documentos group.
        /// </summary>
        private void btnNominas_Click(object sender, RibbonControlEventArgs e)
        {
            if (Globals.ThisAddIn.Application.ActiveSheet == null)
            {
                MessageBox.Show("Debe tener una hoja elecrónica de BriteVex abierta", "Hoja Electrónica del ADD");
                return;
            }
            if (AddOpenCompaniesManager.CompanyActive != null && AddOpenCompaniesManager.CompanyActive.ProviderError)
            {
                MessageBox.Show(LuceneErrorMessage, LuceneCaptionMessage);
                return;
            }

            if (AddOpenCompaniesManager.IsSystemOf(AddConnection.SystemName.SistemaNominas))
            {
                var owner = new NativeWindow();
                // frmPayrollReceipts receives the sheet and cell captured at click time, as in the
                // other handlers.
                var dlg = new frmPayrollReceipts
                {
                    FormBorderStyle = FormBorderStyle.FixedDialog,
                    MaximizeBox = false,
                    MinimizeBox = false,
                    StartPosition = FormStartPosition.CenterScreen,
                    F3Worksheet = Globals.ThisAddIn.Application.ActiveSheet as Worksheet,
                    F3Cell = Globals.ThisAddIn.Application.Application.ActiveCell
                };
                dlg.ShowDialog(owner);
                dlg.Dispose();
            }
            else
            {
                MessageBox.Show("El modelo de HE no es del sistema Nóminas.", "Hoja Electrónica del ADD");
            }
        }
    }
}
