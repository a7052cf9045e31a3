/*
 * Pairs a scoring model's numeric id with its name, and nothing more.
 */
namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public class ScoringModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
