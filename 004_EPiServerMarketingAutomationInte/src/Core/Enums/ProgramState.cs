/*
 * Lifecycle states of a program, numbered 0 to 3 in declaration order.
 */
namespace EPiServer.MarketingAutomationIntegration.Core.Enums
{
    public enum ProgramState
    {
        Running,
        Scheduled,
        Complete,
        Inactive
    }
}
