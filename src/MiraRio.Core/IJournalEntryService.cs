/*
 * Declares queries for journal entries and their movements; each takes a session and its own
 * filter model and returns a list.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    public interface IJournalEntryService
    {
        List<JournalEntry> GetJournalEntry(Session session, JournalEntryFilterWindowModel filter);

        List<JournalEntryMovement> GetJournalEntryMovement(Session session, JournalEntryMovementFilterWindowModel filter);
    }
}
