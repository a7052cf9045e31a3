/*
 * Fixed names for the Marketo tracking cookie and a campaign-id field.
 */
namespace EPiServer.MarketingAutomationIntegration.Marketo.Contracts.Constants
{
    public static class MarketoConstants
    {
        public const string CookieName = "_mktomai_trk";

        public const string MarketoCampaignIdFieldName = "Epi_MAI_Marketo_Campaign_Id";
    }
}
