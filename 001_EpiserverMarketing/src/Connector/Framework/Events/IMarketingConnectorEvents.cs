/*
 * Declares the connector framework's notifications: connectors added or removed, global settings
 * changed, entities fetched and submitted, and connectors, data sources and fields cached or
 * fetched.
 */
namespace Episerver.Marketing.Connector.Framework.Events
{
    /// <summary>
    /// Singleton rewrite of episerver.forms utility library.
    /// </summary>
    public interface IMarketingConnectorEvents
    {
        event System.EventHandler<ConnectorEventArgs> ConnectorAdded;

        event System.EventHandler<RemovedConnectorEventArgs> ConnectorRemoved;

        event System.EventHandler<GlobalSettingsEventArgs> GlobalSettingsChanged;

        event System.EventHandler<EntityEventArgs> FetchedEntity;

        /// <summary>
        /// SubmittingEntity and SubmittedEntity use the same args type, so the event subscribed to
        /// is what marks the stage.
        /// </summary>
        event System.EventHandler<EntityEventArgs> SubmittingEntity;

        event System.EventHandler<EntityEventArgs> SubmittedEntity;

        event System.EventHandler<ActiveConnectorEventArgs> CachedConnectors;

        event System.EventHandler<DataSourceEventArgs> FetchedDataSources;

        event System.EventHandler<DataSourceFieldEventArgs> FetchedDataSourceFields;
    }
}
