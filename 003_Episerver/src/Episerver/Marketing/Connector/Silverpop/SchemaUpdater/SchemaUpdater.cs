/*
 * Registers a Silverpop schema updater as an ISchemaUpdater service and supplies
 * Silverpop-specific values to the shared SchemaUpdaterBase: the embedded upgrade script resource
 * name, the version from ConfigurationProvider, and a connector instance. The explicit
 * ISchemaUpdater methods forward to the inherited GetStatus and Update logic.
 */
using EPiServer.Data.SchemaUpdates;
using System.Diagnostics.CodeAnalysis;
using EPiServer.ServiceLocation;
using EPiServer;
using Episerver.Marketing.Connector.Framework.SchemaUpdater;
using Microsoft.Extensions.DependencyInjection;

namespace Episerver.Marketing.Connector.Silverpop.SchemaUpdater
{
    [ExcludeFromCodeCoverage]
    [ServiceConfiguration(typeof(ISchemaUpdater))]
    public class SchemaUpdater: SchemaUpdaterBase, ISchemaUpdater
    {
        protected override string UpgradeScriptResource => "Episerver.Marketing.Connector.Silverpop.SchemaUpdater.UpgradeScript.zip";
        protected override string Version => ConfigurationProvider.SilverpopVersion;

        protected override Framework.IMarketingConnector _marketingConnector
        {
            // Each read builds a new SilverpopConnector, resolving its constructor dependencies
            // from the current service locator.
            get { return ActivatorUtilities.CreateInstance<SilverpopConnector>(ServiceLocator.Current); }
        }

        public SchemaUpdater(EPiServer.Data.IDatabaseExecutor databaseHandler, ScriptExecutor scriptExecutor) : base(databaseHandler, scriptExecutor)
        {
        }

        SchemaStatus ISchemaUpdater.GetStatus(System.Collections.Generic.IEnumerable<EPiServer.Data.ConnectionStringOptions> connectionStringOptions)
        {
            return GetStatus(connectionStringOptions);
        }

        void ISchemaUpdater.Update(EPiServer.Data.ConnectionStringOptions connectionStringOptions)
        {
            base.Update(connectionStringOptions);
        }
    }
}
