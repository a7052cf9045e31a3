/*
 * A program with ID, name, notes, a ProgramState and a list ID, as created and returned by
 * IProgramService.
 */
using EPiServer.MarketingAutomationIntegration.Core.Enums;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public interface IProgram
    {
        int Id { get; set; }
        string Name { get; set; }
        string Notes { get; set; }
        ProgramState State { get; set; }
        int ListId { get; set; }
    }
}
