/*
 * Tracking cookie data is kept per connector id and connector instance id, and is read and
 * upserted as a whole list.
 */
using Episerver.Marketing.Connector.Framework.Data;
using System.Collections.Generic;

namespace Episerver.Marketing.Common.Helpers
{
    public interface ICookieHelper
    {
        void UpsertTrackingCookie(string connectorId, string connectorInstanceId, List<CookieData> cookieData);

        List<CookieData> GetTrackingCookie(string connectorId, string connectorInstanceId);

        /// <summary>
        /// Removal narrows to a single data source rather than the whole list.
        /// </summary>
        void RemoveTrackingCookie(string connectorId, string connectorInstanceId, string dataSource);

    }
}
