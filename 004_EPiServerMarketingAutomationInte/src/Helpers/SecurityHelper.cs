/*
 * Encrypts and decrypts provider credentials. It uses AES with the MAICryptoKey app setting when
 * that setting is set, and the machine key otherwise, and marks encrypted text with a fixed
 * prefix. Protect adds the prefix, Unprotect strips it before decrypting, and IsEncrypted checks
 * for the prefix followed by valid Base64. Both directions catch every exception, hand it to
 * ProcessException and return an empty string. A CryptographicException also deletes the stored
 * provider settings.
 */
using EPiServer.Logging;
using EPiServer.MarketingAutomationIntegration.Core;
using EPiServer.ServiceLocation;
using System;
using System.Security.Cryptography;
using System.Web.Configuration;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class SecurityHelper
    {
        /// <summary>
        /// Marker put in front of encrypted output, so that IsEncrypted and Unprotect can tell
        /// encrypted values from plain ones.
        /// </summary>
        const string EncryptionPrefix = "!!=!encrypt!=!!";

        //MAI Crypto key AppSetting label
        const string MAICryptoKey = "MAICryptoKey";

        /// <summary>
        /// Encrypts the data with AES128 when a crypto key is configured, otherwise with the machine key
        /// </summary>
        /// <param name="providerName">The name of the provider</param>
        /// <param name="data">The data to encrypt</param>
        /// <returns></returns>
        public static string Protect(string providerName, string data)
        {
            var encryptedData = string.Empty;
            try
            {
                // Null or empty input returns empty without reading the key, but whitespace-only
                // input is still encrypted.
                if (string.IsNullOrEmpty(data))
                {
                    return string.Empty;
                }

                var cryptoKey = GetMAICryptoKey();
                // A key made only of whitespace counts as absent, so the machine key is used.
                if (string.IsNullOrWhiteSpace(cryptoKey))
                {
                    //Using Machine key Encryption
                    encryptedData = MachineKeyEncryption.Protect(providerName, data);
                }
                else
                {                    
                    encryptedData = AESEncryption.Encrypt(cryptoKey, data);
                }
            }
            catch (Exception ex)
            {                
                ProcessException(ex, providerName);
                return string.Empty;
            }

            // The prefix is added only when encryption produced text, so an empty result stays
            // empty rather than becoming the bare prefix.
            if(!string.IsNullOrWhiteSpace(encryptedData))
            {
                encryptedData = EncryptionPrefix + encryptedData;
            }
            return encryptedData;
        }

        /// <summary>
        /// Decrypts data with AES128 when a crypto key is configured, otherwise with the machine key.
        /// </summary>
        /// <param name="providerName">The name of the provider</param>
        /// <param name="value">The data to decrypt</param>
        /// <returns></returns>       
        public static string Unprotect(string providerName, string value)
        {
            var decryptedData = string.Empty;

            try
            {
                if (string.IsNullOrWhiteSpace(value))
                {
                    return string.Empty;
                }

                // Replace removes every occurrence of the prefix, not only a leading one; a value
                // without the prefix is decrypted as it stands.
                value = value.Replace(EncryptionPrefix, "");

                var cryptoKey = GetMAICryptoKey();
                // The branch follows the current key setting, so a value protected under one
                // setting must be read under that same setting.
                if (string.IsNullOrWhiteSpace(cryptoKey))
                {
                    //Using Machine key Encryption
                    decryptedData = MachineKeyEncryption.Unprotect(providerName, value);
                }
                else
                {                    
                    decryptedData = AESEncryption.Decrypt(cryptoKey, value);
                }
            }
            catch (Exception ex)
            {                
                ProcessException(ex, providerName);
                return string.Empty;
            }
            return decryptedData;
        }
        static string GetMAICryptoKey()
        {
            
            // Read on every call, so a changed setting takes effect on the next Protect or
            // Unprotect.
            return WebConfigurationManager.AppSettings[MAICryptoKey];
        }

        public static bool IsEncrypted(string data)
        {
            if (string.IsNullOrWhiteSpace(data) || !data.StartsWith(EncryptionPrefix))
                return false;

            try
            {
                data = data.Replace(EncryptionPrefix, "");
                // Only checks that the rest parses as Base64; the bytes are discarded and nothing
                // is decrypted.
                Convert.FromBase64String(data);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static void ProcessException(Exception ex, string providerName)
        {
            var logger = LogManager.GetLogger(typeof(SecurityHelper));
            var providerRepository = ServiceLocator.Current.GetInstance<IProviderRepository>();
            string errorMessage = string.Empty;
            // The type comparison is exact, so subclasses of CryptographicException take the plain
            // logging path and keep the settings.
            if (ex.GetType() == typeof(CryptographicException))
            {
                //Error occurred during decrypting, MAICryptoKey were incorrect(or changed).
                //Delete settings.
                var settings = providerRepository.GetProviderSettings();

                // When no settings are stored, only the message is logged.
                if (settings != null)
                {
                    providerRepository.DeleteProviderSettings(settings.Id);
                }
                errorMessage = string.Format("{0}: Error occurred during decrypting credentials and they will be deleted from the database. Please re-enter the credentials on the Admin screen.", providerName);
            }
            else
            {
                errorMessage = string.Format("{0}: {1}", providerName, ex.Message);
            }
            logger.Error(errorMessage, ex);
        }
    }
}
