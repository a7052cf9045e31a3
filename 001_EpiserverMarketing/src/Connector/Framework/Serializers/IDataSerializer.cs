/*
 * Converts objects to strings and back into a requested type.
 */
namespace Episerver.Marketing.Connector.Framework.Serializers
{
    public interface IDataSerializer
    {
        string Serialize(object data);

        T Deserialize<T>(string data);
    }
}
