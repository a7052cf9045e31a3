/*
 * Holds one list record: a numeric id, name, description and program name, with creation and
 * update times as DateTime values.
 */
using System;

namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results
{
    public class ListResult
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ProgramName { get; set; }
        public DateTime CreatedAt { get; set; }
        public DateTime UpdatedAt { get; set; }
    }
}
