// Stand-in for Cylerio.CommonLibrary.Extensions (the maker's common library, which can't be had):
// reversible text encryption. AES-256-CBC with a key derived from the key string (SHA-256),
// a random IV in front of the cipher text, the whole as Base64.
using System;
using System.Security.Cryptography;
using System.Text;

namespace Cylerio.CommonLibrary.Extensions
{
    public static partial class Extensions
    {
        /// <summary>The text encrypted with the key, as Base64.</summary>
        public static string Encrypted(this string plain, string key)
        {
            using (var aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var data = Encoding.UTF8.GetBytes(plain);
                    var cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                    var result = new byte[aes.IV.Length + cipher.Length];
                    Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
                    Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        /// <summary>The text that Encrypted made with the same key.</summary>
        public static string Decrypted(this string cipher, string key)
        {
            var data = Convert.FromBase64String(cipher);
            using (var aes = CreateAes(key))
            {
                var iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(data, 0, iv, 0, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }
}
