/*
 * Encrypts strings with AES-256-CBC and packs the result as base64 of a JSON object holding the
 * base64 IV, the base64 ciphertext and a lowercase hex HMAC-SHA256 over those two strings. Decrypt
 * checks that MAC before it decrypts. Both methods take the key as base64, the form GenerateNewKey
 * returns. Both also feed the key string's UTF-8 text, not its decoded bytes, into the HMAC, so
 * the same string must be passed to both.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Text;

namespace dalvaLin.Workstation.Infra.Communication.Proxies.Helper
{
    public static class CriptographyHelper
    {
        private readonly static Encoding _encoding = Encoding.UTF8;
        public static string Encrypt(string plainText, string key)
        {
            try
            {
                Aes aes = Aes.Create();

                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Padding = PaddingMode.PKCS7;
                aes.Mode = CipherMode.CBC;

                // The key must decode to a length AES accepts, such as the 32 bytes from
                // GenerateNewKey; otherwise this throws and the catch rewraps it.
                aes.Key = Convert.FromBase64String(key);

                // A fresh IV on each call makes repeated encryptions of the same text differ; the
                // IV travels in the package so Decrypt can reuse it.
                aes.GenerateIV();

                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                byte[] plainBytes = _encoding.GetBytes(plainText);

                string encryptedValue = Convert.ToBase64String(encryptor.TransformFinalBlock(plainBytes, 0, plainBytes.Length));

                // The 32-byte hash becomes 64 lowercase hex characters once the dashes are
                // removed; Decrypt rebuilds it the same way and compares byte for byte.
                string mac = BitConverter.ToString(HmacSHA256(Convert.ToBase64String(aes.IV) + encryptedValue, key)).Replace("-", "").ToLower();

                Dictionary<string, object> package = new Dictionary<string, object>
                {
                    { "iv", Convert.ToBase64String(aes.IV) },
                    { "value", encryptedValue },
                    { "mac", mac },
                };

                return Convert.ToBase64String(_encoding.GetBytes(JsonConvert.SerializeObject(package, Formatting.Indented)));
            }
            catch (Exception ex)
            {
                throw new Exception("Error encrypting: " + ex.Message);
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            // Null or empty input decrypts to an empty string, so unset encrypted settings read as
            // blank.
            if (string.IsNullOrEmpty(cipherText))
            {
                return string.Empty;
            }

            try
            {
                Aes aes = Aes.Create();

                aes.KeySize = 256;
                aes.BlockSize = 128;
                aes.Padding = PaddingMode.PKCS7;
                aes.Mode = CipherMode.CBC;

                aes.Key = Convert.FromBase64String(key);

                byte[] input = Convert.FromBase64String(cipherText);
                // The input must be base64 of a JSON object with string values for "iv",
                // "value" and "mac".
                Dictionary<string, string> payload = JsonConvert.DeserializeObject<Dictionary<string, string>>(_encoding.GetString(input))!;

                string expectedMac = BitConverter.ToString(HmacSHA256(payload["iv"] + payload["value"], key)).Replace("-", "").ToLower();
                // FixedTimeEquals returns false when lengths differ, so a truncated or upper-case
                // MAC fails here before any decryption.
                if (!CryptographicOperations.FixedTimeEquals(_encoding.GetBytes(expectedMac), _encoding.GetBytes(payload["mac"])))
                {
                    throw new CryptographicException("The MAC is invalid.");
                }

                aes.IV = Convert.FromBase64String(payload["iv"]);

                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

                byte[] cipherBytes = Convert.FromBase64String(payload["value"]);

                return _encoding.GetString(decryptor.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length));
            }
            catch (Exception ex)
            {
                throw new Exception("Error decrypting: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns 32 random bytes as base64 (44 characters); the padding and mode settings do not
        /// affect the key.
        /// </summary>
        public static string GenerateNewKey()
        {
            Aes aesEncryption = Aes.Create();

            aesEncryption.KeySize = 256;
            aesEncryption.BlockSize = 128;
            aesEncryption.Padding = PaddingMode.PKCS7;
            aesEncryption.Mode = CipherMode.CBC;

            aesEncryption.GenerateKey();

            return Convert.ToBase64String(aesEncryption.Key);
        }
        private static byte[] HmacSHA256(string data, string key)
        {
            using var hmac = new HMACSHA256(_encoding.GetBytes(key));
            return hmac.ComputeHash(_encoding.GetBytes(data));
        }
    }
}
