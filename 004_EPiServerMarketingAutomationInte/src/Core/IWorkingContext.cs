/*
 * Exposes the active IProvider, through which provider services are reached.
 */
using EPiServer.Data;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    public interface IWorkingContext
    {
        IProvider ActiveProvider { get; }
    }
}
