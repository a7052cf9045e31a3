using EPiServer.Data;

namespace EPiServer.MarketingAutomationIntegration.Core
{
    /// <summary>
    /// The settings of a provider, kept in the Dynamic Data Store.
    /// </summary>
    public interface IProviderSettings
    {
        Identity Id { get; set; }
    }
}
