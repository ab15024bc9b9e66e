/*
 * Lists the journal entry types of the session's company, read in number order through the SDK's
 * consultaPorNumero cursor.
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
    public class ContpaqLegacyJournalEntryTypeProvider: IJournalEntryTypeService
    {

        public List<JournalEntryType> GetJournalEntryTypes(Session session)
        {
            TSdkSesion sesion = session.LegacySession;
            List<JournalEntryType> tiposPolizas = new List<JournalEntryType>();
            ITSdkTipoPoliza oPolizas = new TSdkTipoPoliza();
            // The SDK object must be bound to the session before querying, or there is no company
            // to read from.
            oPolizas.setSesion(sesion);
            // The first record is added only when found (an Id other than zero), so a company with
            // no types gives an empty list.
            int pValRet = 1;
            oPolizas.consultaPorNumero_buscaPrimero(ref pValRet);
            JournalEntryType tipo = new JournalEntryType { Name = oPolizas.Nombre, Number = oPolizas.Numero, Id = oPolizas.Id };
            if (tipo.Id != 0)
                tiposPolizas.Add(tipo);
            // The loop ends on the record Id becoming 0, not on pValRet. Each record is copied
            // before the cursor advances again.
            oPolizas.consultaPorNumero_buscaSiguiente(ref pValRet);
            while (oPolizas.Id != 0)
            {
                tipo = new JournalEntryType { Name = oPolizas.Nombre, Number = oPolizas.Numero, Id = oPolizas.Id };
                tiposPolizas.Add(tipo);
                oPolizas.consultaPorNumero_buscaSiguiente(ref pValRet);
            }
            return tiposPolizas;
        }
    }
}
