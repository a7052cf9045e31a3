namespace Episerver.Marketing.Connector.Framework
{
    public static class Constants
    {
        /// <summary>
        /// Cache key for the installed connectors
        /// </summary>
        internal const string installedConnectorCacheKey = "EpiserverMarketingConnectorManagerInstalledConnectors";

        /// <summary>
        /// Prefix for cache key of a connector's data sources
        /// </summary>
        internal const string cacheKeyConnectorDataSourcesPrefix = "EpiserverMarketingConnectorDataSources_{0}";

        /// <summary>
        /// Prefix for cache key of a connector's data source fields
        /// </summary>
        internal const string cacheKeyConnectorDataSourceFieldsPrefix = "EpiserverMarketingConnectorDataSourceFields_{0}_{1}";

        /// <summary>
        /// Cache key for active connectors (for lazy loading events)
        /// </summary>
        internal const string cacheKeyActiveConnectors = "EpiserverMarketingConnectorActiveConnectors";

        /// <summary>
        /// Cache key of a given connector's credentials
        /// </summary>
        internal const string cacheKeyConnectorCredentialsPrefix = "EpiserverMarketingConnectorCredentials_{0}_{1}";

        /// <summary>
        /// Cache key of a given connector's submission targets
        /// </summary>
        internal const string cacheKeySubmissionTargetsPrefix = "EpiserverMarketingConnectorSubmissionTargets_{0}_{1}";

        /// <summary>
        /// Dynamic Data Store name for the MAI credentials data.
        /// </summary>
        internal const string MAICredentialsStoreName = "Marketing_Automation_Connector_Credentials";

        /// <summary>
        /// Dynamic Data Store name for the MAI active connectors data.
        /// </summary>
        internal const string MAIActiveConnectorsStoreName = "Marketing_Automation_ActiveConnectors";

        /// <summary>
        /// Old store name for global settings 
        /// </summary>
        internal const string GlobalSettingsStoreNameOld = "Marketing_Automation_Global_Settings";

        /// <summary>
        /// Store name for global settings 
        /// </summary>
        internal const string GlobalSettingsStoreName = "Marketing_Automation_Settings";

        /// <summary>
        /// Key for global settings
        /// </summary>
        internal const string GlobalSettingCacheKey = "forms_MAI_GlobalSettings";

        /// <summary>
        /// Prefix for Form cache keys.
        /// </summary>
        internal const string sessionVariableCurrentEntityPrefix = "EntityId_{0}_DatasourceId_{1}_ConnectorName_{2}";

        /// <summary>
        /// Query for requestVariableConnectorControlCount
        /// </summary>
        internal const string requestVariableQueryConnectorPrefix = "QueryConnector_EntityId_{0}_DatasourceId_{1}_ConnectorName_{2}";

        /// <summary>
        /// cookie edit mode
        /// </summary>
        internal const string Cookie_EditMode = ".MaiEdit";

        /// <summary>
        /// cookie entity for total control count
        /// </summary>
        internal const string Cookie_ControlCount = ".MaiTotalControlCount";


    }
}
