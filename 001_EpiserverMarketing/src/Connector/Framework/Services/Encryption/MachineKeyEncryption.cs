using Microsoft.AspNetCore.DataProtection;
using System;
using System.Text;

namespace Episerver.Marketing.Connector.Framework.Services.Encryption
{
    /// <summary>
    /// Encryption provider using asp.net machine keys
    /// </summary>
    public class MachineKeyEncryption : EncryptionBase, IEncryptionProvider
    {
        private const string MachineKeyPurpose = "EPiServerMAI:Provider:{0}";
        private readonly IDataProtector _protector;

        /// <summary>
        /// Constructor for MachineKeyEncryption
        /// </summary>
        /// <param name="encryptionKey">Key used for this provider</param>
        public MachineKeyEncryption(string encryptionKey, IDataProtectionProvider provider) : base(encryptionKey)
        {
            _protector = provider.CreateProtector(GetMachineKeyPurpose(encryptionKey));
        }

        /// <inheritdoc />
        public string Decrypt(string encryptedData)
        {
            string result = string.Empty;

            if (!string.IsNullOrWhiteSpace(encryptedData))
            {

                byte[] payload = Convert.FromBase64String(encryptedData);
                byte[] unprotect = _protector.Unprotect(payload);

                result = Encoding.UTF8.GetString(unprotect);
            }

            return result;
        }

        /// <inheritdoc />
        public string Encrypt(string data)
        {
            string result = string.Empty;

            if (!string.IsNullOrEmpty(data))
            {
                byte[] utf8Bytes = Encoding.UTF8.GetBytes(data);
                result = Convert.ToBase64String(_protector.Protect(utf8Bytes));
            }

            return result;
        }

        /// <summary>
        /// Helper method to return the machine key purpose given the provider name.
        /// </summary>
        /// <param name="providerName">The name of the provider to generate the machine key purpose.</param>
        /// <returns>The machine key purpose.</returns>
        private string GetMachineKeyPurpose(string providerName)
        {
            return string.Format(MachineKeyPurpose, providerName);
        }
    }
}
