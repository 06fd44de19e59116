/*
 * Byte and text helpers used by the activation key handling.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Cydevex.RealNarrators.Keys.Utility
{
    public static class Utilities
    {
        /// <summary>
        /// Throws FormatException on text that is not valid Base64.
        /// </summary>
        public static byte[] DecodeBase64(this string text) => Convert.FromBase64String(text);

        public static string EncodeBase64(this byte[] bytes) => Convert.ToBase64String(bytes);

        /// <summary>
        /// Gives the 32-byte SHA-256 digest of the bytes.
        /// </summary>
        public static byte[] GetSha256(this byte[] bytes) => SHA256.HashData(bytes);

        public static byte[] ToUtf8Bytes(string text) => Encoding.UTF8.GetBytes(text);

        /// <summary>
        /// Null and the empty string both count as empty; a string of spaces does not.
        /// </summary>
        public static bool IsEmpty(this string text) => string.IsNullOrEmpty(text);
    }
}
