using System;

namespace Episerver.Marketing.Connector.Silverpop.APIs.XMLResultModel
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
