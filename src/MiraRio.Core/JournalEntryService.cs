/*
 * Delegates journal-entry and journal-entry-movement queries, each with a session and a filter
 * model, to an injected IJournalEntryService and returns the resulting lists as they come, without
 * filtering them.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public class JournalEntryService : IJournalEntryService
    {
        private readonly IJournalEntryService journalEntryService;


        /// <summary>
        /// Stored without a null check, so a null argument surfaces as NullReferenceException on
        /// the first query.
        /// </summary>
        public JournalEntryService(IJournalEntryService journalEntryService)
        {
            this.journalEntryService = journalEntryService;
        }

        public List<MiraRio.Schema.JournalEntry> GetJournalEntry(Session session, JournalEntryFilterWindowModel filter)
        {
            return journalEntryService.GetJournalEntry(session, filter);
        }

        public List<MiraRio.Schema.JournalEntryMovement> GetJournalEntryMovement(Session session, MiraRio.Schema.JournalEntryMovementFilterWindowModel filter)
        {
            return journalEntryService.GetJournalEntryMovement(session, filter);
        }
    }
}
