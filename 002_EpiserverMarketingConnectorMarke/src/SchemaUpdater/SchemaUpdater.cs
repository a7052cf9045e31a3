using System.Diagnostics.CodeAnalysis;
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;
using Episerver.Marketing.Connector.Framework;
using Episerver.Marketing.Connector.Framework.SchemaUpdater;

namespace Episerver.Marketing.Connector.Marketo.SchemaUpdater
{
    [ExcludeFromCodeCoverage]
    [ServiceConfiguration(typeof(ISchemaUpdater))]
    public class SchemaUpdater : SchemaUpdaterBase, ISchemaUpdater
    {        /// <summary>
             /// Passes the providers implementation of the marketing connector into the base updater, as well as the version of the schema
             /// </summary>
             /// <param name="databaseHandler">Interface to the database to allow reading/writing to database from with-in controller</param>
        public SchemaUpdater(IDatabaseExecutor databaseHandler, ScriptExecutor scriptExecutor) : base(databaseHandler, scriptExecutor)
        {
        }

        /// <summary>
        /// The location of the resource containing a zip of the upgrade/install script(s)
        /// </summary>
        protected override string UpgradeScriptResource => "Episerver.Marketing.Connector.Marketo.SchemaUpdater.UpgradeScript.zip";

        /// <summary>
        /// The version of the data schema this installer is used to build
        /// </summary>
        protected override string Version => "4.1.0";

        /// <summary>
        /// Instance of the marketing connector for this implementation
        /// </summary>
        protected override IMarketingConnector _marketingConnector => ActivatorUtilities.CreateInstance<MarketoConnector>(ServiceLocator.Current);
    }
}
