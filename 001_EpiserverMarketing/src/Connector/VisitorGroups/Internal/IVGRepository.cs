/*
 * Gives visitor group criteria access to marketing connectors: finding connectors by id, listing
 * their data sources and fields, and testing whether a profile field value meets a compare
 * condition.
 */
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.VisitorGroups.Profile;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.VisitorGroups.Internal
{
    public interface IVGRepository
    {
        List<IMarketingConnector> GetConnectors();

        /// <summary>
        /// Takes every argument except the condition as a string.
        /// </summary>
        bool MatchProfileCriteria(string ConnectorId, string DatabaseId, string Field, string Value, DatabaseCompareCondition CompareCondition);

        List<Field> GetConnectorFields(string connectorId, string databaseId);

        IMarketingConnector GetConnectorFromId(string ConnectorId);

        string GetConnectorIdenitifer(IMarketingConnector connector);

        List<ConnectorDataSource> GetDataSources(IMarketingConnector connector);
    }
}
