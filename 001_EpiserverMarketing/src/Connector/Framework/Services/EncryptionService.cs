/*
 * Encrypts and decrypts strings for a named provider id, and marks encrypted output with a fixed
 * prefix. Each call asks the factory for a provider by that id. An exception raised while getting
 * or using the provider is logged with the id and turned into an empty result.
 */
using Episerver.Marketing.Connector.Framework.Services.Encryption;
using System;

namespace Episerver.Marketing.Connector.Framework.Services
{
    public class EncryptionService : IEncryptionService
    {
        /// <summary>
        /// Added only to non-blank ciphertext; Decrypt removes every occurrence of it before
        /// decrypting.
        /// </summary>
        internal const string EncryptionPrefix = "!!=!encrypt!=!!";
        private readonly IEncryptionProviderFactory _epFactory;

        /// <summary>
        /// Constructor for the EncyrptionService
        /// </summary>
        public EncryptionService(IEncryptionProviderFactory epFactory)
        {
            _epFactory = epFactory;
        }

        /// <inheritdoc />
        public string Encrypt(string id, string data)
        {
            string result = string.Empty;

            try
            {
                // Null or empty input returns empty without asking the factory for a provider.
                if (!string.IsNullOrEmpty(data))
                {
                    result = _epFactory.GetEncrytpionProvider(id).Encrypt(data);
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        result = EncryptionPrefix + result;
                    }
                }
            }
            catch (Exception e)
            {
                ProcessException(e, id);
                result = string.Empty;
            }

            return result;
        }

        /// <inheritdoc />
        public string Decrypt(string id, string data)
        {
            string result = string.Empty;

            try
            {
                if (!string.IsNullOrWhiteSpace(data))
                {
                    // Input without the prefix is passed on unchanged, so ciphertext without the
                    // prefix is still decrypted.
                    result = _epFactory.GetEncrytpionProvider(id).Decrypt(data.Replace(EncryptionPrefix, ""));
                }
            }
            catch (Exception e)
            {
                ProcessException(e, id);
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// Log the error in the log manager.
        /// </summary>
        /// <param name="ex">Exceptions to log.</param>
        /// <param name="providerName">Name of encryption provider.</param>
        private void ProcessException(Exception ex, string providerName)
        {
            var log = EPiServer.Logging.LogManager.GetLogger(typeof(EncryptionService));

            // For id abc, the logged text is "abc: " followed by the exception message, with the
            // exception attached.
            log.Error(string.Format("{0}: {1}", providerName, ex.Message), ex);

        }
    }
}
