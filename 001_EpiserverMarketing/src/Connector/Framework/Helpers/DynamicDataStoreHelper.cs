/*
 * Returns the ExternalId Guid from a Dynamic Data Store item's identity; throws on a null item.
 */
using EPiServer.Data.Dynamic;
using System;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    public class DynamicDataStoreHelper : IDynamicDataStoreHelper
    {
        /// <inheritdoc />
        public Guid GetExternalId(IDynamicData item)
        {
            return item.Id.ExternalId;
        }
    }
}
