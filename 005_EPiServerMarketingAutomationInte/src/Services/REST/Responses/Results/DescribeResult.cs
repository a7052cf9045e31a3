/*
 * Describes one field: a numeric Id, DisplayName, DataType text, and a nested Rest part that gives
 * the field's name and whether it is read-only.
 */
namespace EPiServer.MarketingAutomationIntegration.Marketo.Services.REST.Responses.Results
{
    public class RestDescribe {
        public string Name { get; set; }
        public bool ReadOnly { get; set; }
    }
    public class DescribeResult
    {
        public int Id { get; set; }
        public string DisplayName { get; set; }
        public string DataType { get; set; }
        public RestDescribe Rest { get; set; }
    }
}
