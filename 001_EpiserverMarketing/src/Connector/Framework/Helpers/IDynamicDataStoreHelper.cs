using EPiServer.Data.Dynamic;
using System;

namespace Episerver.Marketing.Connector.Framework.Helpers
{
    /// <summary>
    /// Interface for Dynamic Data Store Helper
    /// </summary>
    public interface IDynamicDataStoreHelper
    {
        Guid GetExternalId(IDynamicData item);
    }
}
