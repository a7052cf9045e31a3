/*
 * Keeps a list of CookieData as JSON in one cookie per connector id and instance id. Reads go
 * through ICookieReader without a getFunction, so reading never creates a cookie. Writes go
 * through ICookieWriter as a persistent cookie and replace the whole list. Removing an entry is a
 * read-modify-write: the list is read, every entry for the data source is dropped, and the cookie
 * is rewritten only when something was dropped. Each read sees any write made earlier in the same
 * request, because the reader and writer share the request items.
 */
using System.Collections.Generic;
using Episerver.Marketing.Common.Cookies;
using Episerver.Marketing.Connector.Framework.Data;
using Episerver.Marketing.Connector.Framework.Serializers;

namespace Episerver.Marketing.Common.Helpers
{
    /// <summary>
    /// Keeps one tracking cookie per connector instance, holding the visitor's entity id in each data source.
    /// </summary>
    public class CookieHelper : ICookieHelper
    {
        internal const string TrackingCookiePrefix = ".MaiTracking_";
        private readonly ICookieReader _cookieReader;
        private readonly ICookieWriter _cookieWriter;
        private readonly IDataSerializer _serializer = new JsonDefaultSerializer();

        public CookieHelper(ICookieReader cookieReader, ICookieWriter cookieWriter)
        {
            _cookieReader = cookieReader;
            _cookieWriter = cookieWriter;
        }

        /// <inheritdoc />
        public List<CookieData> GetTrackingCookie(string connectorId, string connectorInstanceId)
        {
            var value = _cookieReader.Read(GetCookieName(connectorId, connectorInstanceId));

            // A missing or empty cookie, or JSON that deserializes to null, gives a new empty
            // list, so callers can always add to or filter the result.
            return string.IsNullOrEmpty(value)
                ? new List<CookieData>()
                : _serializer.Deserialize<List<CookieData>>(value) ?? new List<CookieData>();
        }

        /// <inheritdoc />
        public void UpsertTrackingCookie(string connectorId, string connectorInstanceId, List<CookieData> cookieData)
        {
            _cookieWriter.Write(GetCookieName(connectorId, connectorInstanceId), _serializer.Serialize(cookieData));
        }

        /// <inheritdoc />
        public void RemoveTrackingCookie(string connectorId, string connectorInstanceId, string dataSource)
        {
            var cookieData = GetTrackingCookie(connectorId, connectorInstanceId);

            // RemoveAll returns how many entries matched; when none did, no cookie is written.
            if (cookieData.RemoveAll(c => c.DatasourceId == dataSource) > 0)
            {
                UpsertTrackingCookie(connectorId, connectorInstanceId, cookieData);
            }
        }

        private static string GetCookieName(string connectorId, string connectorInstanceId)
        {
            // For connector id "a" and instance id "b" the name is ".MaiTracking_a_b".
            return TrackingCookiePrefix + connectorId + "_" + connectorInstanceId;
        }
    }
}
