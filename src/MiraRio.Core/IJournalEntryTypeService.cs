/*
 * Declares retrieval of the journal entry types available to a session.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public interface IJournalEntryTypeService
    {
        List<JournalEntryType> GetJournalEntryTypes(Session session);
    }
}
