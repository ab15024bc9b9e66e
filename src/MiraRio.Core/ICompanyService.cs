/*
 * Declares listing companies and opening one by database name within a session.
 */
using System.Collections.Generic;
using MiraRio.Core.Schema;
using MiraRio.Schema;

namespace MiraRio.Core
{
    public interface ICompanyService
    {
        List<Company> GetCompanies();
        void OpenCompany(Session session, string DBName);
    }
}
