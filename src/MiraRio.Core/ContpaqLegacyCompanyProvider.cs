/*
 * Exposes the accounting SDK's company list as Company objects and opens a company on an SDK
 * session.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net.Http;
using SDKCONTPAQNGLib;
using ConfigurationManagement;


using System.Web;

namespace MiraRio.Core
{
    /// <summary>
    /// GetCompanies walks the list with buscaPrimero and then buscaSiguiente, and each call that
    /// returns non-zero leaves the list positioned on a record to copy. OpenCompany acts on the
    /// TSdkSesion held in Session.LegacySession.
    /// </summary>
    public class ContpaqLegacyCompanyProvider: ICompanyService
    {

        public List<Company> GetCompanies()
        {
            List<Company> companies = new List<Company>();
            TSdkListaEmpresas oEmpresas = new TSdkListaEmpresas();
            // A zero from buscaPrimero means there are no companies, and the list is returned
            // empty.
            if (oEmpresas.buscaPrimero() != 0)
            {
                Company Empresa = new Company
                {
                    Id = oEmpresas.Id,
                    Name = oEmpresas.Nombre,
                    DBName = oEmpresas.NombreBDD,
                    DataPath = oEmpresas.RutaDatos,
                    BackupPath = oEmpresas.RutaResp,
                    LastRestore = oEmpresas.UltimaRestauracion,
                    LastRestoreFile = oEmpresas.UltimoArchivoRespaldo,
                    LastBackup = oEmpresas.UltimoRespaldo
                };
                companies.Add(Empresa);
                // Each non-zero call advances the same oEmpresas object, so its properties must be
                // copied into a new Company before the next call.
                while (oEmpresas.buscaSiguiente() != 0)
                {
                    Empresa = new Company
                    {
                        Id = oEmpresas.Id,
                        Name = oEmpresas.Nombre,
                        DBName = oEmpresas.NombreBDD,
                        DataPath = oEmpresas.RutaDatos,
                        BackupPath = oEmpresas.RutaResp,
                        LastRestore = oEmpresas.UltimaRestauracion,
                        LastRestoreFile = oEmpresas.UltimoArchivoRespaldo,
                        LastBackup = oEmpresas.UltimoRespaldo
                    };
                    companies.Add(Empresa);
                }
            }
            return companies;
        }

        public void OpenCompany(Session session, string DBName)
        {
           // session.LegacySession must already hold a live SDK session, such as one produced by
           // DoLogin or GetLogin.
           session.LegacySession.abreEmpresa(DBName);
        }
    }
}
