/*
 * Wraps another IJournalEntryTypeService and returns its journal-entry-type list for the given
 * session unchanged, adding nothing around the call.
 */
using MiraRio.Core.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public class JournalEntryTypeService : IJournalEntryTypeService
    {
        private readonly IJournalEntryTypeService journalEntryTypeService;

        public JournalEntryTypeService(IJournalEntryTypeService journalEntryTypeService)
        {
            this.journalEntryTypeService = journalEntryTypeService;
        }

        /// <summary>
        /// The list returned is the wrapped service's own, not a copy.
        /// </summary>
        public List<MiraRio.Schema.JournalEntryType> GetJournalEntryTypes(Session session)
        {
            return journalEntryTypeService.GetJournalEntryTypes(session);
        }
    }
}
