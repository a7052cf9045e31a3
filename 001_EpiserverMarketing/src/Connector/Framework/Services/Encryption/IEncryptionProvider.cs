/*
 * Encrypts a string and decrypts an encrypted string back.
 */
namespace Episerver.Marketing.Connector.Framework.Services.Encryption
{
    public interface IEncryptionProvider
    {
        string Encrypt(string data);

        string Decrypt(string encryptedData);
    }
}
