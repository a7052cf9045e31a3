using System.Collections.Generic;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.VisitorGroups.Profile;

namespace Episerver.Marketing.Connector.VisitorGroups
{
    /// <summary>
    /// This interface defines what functions are needed in order to create a hooked
    /// up repository for Visitor Groups. These functions are required in order to make
    /// visitor group profiles using the Marketing Connector.
    /// </summary>
    internal interface IVGRepository
    {
        /// <summary>
        /// Gets all of the active connectors
        /// </summary>
        /// <returns></returns>
        List<IMarketingConnector> GetConnectors();

        /// <summary>
        /// This method is used to match the profile criteria being input in by a 
        /// visitor group profile definition. If the data contained in the field matches
        /// the criteria, then the visitor will reside in the group. Otherwise they will not.
        /// </summary>
        /// <param name="ConnectorId">The vendor of the connector</param>
        /// <param name="DatabaseId">The id of the database we want to query.</param>
        /// <param name="Field">The field we want to compare.</param>
        /// <param name="Value">The value we want to find. Eg, all visitors from Wisconsin.</param>
        /// <param name="CompareCondition">The condition we are looking for. eg, matches, contains, etc.</param>
        /// <returns></returns>
        bool MatchProfileCriteria(string ConnectorId, string DatabaseId, string Field,
                                            string Value, DatabaseCompareCondition CompareCondition);

        /// <summary>
        /// Gets the fields of the connector specified from the ID. 
        /// </summary>
        /// <param name="connectorId">the System type is the type of connector</param>
        /// <param name="databaseId">The repository we want to get the fields from</param>
        /// <returns></returns>
        List<Episerver.Marketing.Connector.Framework.Data.Field> GetConnectorFields(string connectorId, string databaseId);

        /// <summary>
        /// Gets the connector from an ID.
        /// </summary>
        /// <param name="ConnectorId"></param>
        /// <returns></returns>
        IMarketingConnector GetConnectorFromId(string ConnectorId);


        /// <summary>
        /// This currently returns the connector identifier which is the part of the URL
        /// that visitor groups uses to create a stored profile
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        string GetConnectorIdenitifer(IMarketingConnector connector);

        /// <summary>
        /// Gets the data sources associated with this connector
        /// </summary>
        /// <param name="connector">The connector to get the data sources for</param>
        /// <returns>List of data sources for this connector</returns>
        List<ConnectorDataSource> GetDataSources(IMarketingConnector connector);
    }
}
