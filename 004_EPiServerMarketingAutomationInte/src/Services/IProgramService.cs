/*
 * Creates programs and fetches them all or by ProgramStatus. For one profile and status it returns
 * IInProgram memberships, which hold program IDs and entry and exit dates rather than full program
 * details.
 */
using System.Collections.Generic;
using EPiServer.MarketingAutomationIntegration.Core.Enums;
using EPiServer.MarketingAutomationIntegration.Domain;

namespace EPiServer.MarketingAutomationIntegration.Services
{
    public interface IProgramService
    {
        void CreateProgram(IProgram newProgram);
        IEnumerable<IProgram> GetAllPrograms();
        IEnumerable<IProgram> GetProgramsByStatus(ProgramStatus status);
        IEnumerable<IInProgram> GetProgramsByProfileAndStatus(Profile profile, ProgramStatus status);
    }
}
