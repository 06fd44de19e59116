/*
 * Checks and stores activation: a reply comes from the local store, the online service or pasted
 * offline text, is checked for empty fields, then for each key pair possible for the product a
 * shared key is derived from the server's public key, Data is decrypted with the Nonce, and a
 * validator checks the decrypted timestamp. The first key pair that passes all three steps wins;
 * online and offline replies are then written to the local store. InProgress serves as the
 * "continue" value between steps, and each step turns its exceptions into a result code instead of
 * throwing. The two static config properties are shared by every call.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using Cydevex.RealNarrators.Activation.IO;
using Cydevex.RealNarrators.Activation.Online;
using Cydevex.RealNarrators.Activation.Request;
using Cydevex.RealNarrators.Keys;
using Cydevex.RealNarrators.Keys.SodiumCore;
using Cydevex.RealNarrators.Keys.Utility;
using NLog;

namespace Cydevex.RealNarrators.Activation
{
    /// <summary>
    ///     認証情報送受信モジュールとほかモジュールとの間に入る層。
    /// </summary>
    public static class ActivationService
    {
        private static readonly ILogger Logger = LogManager.GetCurrentClassLogger();


        /// <summary>
        ///     オンライン認証のための必要情報。
        /// </summary>
        public static OnlineActivationConfig OnlineActivationConfig { get; set; } = new OnlineActivationConfig();


        /// <summary>
        ///     ローカルに保存してある認証データの保存場所情報。
        /// </summary>
        public static RegistryIoConfig RegistryIoConfig { get; set; } = new RegistryIoConfig();


        /// <summary>
        /// Checks the stored reply without contacting the server; only the Local validator is used,
        /// so it accepts any stored timestamp whose local date is not later than today's date.
        /// </summary>
        public static ActivationResponseValidationResult IsActivated(ProductInfo productInfo)
        {
            ActivationResponse savedResponse;
            try
            {
                // A read exception becomes LocalReadingError, while a null result means nothing is
                // stored and becomes LocalNoData.
                savedResponse = ActivationRegistryIo.Read(RegistryIoConfig);
            }
            catch (Exception e)
            {
                Logger.Error(e, "saved activation info read error.");
                Logger.Info("システムから認証情報を読みだす際にエラーが発生しました。");
                return ActivationResponseValidationResult.LocalReadingError;
            }

            if (savedResponse == null)
            {
                Logger.Debug("saved response == null");
                Logger.Info("システムに認証情報が保存されていません。");
                return ActivationResponseValidationResult.LocalNoData;
            }

            Logger.Info("システムから認証情報を取得しました。");


            // Any result other than InProgress names the first empty field and ends the check
            // before any decoding.
            var invalid = IsResponseDataInvalid(savedResponse);
            if (invalid != ActivationResponseValidationResult.InProgress)
            {
                return invalid;
            }


            try
            {
                var validator = GetLocalValidator();

                // A failing key pair does not end the loop; only when every pair fails, or an
                // exception escapes the loop, does the method fall through to Ng.
                foreach (var pair in KeyPair.GetPossibleKeyPairs(productInfo))
                {
                    // keyResult is SharedKeyGenerationFailed or DecryptFailed on failure, but
                    // these codes are dropped here and the caller only sees Ng.
                    var (keyResult, sharedKey) = GetSharedKey(savedResponse, pair);
                    if (keyResult != ActivationResponseValidationResult.InProgress)
                    {
                        continue;
                    }

                    var (cryptoResult, decrypted) = Decrypt(savedResponse, sharedKey);
                    if (cryptoResult != ActivationResponseValidationResult.InProgress)
                    {
                        continue;
                    }

                    if (validator(decrypted) != ActivationResponseValidationResult.Ok)
                    {
                        continue;
                    }

                    Logger.Info("システムから取得した認証情報の検証に成功しました。");
                    return ActivationResponseValidationResult.Ok;
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "saved activation response validation error.");
                Logger.Info("システムから取得した認証情報の検証中にエラーが発生しました。");
            }


            // Reached both when no key pair passes and after a logged exception, so both cases
            // return Ng.
            Logger.Info("システムから取得した認証情報の検証に失敗しました。");
            return ActivationResponseValidationResult.Ng;
        }

        /// <summary>
        /// Sends the request to the server through OnlineActivator, checks the reply with the
        /// Online validator and stores it once a key pair passes; any exception from the call is
        /// reported as OnlineConnectionError.
        /// </summary>
        public static ActivationResponseValidationResult OnlineActivate(ActivationRequest request,
            ProductInfo productInfo)
        {
            ActivationResponse response;
            try
            {
                response = OnlineActivator.Activate(request, OnlineActivationConfig);
            }
            catch (Exception e)
            {
                Logger.Error(e, "online activation error.");
                return ActivationResponseValidationResult.OnlineConnectionError;
            }

            var invalid = IsResponseDataInvalid(response);
            if (invalid != ActivationResponseValidationResult.InProgress)
            {
                return invalid;
            }


            try
            {
                // The Online validator demands the decrypted timestamp's local date equal today's
                // local date, so a reply is only accepted on the day it was issued.
                var validator = new ActivationResponseValidator(Online);

                foreach (var pair in KeyPair.GetPossibleKeyPairs(productInfo))
                {
                    var (keyResult, sharedKey) = GetSharedKey(response, pair);
                    if (keyResult != ActivationResponseValidationResult.InProgress)
                    {
                        continue;
                    }

                    var (cryptoResult, decrypted) = Decrypt(response, sharedKey);
                    if (cryptoResult != ActivationResponseValidationResult.InProgress)
                    {
                        continue;
                    }

                    if (validator(decrypted) != ActivationResponseValidationResult.Ok)
                    {
                        continue;
                    }

                    // The write has its own try so that a storage failure returns SaveFailed
                    // instead of being swallowed by the outer catch and turned into Ng.
                    try
                    {
                        Logger.Info("システムから取得した認証情報の検証に成功しました。");
                        ActivationRegistryIo.Write(response, RegistryIoConfig);
                        return ActivationResponseValidationResult.Ok;
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, "online activation response write error.");
                        return ActivationResponseValidationResult.SaveFailed;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "online activation response validation error.");
            }


            // Returned when no key pair passes or when validation throws; the reply is not stored
            // in either case.
            return ActivationResponseValidationResult.Ng;
        }

        /// <summary>
        /// Does the same steps as OnlineActivate but for reply text the user supplies; text that
        /// fails to parse gives OfflineParseError, and the OffLine validator reports a date
        /// mismatch as DataValidationOfflineClockUnMatch.
        /// </summary>
        public static ActivationResponseValidationResult OfflineActivate(string responseText, ProductInfo productInfo)
        {
            ActivationResponse response;
            try
            {
                response = ActivationResponseParser.Parse(responseText);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return ActivationResponseValidationResult.OfflineParseError;
            }


            var invalid = IsResponseDataInvalid(response);
            if (invalid != ActivationResponseValidationResult.InProgress)
            {
                return invalid;
            }


            try
            {
                var validator = new ActivationResponseValidator(OffLine);

                foreach (var pair in KeyPair.GetPossibleKeyPairs(productInfo))
                {
                    var (keyResult, sharedKey) = GetSharedKey(response, pair);
                    if (keyResult != ActivationResponseValidationResult.InProgress)
                    {
                        continue;
                    }

                    var (cryptoResult, decrypted) = Decrypt(response, sharedKey);
                    if (cryptoResult != ActivationResponseValidationResult.InProgress)
                    {
                        continue;
                    }

                    if (validator(decrypted) != ActivationResponseValidationResult.Ok)
                    {
                        continue;
                    }

                    try
                    {
                        Logger.Info("システムから取得した認証情報の検証に成功しました。");
                        // The reply is stored as parsed, so the next IsActivated call re-runs key
                        // derivation and decryption on the same Base64 fields.
                        ActivationRegistryIo.Write(response, RegistryIoConfig);
                        return ActivationResponseValidationResult.Ok;
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, "online activation response write error.");
                        return ActivationResponseValidationResult.SaveFailed;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Error(e, "online activation response validation error.");
            }


            return ActivationResponseValidationResult.Ng;
        }


        /// <summary>
        /// Validator signature: takes decrypted bytes, returns Ok or a failure code; Local, Online
        /// and OffLine each fit it.
        /// </summary>
        internal delegate ActivationResponseValidationResult ActivationResponseValidator(byte[] decrypted);

        /// <summary>
        /// The attributes stop the JIT from inlining or optimising this method, so it stays a
        /// separate call that always returns the Local validator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        private static ActivationResponseValidator GetLocalValidator()
        {
            Logger.Info("製品版用のユーザー認証情報検証モジュールを使用します。");
            return new ActivationResponseValidator(Local);
        }

        [Conditional("Trial")]
        private static void IsTrial(ref bool isTrial)
        {
            isTrial = true;
        }


        /// <summary>
        /// Checks the reply and its fields in a fixed order, null reply, ServerPublicKey, Nonce,
        /// Data, and reports only the first one found empty; InProgress means all are present.
        /// </summary>
        private static ActivationResponseValidationResult IsResponseDataInvalid(ActivationResponse activationResponse)
        {
            try
            {
                if (activationResponse == null)
                {
                    Logger.Info("activationResponse is null.");
                    return ActivationResponseValidationResult.DataValidationEmptyResponse;
                }

                if (activationResponse.ServerPublicKey.IsEmpty())
                {
                    Logger.Info("activationResponse.ServerPublicKey.IsEmpty().");
                    return ActivationResponseValidationResult.DataValidationEmptyPublicKey;
                }

                if (activationResponse.Nonce.IsEmpty())
                {
                    Logger.Info("activationResponse.Nonce.IsEmpty().");
                    return ActivationResponseValidationResult.DataValidationEmptyNonce;
                }

                if (activationResponse.Data.IsEmpty())
                {
                    Logger.Info("activationResponse.Data.IsEmpty().");
                    return ActivationResponseValidationResult.DataValidationEmptyData;
                }

                return ActivationResponseValidationResult.InProgress;
            }
            catch (Exception e)
            {
                // An exception here is reported as an empty response, the same code as a null
                // reply.
                Logger.Error(e, "認証情報の検証に失敗しました。");
                return ActivationResponseValidationResult.DataValidationEmptyResponse;
            }
        }

        /// <summary>
        /// Decodes the server public key from Base64 and combines it with the pair's private key;
        /// on any exception the key is null and the code is SharedKeyGenerationFailed, so callers
        /// must check the code before using the key.
        /// </summary>
        private static (ActivationResponseValidationResult, byte[]) GetSharedKey(
            ActivationResponse activationResponse, KeyPair keyPair)
        {
            try
            {
                var sharedKey = SodiumWrapper.GetSharedKey(keyPair.PrivateKey,
                    Utilities.DecodeBase64(activationResponse.ServerPublicKey));
                return (ActivationResponseValidationResult.InProgress, sharedKey);
            }
            catch (Exception e)
            {
                Logger.Error(e, "キーの復元に失敗しました。");
                return (ActivationResponseValidationResult.SharedKeyGenerationFailed, null);
            }
        }

        /// <summary>
        /// Decodes Data and Nonce from Base64 and decrypts Data with the shared key; bad Base64, a
        /// wrong key or an exception from the decrypt call all give DecryptFailed with null bytes.
        /// </summary>
        private static (ActivationResponseValidationResult, byte[]) Decrypt(ActivationResponse activationResponse,
            byte[] sharedKey)
        {
            try
            {
                var decrypted = SodiumWrapper.Decrypt(
                    Utilities.DecodeBase64(activationResponse.Data),
                    Utilities.DecodeBase64(activationResponse.Nonce),
                    sharedKey);

                return (ActivationResponseValidationResult.InProgress, decrypted);
            }
            catch (Exception e)
            {
                Logger.Error(e, "データの復元に失敗しました。");
                return (ActivationResponseValidationResult.DecryptFailed, null);
            }
        }


        // 実際の検証処理
        private static ActivationResponseValidationResult Local(byte[] decrypted)
        {
            // The decrypted bytes must be UTF-8 decimal text of Unix seconds; text that is not a
            // number, or is out of range, throws and becomes DataValidationError.
            try
            {
                var now = DateTimeOffset.Now.LocalDateTime;

                var start = DateTimeOffset
                    .FromUnixTimeSeconds(long.Parse(Encoding.UTF8.GetString(decrypted)))
                    .LocalDateTime;

                Logger.Info(
                    $"Now={now}, ActivateDate={start}, daysElapsed={(now.Date - start.Date).TotalDays}");


                // 認証された時間がシステムクロック設定以前であれば不正とみなす。
                if (now.Date < start.Date)
                {
                    return ActivationResponseValidationResult.LocalDataValidationInvalidDate;
                }

                return ActivationResponseValidationResult.Ok;
            }
            catch (Exception e)
            {
                Logger.Error(e, "SavedResponseDataValidator validation error.");
                return ActivationResponseValidationResult.DataValidationError;
            }
        }

        private static ActivationResponseValidationResult LocalTrial(byte[] decrypted)
        {
            try
            {
                var now = DateTimeOffset.Now.LocalDateTime;

                var start = DateTimeOffset
                    .FromUnixTimeSeconds(long.Parse(Encoding.UTF8.GetString(decrypted)))
                    .LocalDateTime;

                var daysElapsed = (now.Date - start.Date).TotalDays;
                Logger.Info(
                    $"Now={now}, ActivateDate={start}, daysElapsed={daysElapsed}");


                // 認証された時間がシステムクロック設定以前であれば不正とみなす。
                if (daysElapsed < 0)
                {
                    Logger.Info(
                        $"daysElapsed={daysElapsed} < 0");

                    return ActivationResponseValidationResult.DataValidationTrialOddSystemClock;
                }


                // 試用期間(60日間)終了処理
                if (daysElapsed > 60)
                {
                    Logger.Info(
                        $"daysElapsed={daysElapsed} > {60}");
                    return ActivationResponseValidationResult.DataValidationTrialEnd;
                }

                return ActivationResponseValidationResult.Ok;
            }
            catch (Exception e)
            {
                Logger.Error(e, "TrialSavedResponseDataValidator validation error.");
                return ActivationResponseValidationResult.DataValidationError;
            }
        }

        private static ActivationResponseValidationResult Online(byte[] decrypted)
        {
            try
            {
                var start = DateTimeOffset
                    .FromUnixTimeSeconds(long.Parse(Encoding.UTF8.GetString(decrypted)))
                    .LocalDateTime;


                // Both sides are reduced to local dates, so a stamp issued shortly before local
                // midnight and checked shortly after it falls on different dates and fails.
                if (start.Date != DateTime.Now.Date)
                {
                    return ActivationResponseValidationResult.DataValidationOnlineClockUnMatch;
                }

                return ActivationResponseValidationResult.Ok;
            }
            catch (Exception e)
            {
                Logger.Error(e, "OnlineResponseDataValidator validation error.");
                return ActivationResponseValidationResult.DataValidationError;
            }
        }

        private static ActivationResponseValidationResult OffLine(byte[] decrypted)
        {
            try
            {
                var start = DateTimeOffset
                    .FromUnixTimeSeconds(long.Parse(Encoding.UTF8.GetString(decrypted)))
                    .LocalDateTime;


                // Same same-day rule as Online, but with the offline mismatch code so the user
                // sees the offline message.
                if (start.Date != DateTime.Now.Date)
                {
                    return ActivationResponseValidationResult.DataValidationOfflineClockUnMatch;
                }

                return ActivationResponseValidationResult.Ok;
            }
            catch (Exception e)
            {
                Logger.Error(e, "OfflineResponseDataValidator validation error.");
                return ActivationResponseValidationResult.DataValidationError;
            }
        }
    }
}
