/*
 * Keeps the user's own translator key encrypted (KeyEncryption with the settings' PassSource and
 * IvSource) in the file PathSource (relative paths are under the roaming folder).
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using NLog;

namespace Cydevex.RealNarrators.Translation.Azure
{
    /// <summary>
    /// The file holds the Base64 text of the encrypted UTF-8 key.
    /// </summary>
    public static class KeyStorage
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Overwrites any existing file; unlike ReadKey, exceptions from encryption or file writing
        /// reach the caller.
        /// </summary>
        public static void WriteKey(string key, IAzureSettings settings)
        {
            var data = KeyEncryption.Encrypt(Encoding.UTF8.GetBytes(key),
                KeyEncryption.GetPass(settings.PassSource).ToArray(), KeyEncryption.GetIv(settings.IvSource).ToArray());
            File.WriteAllText(GetPath(settings.PathSource), Convert.ToBase64String(data));
        }

        /// <summary>
        /// Returns "" both when there is no file and when reading, Base64 decoding or decryption
        /// fails; only failures are logged, and callers treat "" as no key.
        /// </summary>
        public static string ReadKey(IAzureSettings settings)
        {
            try
            {
                var path = GetPath(settings.PathSource);
                if (!File.Exists(path))
                {
                    return "";
                }
                var data = Convert.FromBase64String(File.ReadAllText(path));
                return Encoding.UTF8.GetString(KeyEncryption.Decrypt(data,
                    KeyEncryption.GetPass(settings.PassSource).ToArray(), KeyEncryption.GetIv(settings.IvSource).ToArray()));
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return "";
            }
        }

        /// <summary>
        /// Takes the path source directly instead of the settings; File.Delete does not throw when
        /// the file does not exist.
        /// </summary>
        public static void DeleteKey(string pathSource)
        {
            File.Delete(GetPath(pathSource));
        }

        private static string GetPath(string pathSource)
        {
            // Path.Combine keeps an absolute pathSource as it is, so only relative paths land
            // under the roaming folder.
            return Path.Combine(DirectoryService.RoamingDirectory.FullName, pathSource);
        }
    }
}
