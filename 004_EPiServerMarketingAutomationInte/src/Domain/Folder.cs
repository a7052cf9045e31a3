/*
 * A plain data holder for a folder's id, name, description and url.
 */
namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public class Folder
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
    }
}
