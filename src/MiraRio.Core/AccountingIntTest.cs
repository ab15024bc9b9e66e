using SDKCONTPAQNGLib;
using System;
using System.Runtime.InteropServices;

namespace MiraRio.Core
{
    /// <summary>
    /// Each method creates its own SDK session and signs in again, so nothing carries over between
    /// calls.
    /// </summary>
    public class AccountingIntTest
    {
        /// <summary>
        /// Returns the name at whichever position the company list holds after the first search.
        /// </summary>
        public string Login()
        {
            //Iniciando objeto de la sesion de SDK
            var session = (TSdkSesion)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("37832F46-19C5-4B16-A738-CF54CAE1226E")));

            //Firmando con el usuario SUPERVISOR
            session.firmaUsuarioParams("SUPERVISOR", "");

            //Inicializando ListaEmpresas obtenidas de la sesion
            var companies = (TSdkListaEmpresas)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("05EE7C19-57BC-4E32-BE5C-57B041738C2D")));

            //Empezamos a buscar desde la primera empresa
            companies.buscaPrimero();
            return companies.Nombre;
        }

        /// <summary>
        /// Returns names in the order the SDK list yields them, or an empty list when the first
        /// search returns 0.
        /// </summary>
        public System.Collections.Generic.List<string> GetCompaniesNames()
        {
            //Iniciando objeto de la sesion de SDK
            var session = (TSdkSesion)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("37832F46-19C5-4B16-A738-CF54CAE1226E")));

            //Firmando con el usuario SUPERVISOR
            session.firmaUsuarioParams("SUPERVISOR", "");

            //Lista de las empresas obtenidas
            System.Collections.Generic.List<string> companyList = new System.Collections.Generic.List<string>();

            //Inicializando ListaEmpresas obtenidas de la sesion
            var companies = (TSdkListaEmpresas)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("05EE7C19-57BC-4E32-BE5C-57B041738C2D")));

            //Empezamos a buscar desde la primera empresa
            if (companies.buscaPrimero() != 0)
            {
                //Añadimos la primera

                companyList.Add(companies.Nombre);

                //Buscamos hasta que ya no haya siguiente y salimos del ciclo
                while (true)
                {
                    // A result of 0 ends the walk; any other value means the list moved to another
                    // company.
                    int result = companies.buscaSiguiente();
                    if (result == 0)
                    {
                        break;
                    }
                    companyList.Add(companies.Nombre);
                }
            }

            return companyList;
        }

        /// <summary>
        /// Opens the first listed company by its database name and returns that company's GuidDSL,
        /// or an empty text when the list finds no company.
        /// </summary>
        public string GetDSLCompany()
        {
            //Inicializando sesion de SDK
            var session = (TSdkSesion)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("37832F46-19C5-4B16-A738-CF54CAE1226E")));
            session.firmaUsuarioParams("SUPERVISOR", "");

            //Lista de las empresas obtenidas
            var companies = (TSdkListaEmpresas)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("05EE7C19-57BC-4E32-BE5C-57B041738C2D")));

            //Encontramos la primera
            int result = companies.buscaPrimero();
            if (result == 0)
                return string.Empty;
            string databaseName = companies.NombreBDD;
            session.abreEmpresa(databaseName);

            // The company object gets the session only after abreEmpresa, so it is bound to a
            // session that already has the company open.
            var company = (TSdkEmpresa)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("781A44B8-2E03-49F4-83A9-40945605595C")));
            company.setSesion(session);
            return company.GuidDSL;
        }

    }
}
