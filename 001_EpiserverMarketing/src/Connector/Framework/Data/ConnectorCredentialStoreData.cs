using System;
using System.Diagnostics.CodeAnalysis;
using EPiServer.Data.Dynamic;

namespace Episerver.Marketing.Connector.Framework.Data
{
    /// <summary>
    /// This class represents the data store that will be used to manage the credentials objects.  
    /// </summary>
    [ExcludeFromCodeCoverage(Justification = "Plain data object with no special attributes to test")]
    [EPiServerDataStore(AutomaticallyCreateStore = true, AutomaticallyRemapStore = true)]
    public class ConnectorCredentialStoreData : IDynamicData
    {
        /// <summary>
        /// Database Identity field
        /// </summary>
        public EPiServer.Data.Identity Id { get; set; }

        /// <summary>
        /// Stores the Metadata Display Name
        /// </summary>
        public string ConnectorName { set; get; }

        /// <summary>
        /// Stores the unique key to each Connector
        /// </summary>
        public Guid ConnectorId { set; get; }

        /// <summary>
        /// Stores the unique key to each instance of the Connector
        /// </summary>
        public Guid ConnectorInstanceId { set; get; }

        /// <summary>
        /// Encrypted credential key/value fields
        /// </summary>
        public string EncryptedCredentials { set; get; }
    }
}
