/*
 * Two-valued program status that IProgramService uses to filter programs.
 */
namespace EPiServer.MarketingAutomationIntegration.Core.Enums
{
    public enum ProgramStatus
    {
        Active,
        Inactive
    }
}
