/*
 * One program membership: program ID and entry date, with an exit date that may be null.
 */
using System;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public interface IInProgram
    {
        int ProgramId { get; set; }
        DateTime EnteredDate { get; set; }
        DateTime? ExitedDate { get; set; }
    }
}
