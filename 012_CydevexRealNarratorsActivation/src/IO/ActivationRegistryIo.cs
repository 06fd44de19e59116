/*
 * Stores the three parts of an ActivationResponse as string values under a per-user registry key,
 * and reads or removes them again. These parts are the server public key, the nonce and the data.
 * Each operation builds the key path from RegistryIoConfig.SubKeyName and looks up values by the
 * config's value names, so write, read and delete reach the same values only when they are given
 * equal configs. Exceptions are logged and then rethrown. A key that cannot be opened is logged as
 * an error and reported by returning null or false.
 */
using System;
using Microsoft.Win32;
using NLog;
using Cydevex.RealNarrators.Framework.i18n;

namespace Cydevex.RealNarrators.Activation.IO
{
    public static class ActivationRegistryIo
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();

        #region 書き込み

        public static void Write(ActivationResponse responseData, RegistryIoConfig conf)
        {
            try
            {
                // CreateSubKey creates the key, and any missing parent keys, when it does not
                // exist yet, so the first write needs no setup; existing values with the same
                // names are overwritten.
                using (var ck = Registry.CurrentUser.CreateSubKey(GetSubKeyPath(conf.SubKeyName)))
                {
                    if (ck == null)
                    {
                        Logger.Error("ユーザー認証情報の書き込みのためにレジストリを開くことができませんでした。");
                        return;
                    }
                    Logger.Debug("Write to {0}.", ck.ToString());
                    // Each value is stored as a registry string; a null property makes SetValue
                    // throw, and that exception is logged and rethrown by the catch below.
                    ck.SetValue(conf.ServerKeyValueName, responseData.ServerPublicKey, RegistryValueKind.String);
                    ck.SetValue(conf.NonceValueName, responseData.Nonce, RegistryValueKind.String);
                    ck.SetValue(conf.DataValueName, responseData.Data, RegistryValueKind.String);
                }

                Logger.Info("ユーザー認証情報の書き込みに成功しました。");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "activation regkey write error.");
                // A bare throw keeps the original stack trace, so callers see the registry
                // exception itself after it has been logged.
                throw;
            }
        }

        #endregion

        // ****************************************************************
        // 読み出し
        // ****************************************************************

        public static ActivationResponse Read(RegistryIoConfig conf)
        {
            try
            {
                // The key is opened read-only and, unlike in Write, is not created, so a user with
                // no stored activation gets null here.
                using (var ck = Registry.CurrentUser.OpenSubKey(GetSubKeyPath(conf.SubKeyName), false))
                {
                    if (ck == null)
                    {
                        Logger.Error("ユーザー認証情報の読み込みのためにレジストリを開くことができませんでした。");
                        return null;
                    }
                    Logger.Debug("Read from {0}.", ck.ToString());
                    // GetValue returns null for a missing value, so a partly written key yields an
                    // ActivationResponse with null fields instead of an error; a value stored with
                    // a non-string kind makes the cast throw.
                    var serverPublicKey = (string)ck.GetValue(conf.ServerKeyValueName);
                    var nonce = (string)ck.GetValue(conf.NonceValueName);
                    var data = (string)ck.GetValue(conf.DataValueName);

                    Logger.Info("ユーザー認証情報の読み込みに成功しました。");
                    return new ActivationResponse { ServerPublicKey = serverPublicKey, Nonce = nonce, Data = data };
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "activation regkey read error.");
                throw;
            }
        }

        #region 削除

        public static bool Delete(RegistryIoConfig conf)
        {
            try
            {
                // CreateSubKey is used here too, so a missing key is created empty rather than
                // producing the false return.
                using (var ck = Registry.CurrentUser.CreateSubKey(GetSubKeyPath(conf.SubKeyName)))
                {
                    if (ck == null)
                    {
                        Logger.Info("regkey not found..");
                        return false;
                    }

                    // DeleteValue with only a name throws when that value is absent, so a second
                    // delete fails and is rethrown; values removed before the failing call stay
                    // removed.
                    ck.DeleteValue(conf.ServerKeyValueName);
                    ck.DeleteValue(conf.NonceValueName);
                    ck.DeleteValue(conf.DataValueName);
                    Logger.Info("Activation info delete completed.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "activation regkey delete error.");
                throw;
            }
        }

        #endregion


        #region ユーティリティメソッド

        private static string GetSubKeyPath(string subKeyName)
        {
            // With the default RegistryIoConfig this gives
            // Software\Cydevex\RealNarrators3\UserReg, opened under HKEY_CURRENT_USER by every
            // caller.
            return "Software\\Cydevex\\RealNarrators3\\" + subKeyName;
        }

        #endregion
    }
}
