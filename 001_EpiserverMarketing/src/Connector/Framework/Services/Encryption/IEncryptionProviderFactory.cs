/*
 * Supplies an encryption provider chosen by the given provider name.
 */
namespace Episerver.Marketing.Connector.Framework.Services.Encryption
{
    public interface IEncryptionProviderFactory
    {
        IEncryptionProvider GetEncrytpionProvider(string providerName);
    }
}
