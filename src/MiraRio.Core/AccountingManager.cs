/*
 * Keeps no session or state of its own beyond the four services. A caller gets a Session from
 * GetLogin and passes that same Session to OpenCompany and to each query, so the caller carries
 * the session from call to call.
 */
using MiraRio.Core.Schema;
using MiraRio.Schema;
using System.Collections.Generic;

namespace MiraRio.Core
{
    /// <summary>
    /// Hands each call to the matching injected service, with no logic of its own.
    /// </summary>
    public class AccountingManager
    {
        /// <summary>
        /// Stored exactly as the constructor receives them; a null service fails only when its
        /// method is called.
        /// </summary>
        private readonly ILoginService loginService;
        private readonly ICompanyService companyService;
        private readonly IJournalEntryTypeService journalEntryTypeService;
        private readonly IJournalEntryService journalEntryService;

        public AccountingManager(ILoginService loginService, ICompanyService companyService, IJournalEntryTypeService journalEntryTypeService, IJournalEntryService journalEntryService)
        {
            this.loginService = loginService;
            this.companyService = companyService;
            this.journalEntryTypeService = journalEntryTypeService;
            this.journalEntryService = journalEntryService;
        }

        public Session GetLogin()
        {
            return loginService.GetLogin();
        }

        public void OpenCompany(Session session, string DBName)
        {
            companyService.OpenCompany(session, DBName);
        }

        public List<JournalEntryType> GetJournalEntryTypes(Session session)
        {
            return journalEntryTypeService.GetJournalEntryTypes(session);
        }

        /// <summary>
        /// Each query returns the service's list unchanged.
        /// </summary>
        public List<JournalEntry> GetJournalEntry(Session session, JournalEntryFilterWindowModel filter)
        {
            return journalEntryService.GetJournalEntry(session, filter);
        }

        /// <summary>
        /// Entries and their movements come from the same journal-entry service, each with its own
        /// filter model.
        /// </summary>
        public List<JournalEntryMovement> GetJournalEntryMovement(Session session, JournalEntryMovementFilterWindowModel filter)
        {
            return journalEntryService.GetJournalEntryMovement(session, filter);
        }
    }
}
