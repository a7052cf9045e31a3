/*
 * Holds an e-mail template's id, name, description, url, status and created and updated times, all
 * as plain values, with its folder kept as a loose key-value dictionary.
 */
using System.Collections.Generic;

namespace EPiServer.MarketingAutomationIntegration.Domain
{
    public class EmailTemplate
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Url { get; set; }
        public string Status { get; set; }
        public string CreatedAt { get; set; }
        public string UpdatedAt { get; set; }
        public Dictionary<string, object> Folder { get; set; }
    }
}
