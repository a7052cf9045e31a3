using System.Security.Cryptography;

namespace Episerver.Marketing.Connector.Framework.Services.Encryption
{
    /// <summary>
    /// Base Encryption provider
    /// </summary>
    public abstract class EncryptionBase
    {
        /// <summary>
        /// Primary constructor for EncryptionBase
        /// </summary>
        /// <param name="encryptionKey">Key to use for this instance of the encryption provider.</param>
        public EncryptionBase(string encryptionKey)
        {
        }
    }
}
