// Stand-in for the accounting SDK (COM library SDKCONTPAQNGLib): the session, the company list and the open company.
using System;
using System.Linq;

namespace SDKCONTPAQNGLib
{
    /// <summary>
    /// A session of the SDK: a signed-in user and the company it has open.
    /// </summary>
    public class TSdkSesion
    {
        internal SdkCompany Empresa;

        /// <summary>1 after a successful sign-in, else 0.</summary>
        public int conexionActiva { get; private set; }

        public int firmaUsuarioParams(string aUsuario, string aContrasenia)
        {
            conexionActiva = SdkData.Current.Users.Any(u => string.Equals(u.Name, aUsuario, StringComparison.OrdinalIgnoreCase) && u.Password == (aContrasenia ?? "")) ? 1 : 0;
            return conexionActiva;
        }

        /// <summary>Opens the company with that database name; only a signed-in session can. 1 when opened.</summary>
        public int abreEmpresa(string aNombreBDD)
        {
            Empresa = conexionActiva == 0 ? null : SdkData.Current.Companies.FirstOrDefault(c => string.Equals(c.DBName, aNombreBDD, StringComparison.OrdinalIgnoreCase));
            return Empresa == null ? 0 : 1;
        }
    }

    /// <summary>
    /// Base of the SDK objects that read the company open in their session.
    /// </summary>
    public abstract class SdkObject
    {
        private TSdkSesion sesion;

        internal SdkCompany Empresa => sesion?.Empresa ?? throw new InvalidOperationException("La sesión no tiene una empresa abierta.");

        public void setSesion(TSdkSesion newVal)
        {
            sesion = newVal;
        }
    }

    /// <summary>
    /// The companies of the SDK, walked with buscaPrimero and buscaSiguiente (0 past the last).
    /// </summary>
    public class TSdkListaEmpresas
    {
        private readonly SdkCursor<SdkCompany> lista = new SdkCursor<SdkCompany>();

        public TSdkListaEmpresas()
        {
            lista.Load(SdkData.Current.Companies);
        }

        private SdkCompany Actual => lista.Current ?? new SdkCompany();

        public int buscaPrimero() => lista.First();
        public int buscaSiguiente() => lista.Next();
        public int Id => Actual.Id;
        public string Nombre => Actual.Name;
        public string NombreBDD => Actual.DBName;
        public string RutaDatos => Actual.DataPath;
        public string RutaResp => Actual.BackupPath;
        public DateTime UltimaRestauracion => Actual.LastRestore;
        public string UltimoArchivoRespaldo => Actual.LastBackupFile;
        public DateTime UltimoRespaldo => Actual.LastBackup;
    }

    /// <summary>
    /// The company open in the session.
    /// </summary>
    public class TSdkEmpresa : SdkObject
    {
        public string GuidDSL => Empresa.GuidDSL;
        /// <summary>The account code mask, X for each digit (e.g. XXXX-XX-XXX).</summary>
        public string Mascarilla => Empresa.Mask;
    }
}
