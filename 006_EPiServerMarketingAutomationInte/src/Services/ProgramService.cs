/*
 * Reads Engage automation programs through the inherited CallAPIMethod and turns each response row
 * into a domain object. GetAllPrograms and GetProgramsByStatus share GetPrograms, which maps a
 * status onto the request's two include flags. GetProgramsByProfileAndStatus asks for one
 * contact's programs with the same flags. ToState turns Engage's state strings into ProgramState
 * values, and ToDate turns its date strings into nullable dates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;
using EPiServer.MarketingAutomationIntegration.Services;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Requests;
using EPiServer.MarketingAutomationIntegration.Silverpop.APIs.Responses;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.Services
{
    /// <summary>
    /// The Engage automation programs, and the programs a recipient takes part in
    /// </summary>
    public class ProgramService : ServiceBase, IProgramService
    {
        public ProgramService() : base(null) { }

        /// <summary>
        /// Not supported: the Engage API does not create programs
        /// </summary>
        public void CreateProgram(IProgram newProgram)
        {
            throw new NotSupportedException();
        }

        public IEnumerable<IProgram> GetAllPrograms()
        {
            return GetPrograms(true, true);
        }

        public IEnumerable<IProgram> GetProgramsByStatus(ProgramStatus status)
        {
            // Only Active sets the first flag and only Inactive sets the second, so any other
            // status asks for neither; for example, Active gives (true, false).
            return GetPrograms(status == ProgramStatus.Active, status == ProgramStatus.Inactive);
        }

        /// <summary>
        /// Gets the programs of the status the recipient entered, or none without a recipient
        /// </summary>
        public IEnumerable<IInProgram> GetProgramsByProfileAndStatus(Profile profile, ProgramStatus status)
        {
            // No API call is made without a profile.
            if (profile == null)
            {
                return Enumerable.Empty<IInProgram>();
            }
            var request = new GetProgramsByContactRequest { ContactId = profile.Id, IncludeActive = status == ProgramStatus.Active, IncludeInactive = status == ProgramStatus.Inactive };
            // A missing Programs list counts as empty, and the exited date stays null when its
            // text is missing or does not parse.
            return (CallAPIMethod<GetProgramsByContactResponse>(request).Programs ?? new List<GetProgramsByContactResponse.EngageProgramByContact>())
                .Select(program => new Domain.InProgram { ProgramId = program.ID, EnteredDate = ToDate(program.ENTERED_DATE).Value, ExitedDate = ToDate(program.EXITED_DATE) })
                .ToList<IInProgram>();
        }

        private IEnumerable<IProgram> GetPrograms(bool includeActive, bool includeInactive)
        {
            var response = CallAPIMethod<GetProgramsResponse>(new GetProgramsRequest { IncludeActive = includeActive, IncludeInactive = includeInactive });
            return (response.Programs ?? new List<GetProgramsResponse.EngageProgram>()).Select(program => new Domain.Program
            {
                Id = program.ID,
                Name = program.NAME,
                Notes = program.NOTES,
                State = ToState(program.STATE),
                ListId = int.Parse(program.LIST_ID)
            }).ToList<IProgram>();
        }

        private static ProgramState ToState(string state)
        {
            // The match is exact and case-sensitive: "ACTIVE" gives Running, but "active", null or
            // any unknown state gives Inactive.
            switch (state)
            {
                case "ACTIVE": return ProgramState.Running;
                case "SCHEDULED": return ProgramState.Scheduled;
                case "COMPLETED": return ProgramState.Complete;
                default: return ProgramState.Inactive;
            }
        }

        private static DateTime? ToDate(string date)
        {
            // The text is parsed with the invariant culture, so the server's culture does not
            // change how it is read; null or unparseable text gives null.
            return DateTime.TryParse(date, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : (DateTime?)null;
        }
    }
}
