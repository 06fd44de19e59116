/*
 * Key exchange for activation on libsodium (Sodium.Core): seeded X25519 key pair,
 * the crypto_box shared key, and the authenticated decrypt that throws on failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Sodium;

namespace Cydevex.RealNarrators.Keys.SodiumCore
{
    public static class SodiumWrapper
    {
        // Sodium.Core does not expose crypto_box_beforenm; it comes from the same native library.
        [DllImport("libsodium", CallingConvention = CallingConvention.Cdecl)]
        private static extern int crypto_box_beforenm(byte[] k, byte[] pk, byte[] sk);

        public static (byte[] publicKey, byte[] privateKey) GetKeyPair(byte[] seed)
        {
            var pair = PublicKeyBox.GenerateSeededKeyPair(seed);
            return (pair.PublicKey, pair.PrivateKey);
        }

        public static byte[] GetSharedKey(byte[] privateKey, byte[] serverPublicKey)
        {
            if (privateKey?.Length != 32 || serverPublicKey?.Length != 32)
            {
                throw new ArgumentException("keys must be 32 bytes.");
            }

            Sodium.SodiumCore.Init();
            var sharedKey = new byte[32];
            if (crypto_box_beforenm(sharedKey, serverPublicKey, privateKey) != 0)
            {
                throw new CryptographicException("shared key generation failed.");
            }

            return sharedKey;
        }

        public static byte[] Decrypt(byte[] cipher, byte[] nonce, byte[] sharedKey)
        {
            return SecretBox.Open(cipher, nonce, sharedKey);
        }
    }
}
