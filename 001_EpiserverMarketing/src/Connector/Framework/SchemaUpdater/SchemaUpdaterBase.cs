/*
 * Reports and upgrades the database schema for one marketing connector. GetStatus finds the
 * episerverdb connection string, checks that the version table exists and reads the row for the
 * connector's Id, then pairs that stored version with the version the subclass requires. Update
 * runs the subclass's zipped upgrade scripts. Subclasses supply the script resource, the required
 * version and the connector, and both methods read them.
 */
using EPiServer.Data;
using EPiServer.Data.SchemaUpdates;
using System;
using System.Collections.Generic;
using System.Data;
using Episerver.Marketing.Connector.Framework.Helpers;

namespace Episerver.Marketing.Connector.Framework.SchemaUpdater
{
    public abstract class SchemaUpdaterBase
    {
        /// <summary>
        /// Name of the zipped embedded script resource, which Update looks up in the connector's
        /// own assembly.
        /// </summary>
        protected abstract string UpgradeScriptResource { get; }

        /// <summary>
        /// The required schema version as a string; it must parse as System.Version, or GetStatus
        /// logs a warning and returns null.
        /// </summary>
        protected abstract string Version { get; }

        protected abstract IMarketingConnector _marketingConnector { get; }

        private readonly IDatabaseExecutor _databaseHandler;
        private readonly ScriptExecutor _scriptExecutor;
        private readonly ILoggingHelper _logger;

        /// <summary>
        /// Uses the marketing connector logger; the internal constructor below lets a logger be
        /// passed in instead.
        /// </summary>
        public SchemaUpdaterBase(IDatabaseExecutor databaseHandler, ScriptExecutor scriptExecutor)
        {
            _databaseHandler = databaseHandler;
            _scriptExecutor = scriptExecutor;
            _logger = new MarketingConnectorLoggingHelper();
        }

        internal SchemaUpdaterBase(IDatabaseExecutor databaseHandler, ScriptExecutor scriptExecutor, ILoggingHelper loggingHelper)
        {
            _databaseHandler = databaseHandler;
            _scriptExecutor = scriptExecutor;
            _logger = loggingHelper;
        }

        public SchemaStatus GetStatus(IEnumerable<ConnectionStringOptions> connectionStringOptions)
        {
            // The name is matched case-insensitively; if no option is named episerverdb, the empty
            // string is kept and still converted into the status below.
            string connectionString = string.Empty;
            foreach (ConnectionStringOptions options in connectionStringOptions)
            {
                if (options.Name.ToLower() == "episerverdb")
                {
                    connectionString = options.ConnectionString;
                    break;
                }
            }

            try
            {
                bool tableFound = false;
                string storedVersion = "0.0.0";

                // count(*) converts to true for any non-zero count, so the check only tests that
                // the version table exists.
                tableFound = _databaseHandler.Execute(
                    delegate
                    {
                        return Convert.ToBoolean(_databaseHandler.GetScalar(
                    @"SELECT count(*) as Exist from INFORMATION_SCHEMA.TABLES where table_name = 'tblMarketingConnectorsVersion'"));
                    });
                if (tableFound == true)
                {
                    // A failed version lookup is logged as information and leaves 0.0.0, which
                    // reports the database as older than any required version above 0.0.0.
                    try
                    {
                        storedVersion = _databaseHandler.Execute(
                        delegate
                        {
                            return _databaseHandler.GetScalar(
                                "SELECT Version from tblMarketingConnectorsVersion where Id = @Id", CommandType.Text,
                                _databaseHandler.CreateParameter("Id", _marketingConnector.Id.ToString()))
                            .ToString();
                        });
                    }
                    catch (Exception ex)
                    {
                        _logger.Information("Connector version for " + _marketingConnector.Name + " could not be found.  Upgrading connector.", ex);
                    }
                }

                Version databaseVersion = new Version(storedVersion);
                Version currentApplicationVersion = new Version(Version);

                // This compares strings, not parsed versions. Stored 1.2 against a required 1.2.0
                // falls through and reports database 1.2. Stored 1.2.0 against a required 1.3.0
                // reports 1.2.0 against 1.3.0.
                if (tableFound == true && storedVersion == Version)
                {
                    return new SchemaStatus()
                    {
                        ConnectionStringOption = (ConnectionStringOptions)connectionString,
                        ApplicationRequiredVersion = currentApplicationVersion,
                        DatabaseVersion = currentApplicationVersion
                    };
                }
                // Without the table, storedVersion stays 0.0.0 and is reported as the database
                // version.
                return new SchemaStatus()
                {
                    ConnectionStringOption = (ConnectionStringOptions)connectionString,
                    ApplicationRequiredVersion = currentApplicationVersion,
                    DatabaseVersion = databaseVersion
                };
            }
            catch (Exception e)
            {
                // Any other failure, such as an unparsable version string, gives null instead of a
                // status.
                _logger.Warning("Failed to get schema status", e);
                return null;
            }
        }

        public void Update(ConnectionStringOptions connectionStringOptions)
        {
            try
            {
                // Errors are only logged, so a failed upgrade does not reach the caller of this
                // method.
                _scriptExecutor.ExecuteEmbeddedZippedScripts(connectionStringOptions.ConnectionString, _marketingConnector.GetType().Assembly,
                    UpgradeScriptResource);
            }
            catch (Exception e)
            {
                _logger.Warning("Failed to update database", e);
            }
        }
    }
}
