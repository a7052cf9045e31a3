/*
 * Extension methods that turn any object into JSON text and parse JSON text back into a requested
 * type. Both go through one JSON serializer, taken from the service locator when the class is
 * first used.
 */
using EPiServer.Framework.Serialization;
using EPiServer.ServiceLocation;
using System;
using System.IO;
using System.Text;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class JsonExtensions
    {
        /// <summary>
        /// Resolved in the static initializer, so the service locator must be ready before the
        /// first call; a failure here surfaces as a TypeInitializationException.
        /// </summary>
        static readonly IObjectSerializerFactory _objectSerializerFactory = ServiceLocator.Current.GetInstance<IObjectSerializerFactory>();
        static readonly IObjectSerializer _jsonObjectSerializer = _objectSerializerFactory.GetSerializer("application/json");
        public static string ToJson(this object obj)
        {
            var sb = new StringBuilder();

            _jsonObjectSerializer.Serialize(new StringWriter(sb), obj);

            return sb.ToString();
        }

        public static TResult JsonParse<TResult>(this String jsonData)
        {
            return _jsonObjectSerializer.Deserialize<TResult>(new StringReader(jsonData));
        }
    }
}
