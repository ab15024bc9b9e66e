using System;
using System.IO;
using System.Linq;
using MiraRio.Core;
using MiraRio.Schema.Framework.Schemas.AddConnection;

namespace MiraRio.Addin
{
    public partial class ThisAddIn
    {
        private AddInUtilities utilities;

        /// <summary>
        /// Opens the companies of AddOpenCompanies.txt (beside the add-in) and checks each against the environment of
        /// its document storage index: an error answer sets AddCodeError, an index not in SQL sets ProviderError. The
        /// first company with neither is active (else the first one, whose error the ribbon then shows), with the
        /// systems of its workbook model, and the tags of its index are read for the dialogs and the functions. An
        /// accounting model also signs in to the accounting SDK with the user (and password) of the company's line. Then
        /// the ribbon shows its groups.
        /// </summary>
        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            var manager = new HEManager { ServerURL = SaciServerEP.getServer };
            var settings = Path.Combine(Path.GetDirectoryName(typeof(ThisAddIn).Assembly.Location), "AddOpenCompanies.txt");
            var lines = File.ReadAllLines(settings).Where(l => l.Trim() != "" && !l.StartsWith("#")).Select(l => l.Split('|')).ToList();
            foreach (var fields in lines)
            {
                // Other holds the line's extra fields: the SDK user of an accounting model, the server, user and password
                // of a payroll model's database (PayrollConnector).
                var company = new CompanyInitiator { Guid = fields[0], RFC = fields[1], Alias = fields[2], Path = fields[3], Other = fields.Skip(5).ToArray() };
                try
                {
                    var environment = manager.GetEnvironment(Guid.Parse(company.Guid));
                    company.AddCodeError = environment == null ? "Sin respuesta del ADD" : environment.Code;
                    company.ProviderError = environment != null && environment.Provider != null && !environment.Provider.Equals("sql", StringComparison.OrdinalIgnoreCase);
                }
                catch (Exception ex)
                {
                    company.AddCodeError = ex.GetBaseException().Message;
                }
                AddOpenCompaniesManager.Companies.Add(company);
            }

            // The ribbon's Load hid its groups until the add-in has its open companies.
            Globals.Ribbons.Ribbon1.grpCFDI.Visible = Globals.Ribbons.Ribbon1.grpDocumentos.Visible = Globals.Ribbons.Ribbon1.grpAyuda.Visible = true;
            var companies = AddOpenCompaniesManager.Companies;
            int usable = companies.FindIndex(c => !c.ProviderError && string.IsNullOrWhiteSpace(c.AddCodeError));
            AddOpenCompaniesManager.CompanyActiveIndex = usable >= 0 ? usable + 1 : Math.Min(1, companies.Count);
            var active = AddOpenCompaniesManager.CompanyActive;
            if (active == null)
                return;
            var line = lines[AddOpenCompaniesManager.CompanyActiveIndex - 1];
            AddOpenCompaniesManager.Systems.AddRange(line[4].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(s => (SystemName)Enum.Parse(typeof(SystemName), s)));
            // An accounting model reads the company through the accounting SDK: the add-in signs in once, as the SDK user of
            // the active company's line, and the dialogs and the SDK providers share that session.
            if (line.Length > 5 && (AddOpenCompaniesManager.IsSystemOf(SystemName.SistemaContableComercial) || AddOpenCompaniesManager.IsSystemOf(SystemName.SistemaContableCorporativo)))
                AddOpenCompaniesManager.AddInSession = new ContpaqLegacySessionProvider().DoLogin(line[5], line.Length > 6 ? line[6] : "").LegacySession;
            if (!active.ProviderError && string.IsNullOrWhiteSpace(active.AddCodeError))
                manager.InitializeTags(Guid.Parse(active.Guid));
        }

        /// <summary>
        /// The object that Excel hands out as this add-in's COMAddIn.Object, which the worksheet functions call.
        /// </summary>
        protected override object RequestComAddInAutomationService()
        {
            return utilities ?? (utilities = new AddInUtilities());
        }

        #region VSTO generated code

        private void InternalStartup()
        {
            this.Startup += new System.EventHandler(ThisAddIn_Startup);
        }

        #endregion
    }
}
