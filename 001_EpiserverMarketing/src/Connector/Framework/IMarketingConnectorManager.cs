using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.DataClasses;
using System;
using System.Collections.Generic;

namespace Episerver.Marketing.Connector.Framework
{
    /// <summary>
    /// Interface for managing all ConnectorManager methods.
    /// </summary>
    public interface IMarketingConnectorManager
    {
        /// <summary>
        /// Get the list of all installed connectors
        /// </summary>
        List<IMarketingConnector> GetConnectors();

        /// <summary>
        /// Get the specific connector if present
        /// </summary>
        IMarketingConnector GetConnector(Guid connectorId);

        /// <summary>
        /// Cache the active connectors data
        /// </summary>
        void CacheActiveConnectorData();

        /// <summary>
        /// Will save the connector credentials.
        /// </summary>
        bool SaveConnectorCredentials(ConnectorCredentials credentials);

        /// <summary>
        /// Will retrieve the connector credentials based upon the "connectorID" and "connectorInstanceID" value from the "ConnectorCredentials" object.      
        /// </summary>
        ConnectorCredentials GetConnectorCredentials(string connectorId, string connectorInstanceId);

        /// <summary>
        /// Will remove the connector credentails based upon the connectorId.
        /// </summary>
        bool RemoveCredentials(string connectorId, string connectorInstanceId);

        /// <summary>
        /// Will get a list of the active connectors where active connectors have connector credentials. 
        /// </summary>
        List<IMarketingConnector> GetActiveConnectors();

        /// <summary>
        /// Will get the datasources of a specified connector.
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        IEnumerable<ConnectorDataSource> GetDataSources(IMarketingConnector connector);

        /// <summary>
        /// Will get the fields for a specified connector.
        /// </summary>
        IEnumerable<Field> GetDataSourceFields(IMarketingConnector connector, ConnectorDataSource dataSource);

        /// <summary>
        /// Will get the submission targets of a specified data source.
        /// </summary>
        /// <param name="connector"></param>
        /// <returns></returns>
        IEnumerable<SubmissionTarget> GetSubmissionTargets(IMarketingConnector connector, long datasourceId);

        /// <summary>
        /// Will get the activated fields of an entity profile from a datasource.
        /// </summary>
        EntityProfile GetCurrentEntity(IMarketingConnector connector, ConnectorDataSource datasource);

        /// <summary>
        /// Will get the activated fields of an entity profile from a datasource.
        /// </summary>
        EntityProfile GetEntity(IMarketingConnector connector, ConnectorDataSource datasource, string entityId);

        /// <summary>
        /// Will clear the current entity.
        /// </summary>
        void ClearCurrentEntity(IMarketingConnector connector, ConnectorDataSource datasource, string entityId);

        GlobalSettings GetGlobalSettings();

        /// <summary>
        /// Will save an entity.
        /// </summary>
        /// <returns></returns>
        string SaveEntity(IMarketingConnector connector, SaveEntityCriteria saveEntityCriteria, Dictionary<string, string> entityData);

        /// <summary>
        /// Cache connector data for faster integration load
        /// </summary>
        void CacheConnectorData(IMarketingConnector connector);
    }
}
