using System;

namespace EPiServer.MarketingAutomationIntegration.Silverpop.APIs.XMLResultModel
{
    /// <summary>
    /// The creation dates a GetPrograms request is limited to.
    /// </summary>
    public class CreatedDateRange
    {
        public DateTime BeginDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
