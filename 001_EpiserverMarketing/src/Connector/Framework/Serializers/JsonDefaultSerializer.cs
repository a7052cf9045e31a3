/*
 * Turns objects into compact JSON and back with Newtonsoft.Json, sharing one settings object for
 * both directions.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Episerver.Marketing.Connector.Framework.Serializers
{
    public class JsonDefaultSerializer : IDataSerializer
    {
        /// <summary>
        /// Default serializer settings used for both constructor and member initalization.
        /// </summary>
        internal readonly JsonSerializerSettings serializationSettings = new JsonSerializerSettings
        {
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            Formatting = Newtonsoft.Json.Formatting.None,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            NullValueHandling = NullValueHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None,
            ContractResolver = new DefaultContractResolver()
        };

        /// <inheritdoc />
        public T Deserialize<T>(string data)
        {
            // JSON properties with no matching member are ignored, and non-public default
            // constructors may be used to build T.
            return JsonConvert.DeserializeObject<T>(data, serializationSettings);
        }

        /// <inheritdoc />
        public string Serialize(object data)
        {
            // Null members are left out of the output, and no type names are written.
            return JsonConvert.SerializeObject(data, serializationSettings);
        }

    }
}
