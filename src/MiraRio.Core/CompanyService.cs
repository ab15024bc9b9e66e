/*
 * Passes company listing and company opening straight through to the ICompanyService given to its
 * constructor, so its behavior is entirely that of the wrapped provider.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public class CompanyService : ICompanyService
    {
        private readonly ICompanyService companyService;

        public CompanyService(ICompanyService companyProvider)
        {
            companyService = companyProvider;
        }

        public List<Company> GetCompanies()
        {
            return companyService.GetCompanies();
        }

        public void OpenCompany(Session session, string DBName)
        {
            companyService.OpenCompany(session, DBName);
        }
    }
}
