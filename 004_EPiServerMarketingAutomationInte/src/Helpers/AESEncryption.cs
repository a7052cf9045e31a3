/*
 * Encrypts and decrypts strings with AES using a key and IV that are both derived from a password.
 * Encrypt hashes the password with SHA-256, splits the 32-byte hash into key and IV, writes the
 * UTF-8 bytes through a CryptoStream and returns Base64. Decrypt reverses each of these steps, so
 * the two methods must keep the same derivation for data to round-trip.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EPiServer.MarketingAutomationIntegration.Helpers
{
    public static class AESEncryption
    {
        const int KEY_SIZE = 16; // 128 bits;

        /// <summary>
        /// Encrypts a piece of data with AES-128. 
        /// </summary>
        /// <param name="password">The encryption password.</param>
        /// <param name="data">The data to encrypt.</param>
        /// <returns>the Base64 encoded encrypted data.</returns>
        public static string Encrypt(string password, string data)
        {
            SHA256CryptoServiceProvider sha = new SHA256CryptoServiceProvider();
            byte[] key = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
            byte[] aesKey = new byte[KEY_SIZE];
            byte[] aesIv = new byte[KEY_SIZE];
            // SHA-256 yields exactly 32 bytes. Bytes 0–15 become the 128-bit key and bytes 16–31
            // become the IV, so the same password always gives the same key and IV pair.
            Buffer.BlockCopy(key, 0, aesKey, 0, KEY_SIZE);
            Buffer.BlockCopy(key, KEY_SIZE, aesIv, 0, KEY_SIZE);

            using (var enc = new AesCryptoServiceProvider().CreateEncryptor(aesKey, aesIv))
            using (var ms = new MemoryStream())
            {
                // The CryptoStream must be disposed before ms.ToArray() is called, because
                // disposing it flushes the final padded block into ms.
                using (var cs = new CryptoStream(ms, enc, CryptoStreamMode.Write))
                {
                    var byteData = Encoding.UTF8.GetBytes(data);
                    cs.Write(byteData, 0, byteData.Length);
                }

                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Decrypts an encrypted piece of data with AES-128.
        /// </summary>
        /// <param name="password">The password with which the date was encrypted.</param>
        /// <param name="encryptedData">The encrypted data.</param>
        /// <returns>The decrypted data.</returns>
        public static string Decrypt(string password, string encryptedData)
        {
            // Input that is not valid Base64 throws a FormatException here, before any key is
            // derived.
            byte[] ciphered = Convert.FromBase64String(encryptedData);
            SHA256CryptoServiceProvider sha = new SHA256CryptoServiceProvider();
            byte[] key = sha.ComputeHash(Encoding.UTF8.GetBytes(password));
            byte[] aesKey = new byte[KEY_SIZE];
            byte[] aesIv = new byte[KEY_SIZE];
            // This is the same key and IV split as in Encrypt, so any change to one method must be
            // mirrored in the other.
            Buffer.BlockCopy(key, 0, aesKey, 0, KEY_SIZE);
            Buffer.BlockCopy(key, KEY_SIZE, aesIv, 0, KEY_SIZE);

            using (var decryptor = new AesCryptoServiceProvider().CreateDecryptor(aesKey, aesIv))
            using (var cipheredStream = new MemoryStream(ciphered))
            using (var outputStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(cipheredStream, decryptor, CryptoStreamMode.Read))
                {
                    cryptoStream.CopyTo(outputStream);
                }

                // The decrypted bytes are read as UTF-8, matching the encoding Encrypt used for
                // the plaintext.
                return Encoding.UTF8.GetString(outputStream.ToArray());
            }
        }
    }
}
