/*
 * Encrypts and decrypts strings with AES using a key given as a passphrase. Encrypt and Decrypt
 * each hash the passphrase with SHA-256 and split the 32-byte hash into a 16-byte key and a
 * 16-byte vector. Because both sides derive the same key and vector, Decrypt can reverse Encrypt.
 * Ciphertext is passed as Base64 text, and plaintext is read and written as UTF-8.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Episerver.Marketing.Connector.Framework.Services.Encryption
{
    /// <summary>
    /// Encryption provider using AES Encryption
    /// </summary>
    public class AESEncryption : EncryptionBase, IEncryptionProvider
    {
        /// <summary>
        /// Sixteen bytes gives a 128-bit AES key, and two such halves use up the 32-byte SHA-256
        /// hash exactly.
        /// </summary>
        private const int KEY_SIZE = 16;
        private readonly string _encrytpionKey;

        /// <summary>
        /// Constructor for AESEncryption.  This enforces import of settings from the config file.
        /// </summary>
        /// <param name="key">Key used for this provider.</param>
        public AESEncryption(string key) : base(key)
        {
            _encrytpionKey = key;
        }

        /// <inheritdoc />
        public string Decrypt(string encryptedData)
        {
            byte[] data = Convert.FromBase64String(encryptedData);
            var sha = new SHA256CryptoServiceProvider();
            // Hashing yields a fixed-length key from a passphrase of any length; this derivation
            // must match Encrypt byte for byte.
            byte[] originalKey = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_encrytpionKey));
            byte[] key = new byte[KEY_SIZE];
            byte[] vector = new byte[KEY_SIZE];
            Buffer.BlockCopy(originalKey, 0, key, 0, KEY_SIZE);
            // Bytes 0 to 15 of the hash become the key and bytes 16 to 31 become the vector.
            Buffer.BlockCopy(originalKey, KEY_SIZE, vector, 0, KEY_SIZE);

            using (ICryptoTransform decryptor = new AesCryptoServiceProvider().CreateDecryptor(key, vector))
            {
                using (var inputStream = new MemoryStream(data))
                {
                    using (var output = new MemoryStream())
                    {
                        using (var decryptStream = new CryptoStream(inputStream, decryptor, CryptoStreamMode.Read))
                        {
                            decryptStream.CopyTo(output);
                        }
                        // The output is decoded only after the CryptoStream is closed and has read
                        // all blocks.
                        return Encoding.UTF8.GetString(output.ToArray());
                    }
                }
            }
        }

        /// <inheritdoc />
        public string Encrypt(string data)
        {
            var sha = new SHA256CryptoServiceProvider();
            byte[] originalKey = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(_encrytpionKey));
            byte[] key = new byte[KEY_SIZE];
            byte[] vector = new byte[KEY_SIZE];
            Buffer.BlockCopy(originalKey, 0, key, 0, KEY_SIZE);
            Buffer.BlockCopy(originalKey, KEY_SIZE, vector, 0, KEY_SIZE);

            using (ICryptoTransform encryptor = new AesCryptoServiceProvider().CreateEncryptor(key, vector))
            {
                using (var output = new MemoryStream())
                {
                    using (var encryptStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
                    {
                        byte[] valueArray = Encoding.UTF8.GetBytes(data);
                        encryptStream.Write(valueArray, 0, valueArray.Length);
                    }
                    // ToArray runs after the CryptoStream is disposed, since disposing it writes
                    // the final padded block into output.
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }
    }
}
