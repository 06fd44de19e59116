/*
 * Derives a key pair from the current user, machine and product. A seed is built from 8-byte
 * slices of four inputs: the hashed user SID, a hashed hardware id, and the hashes of the product
 * name and three-part version. That seed is passed to SodiumWrapper to get the public and private
 * keys. GetPrimaryKeyPair uses only the first hardware id, while GetPossibleKeyPairs yields one
 * pair for each hardware id SystemDataReader reports, so a caller can try each candidate when the
 * adapter set or order has changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Cydevex.RealNarrators.Keys.SodiumCore;
using Cydevex.RealNarrators.Keys.Utility;
using Cydevex.RealNarrators.Activation.SystemData;
using NLog;

namespace Cydevex.RealNarrators.Activation.Request
{
    public class KeyPair
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        // ****************************************************************
        // 静的メソッド
        // ****************************************************************

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static KeyPair GetPrimaryKeyPair(ProductInfo productInfo)
        {
            var primaryKeySeed = GetPrimaryKeyPairSeed(productInfo);
            return new KeyPair(primaryKeySeed);
        }

        /// <summary>
        /// 可能なキーペアをリストととして返す。LINQなどで逐次処理できる。
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<KeyPair> GetPossibleKeyPairs(ProductInfo productInfo) => GetPossibleKeyPairSeed(productInfo).Select(seed => new KeyPair(seed));

        /// <summary>
        /// 可能なキーペアをリストととして返す。LINQなどで逐次処理できる。
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<byte[]> GetPossibleKeyPairSeed(ProductInfo productInfo)
        {
            var userName = SystemDataReader.GetUserName().DecodeBase64();

            // ユーザー・ハードウェアID・製品名・バージョンのハッシュ
            var hashedProductName = Utilities.ToUtf8Bytes(productInfo.Name).GetSha256();
            var version = new Version(productInfo.Version).ToString(3);
            var hashedProductVersion = Utilities.ToUtf8Bytes(version).GetSha256();
            
            // This is an iterator, so nothing in the method runs until enumeration starts; each
            // enumeration recomputes the inputs and then yields one seed per hardware id, the last
            // one coming from the NO_PHYSICAL_ADDRESS fallback id.
            foreach (var hardwareId in SystemDataReader.GetHardwareId())
            {
                var hwid = hardwareId.DecodeBase64();
                yield return GetKeyPairSeed(userName, hwid, hashedProductName, hashedProductVersion);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public static byte[] GetPrimaryKeyPairSeed(ProductInfo productInfo)
        {
            var userName = SystemDataReader.GetUserName().DecodeBase64();
            // First() takes the lowest-sorted qualifying adapter, or the fallback id when none
            // qualifies, so it does not throw on a machine with no adapters and matches the first
            // seed GetPossibleKeyPairSeed yields.
            var hwid = SystemDataReader.GetHardwareId().First().DecodeBase64();

            // ユーザー・ハードウェアID・製品名・バージョンのハッシュ
            var hashedProductName = Utilities.ToUtf8Bytes(productInfo.Name).GetSha256();
            var version = new Version(productInfo.Version).ToString(3);
            var hashedProductVersion = Utilities.ToUtf8Bytes(version).GetSha256();

            return GetKeyPairSeed(userName, hwid, hashedProductName, hashedProductVersion);
        }

        // ****************************************************************
        // メソッド
        // ****************************************************************

        /// <summary>
        /// ライセンス認証要求正規化のためのキーシード生成。
        /// </summary>
        /// <returns></returns>
        /// <param name="userName">ユーザー名。</param>
        /// <param name="hwid">ハードウェアID。</param>
        /// <param name="hashedProductName">製品名のハッシュ。</param>
        /// <param name="hardwareId">製品バージョンのハッシュ。</param>
        public static byte[] GetKeyPairSeed(byte[] userName, byte[] hwid, byte[] hashedProductName, byte[] hardwareId)
        {
            // Each input contributes at most its first 8 bytes, so four inputs of 32 bytes or more
            // give an 8+8+8+8 = 32-byte seed; a shorter input contributes fewer bytes and shortens
            // the seed.
            var rawSeed = userName.Take(8)
                .Concat(hwid.Take(8))
                .Concat(hashedProductName.Take(8))
                .Concat(hardwareId.Take(8))
                .ToArray();
            // Only SHA-256 digests of the inputs and of the seed are logged, so log lines from
            // different runs can be compared without the seed bytes appearing in them.
            Logger.Info("Generate KeyPair. Hashed KeySeed Source A: {0}, Hashed KeySeed Source B: {1}, Hashed KeySeed Source C: {2}, Hashed KeySeed Source D: {3}, Hashed Seed: {4}",
                userName.GetSha256().EncodeBase64(),
                hwid.GetSha256().EncodeBase64(),
                hashedProductName.GetSha256().EncodeBase64(),
                hardwareId.GetSha256().EncodeBase64(),
                rawSeed.GetSha256().EncodeBase64());

            return rawSeed;
        }


        // ****************************************************************
        // コンストラクタ
        // ****************************************************************

        /// <summary>
        /// 
        /// </summary>
        /// <param name="seed"></param>
        public KeyPair(byte[] seed)
        {
            // Both keys come from SodiumWrapper.GetKeyPair for this seed; the instance keeps no
            // other state.
            var (publicKey, privateKey) = SodiumWrapper.GetKeyPair(seed);
            PublicKey = publicKey;
            PrivateKey = privateKey;
        }

        // ****************************************************************
        // プロパティ
        // ****************************************************************

        /// <summary>
        /// 
        /// </summary>
        public byte[] PublicKey { get; }

        /// <summary>
        /// 
        /// </summary>
        public byte[] PrivateKey { get; }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return $"PublicKey: {PublicKey.EncodeBase64()}, PrivateKey: {PrivateKey.EncodeBase64()}";
        }
    }
}
