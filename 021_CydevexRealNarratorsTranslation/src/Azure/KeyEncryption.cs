/*
 * Symmetric encryption of a translator key (AES-256-CBC). The password and the IV are SHA-256
 * hashes of the given source strings (the IV takes the first 16 bytes).
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Cydevex.RealNarrators.Translation.Azure
{
    public static class KeyEncryption
    {
        public static IEnumerable<byte> GetPass(string passSource)
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes(passSource ?? ""));
        }

        public static IEnumerable<byte> GetIv(string ivSource)
        {
            return SHA256.HashData(Encoding.UTF8.GetBytes(ivSource ?? "")).Take(16);
        }

        public static byte[] Encrypt(byte[] data, byte[] pass, byte[] iv)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = pass;
                return aes.EncryptCbc(data, iv);
            }
        }

        public static byte[] Decrypt(byte[] data, byte[] pass, byte[] iv)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = pass;
                return aes.DecryptCbc(data, iv);
            }
        }
    }
}
