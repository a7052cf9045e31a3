using System;
using System.Collections.Generic;
using Episerver.Marketing.Connector.Framework.Data;

namespace Episerver.Marketing.Connector.Framework
{
    /// <summary>
    /// Interface for all connector types to implement
    /// </summary>
    public interface IMarketingConnector
    {
        /// <summary>
        /// The unique marketing connector identifier
        /// </summary>
        Guid Id { get; }

        Guid InstanceId { get; set; }

        /// <summary>
        /// The marketing connector name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Retrieve the data sources definitions from the connector definition
        /// </summary>
        IEnumerable<ConnectorDataSource> GetDataSources();

        /// <summary>
        /// Retrieve the data source fields definitions from the connector definition
        /// </summary>
        IEnumerable<Field> GetDataSourceFields(long id);

        /// <summary>
        /// Will create a new entity for the connector and the passed in data
        /// </summary>
        string CreateEntity(ConnectorDataSource dataSource, Dictionary<string, string> entityFields);

        /// <summary>
        /// Will create a new entity for the connector and the passed in data
        /// </summary>
        string CreateEntity(SubmissionTarget submissionTarget, Dictionary<string, string> entityFields);
        
        /// <summary>
        /// Will update an entity for the connector and the passed in data
        /// </summary>
        string UpdateEntity(string entityId, ConnectorDataSource dataSource, Dictionary<string, string> entityFields);

        /// <summary>
        /// Will update an entity for the connector and the passed in data
        /// </summary>
        string UpdateEntity(string entityId, SubmissionTarget submissionTarget, Dictionary<string, string> entityFields);

        /// <summary>
        /// Will retrieve the entity based upon the datasource and entityId specified
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="entityId"></param>
        /// <returns></returns>
        EntityProfile GetEntity(ConnectorDataSource dataSource, string entityId);
    }
}
