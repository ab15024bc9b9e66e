using System.Runtime.InteropServices;
using MiraRio.Core;
using MiraRio.Schema.Framework.Schemas.AddConnection;

namespace MiraRio.Addin
{
    /// <summary>
    /// The add-in's automation object (COMAddIn.Object): the open companies that the worksheet functions (004,
    /// GetCompanyInfo) ask for, answered from AddOpenCompaniesManager. Positions are 1-based; a company outside them
    /// gives "" or false, and a company whose storage is not SQL gives no GUID.
    /// </summary>
    [ComVisible(true)]
    public class AddInUtilities
    {
        public string GetGUIDEmpresaActiva() => Guid(AddOpenCompaniesManager.CompanyActive);

        public string GetRfc() => AddOpenCompaniesManager.CompanyActive?.RFC ?? "";

        public string GetGUIDEmpresa(int pos) => Guid(Company(pos));

        public string GetRfcEmpresa(int pos) => Company(pos)?.RFC ?? "";

        /// <summary>True when the company's storage index answered without an error.</summary>
        public bool GetNuevoADD() => NuevoADD(AddOpenCompaniesManager.CompanyActive);

        public bool GetNuevoADDPos(int pos) => NuevoADD(Company(pos));

        /// <summary>1: the functions calculate. The add-in has no switch that stops them (0).</summary>
        public int GetModoCalculo() => 1;

        public bool IsSystemOf(SystemName systemName) => AddOpenCompaniesManager.IsSystemOf(systemName);

        private static CompanyInitiator Company(int pos) =>
            pos >= 1 && pos <= AddOpenCompaniesManager.Companies.Count ? AddOpenCompaniesManager.Companies[pos - 1] : null;

        private static string Guid(CompanyInitiator company) => company == null || company.ProviderError ? "" : company.Guid ?? "";

        private static bool NuevoADD(CompanyInitiator company) => company != null && string.IsNullOrWhiteSpace(company.AddCodeError);
    }
}
