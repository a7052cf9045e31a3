using Episerver.Marketing.Connector.Framework.Data;

namespace Episerver.Marketing.Connector.Framework.DataClasses
{
    public class SaveEntityCriteria
    {
        /// <summary>
        /// Connector Criteria for retrieving the Datasource
        /// </summary>
        public ConnectorDataSource Datasource { set; get; }
        /// <summary>
        /// Connector Critera for retrieving Target form or Campaign type such as Unsubscribe
        /// </summary>
        public SubmissionTarget SubmissionTarget { set; get; }
    }
}
