using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Episerver.Marketing.Connector.Framework.Data
{
    [ExcludeFromCodeCoverage(Justification = "This is a plain data object with no logic in the getters/setters.  No value in testing the data type assignments")]
    public class ConnectorCredentials
    {
        /// <summary>
        /// Metadata Display Name
        /// </summary>
        public string ConnectorName { get; set; }

        /// <summary>
        /// Unique key to each Connector
        /// </summary>
        public Guid ConnectorId { get; set; }

        /// <summary>
        /// Unique key for each Connector instance
        /// </summary>
        public Guid ConnectorInstanceId { get; set; }

        /// <summary>
        /// Credential Key/Value from the credential store
        /// </summary>
        public Dictionary<string, object> CredentialFields { get; set; }
    }
}
