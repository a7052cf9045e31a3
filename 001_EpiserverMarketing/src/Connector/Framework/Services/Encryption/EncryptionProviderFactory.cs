using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.Configuration;

namespace Episerver.Marketing.Connector.Framework.Services.Encryption
{
    /// <summary>
    /// Encryption provider factory used to return an encryption provider
    /// </summary>
    public class EncryptionProviderFactory : IEncryptionProviderFactory
    {
        private readonly IConfiguration _configuration;
        private readonly IDataProtectionProvider _dataProtection;
        private const string MAICryptoKey = "MAICryptoKey";

        /// <summary>
        /// Constructor for the EncryptionProviderFactory
        /// </summary>
        public EncryptionProviderFactory(IConfiguration configuration,
            IDataProtectionProvider dataProtection)
        {
            _configuration = configuration;
            _dataProtection = dataProtection;
        }

        /// <inheritdoc />
        public IEncryptionProvider GetEncrytpionProvider(string providerName)
        {
            IEncryptionProvider result;

            string aesKeyValue = GetMAICryptoKey();

            if (string.IsNullOrEmpty(aesKeyValue))
            {
                result = new MachineKeyEncryption(providerName, _dataProtection);
            }
            else
            {
                result = new AESEncryption(aesKeyValue);
            }

            return result;
        }

        /// <summary>
        /// Reads the configured crypto key.
        /// </summary>
        /// <returns>The configured key, or null when none is set.</returns>
        private string GetMAICryptoKey()
        {
            return _configuration.GetValue<string>(MAICryptoKey);
        }
    }
}
