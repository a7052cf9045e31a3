/*
 * Encrypts and decrypts data under an id; the encrypted cookie reader passes the cookie name.
 */
namespace Episerver.Marketing.Connector.Framework.Services
{
    public interface IEncryptionService
    {
        string Encrypt(string id, string data);
        string Decrypt(string id, string data);
    }
}
