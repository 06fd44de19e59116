/*
 * Maps each ActivationResponseValidationResult to Japanese text for the user: GetDescription gives
 * a full message, often with a second line telling the user what to check, and GetSummary gives a
 * short label. Both switch over the same cases in the same order, so a new enum value needs a case
 * in each; otherwise it falls to the default "unknown cause" text. Several failure kinds share one
 * text, so the user cannot tell them apart from the message alone.
 */
namespace Cydevex.RealNarrators.Activation
{
    public static class ActivationResponseValidationResultExtensions
    {
        /// <summary>
        /// Returns the long message for a result; verbatim strings keep their embedded line break,
        /// so each message after the first line shows as a second line.
        /// </summary>
        public static string GetDescription(this ActivationResponseValidationResult self)
        {
            switch (self)
            {
                // InProgress is the service's "no verdict yet" value, so this text only shows if a
                // caller displays a result before the check is done.
                case ActivationResponseValidationResult.InProgress:
                    return
                        "ユーザー認証処理が終わっていません。";
                case ActivationResponseValidationResult.Ok:
                    return
                        "ユーザー認証に成功しました。";
                case ActivationResponseValidationResult.Ng:
                    return
                        @"ユーザー認証に失敗しました。
ユーザー認証情報が正しく入力できているか確認してください。";
                // Key derivation and decryption failures share one message, both reported as a
                // failure to analyse the activation data.
                case ActivationResponseValidationResult.SharedKeyGenerationFailed:
                    return
                        @"ユーザー認証情報の解析に失敗しました。
ユーザー認証情報が正しいか確認してください。";
                case ActivationResponseValidationResult.DecryptFailed:
                    return
                        @"ユーザー認証情報の解析に失敗しました。
ユーザー認証情報が正しいか確認してください。";
                // The four empty-field results share one "data is damaged" message; the exact
                // missing field is only in the log written by ActivationService.
                case ActivationResponseValidationResult.DataValidationEmptyResponse:
                    return
                        @"ユーザー認証情報が破損しています。
ユーザー認証情報が正しく入力できているか確認してください。";
                case ActivationResponseValidationResult.DataValidationEmptyPublicKey:
                    return
                        @"ユーザー認証情報が破損しています。
ユーザー認証情報が正しく入力できているか確認してください。";
                case ActivationResponseValidationResult.DataValidationEmptyNonce:
                    return
                        @"ユーザー認証情報が破損しています。
ユーザー認証情報が正しく入力できているか確認してください。";
                case ActivationResponseValidationResult.DataValidationEmptyData:
                    return
                        @"ユーザー認証情報が破損しています。
ユーザー認証情報が正しく入力できているか確認してください。";
                case ActivationResponseValidationResult.LocalDataValidationInvalidDate:
                    return
                        @"システムに保存されたユーザー認証情報が有効ではありません。
システムに変更が加えられた場合、再度認証を行ってください。";
                case ActivationResponseValidationResult.DataValidationError:
                    return
                        @"ユーザー認証情報の検証中にエラーが発生しました。
ユーザー認証情報が条件を満たしているか確認してください。";
                case ActivationResponseValidationResult.DataValidationTrialOddSystemClock:
                    return
                        @"ユーザー認証情報の検証に失敗しました。
ユーザー認証情報が正しく入力できているか確認してください。";
                // Trial-ended has no second line, since there is no input for the user to check.
                case ActivationResponseValidationResult.DataValidationTrialEnd:
                    return
                        @"評価版の試用期間が終了しています。";
                case ActivationResponseValidationResult.DataValidationOnlineClockUnMatch:
                    return
                        @"オンラインユーザー認証情報が有効ではありません。
ユーザー認証情報が正しく入力できているか確認してください。";
                case ActivationResponseValidationResult.DataValidationOfflineClockUnMatch:
                    return
                        @"オフラインユーザー認証情報が有効ではありません。
ユーザー認証情報が正しく入力できているか確認してください。";
                case ActivationResponseValidationResult.LocalReadingError:
                    return
                        "システムからユーザー認証情報の読み込み中にエラーが発生しました。";
                case ActivationResponseValidationResult.LocalNoData:
                    return
                        "システムにユーザー認証情報が存在しません。";
                case ActivationResponseValidationResult.OnlineConnectionError:
                    return
                        @"ユーザー認証サーバーに接続することができませんでした。
ネットワークの設定を確認してください。";
                case ActivationResponseValidationResult.OfflineParseError:
                    return
                        @"オフライン認証情報の解析に失敗しました。
オフライン認証情報が正しく入力できているか確認してください。";
                // SaveFailed points the user to missing permissions, because it is returned when
                // writing the accepted reply to local storage throws.
                case ActivationResponseValidationResult.SaveFailed:
                    return
                        @"ユーザー認証情報を保存することができませんでした。
ユーザーに必要な権限が付与されていません。";
                // Any value without a case, including new enum members, gets the generic failure
                // text.
                default:
                    return
                        @"ユーザー認証に失敗しました。
原因を判別することができませんでした。";
            }
        }

        /// <summary>
        /// Returns a short label per result, suited to titles or status lines; it follows the same
        /// grouping as GetDescription.
        /// </summary>
        public static string GetSummary(this ActivationResponseValidationResult self)
        {
            switch (self)
            {
                case ActivationResponseValidationResult.InProgress:
                    return
                        "ユーザー認証処理中";
                case ActivationResponseValidationResult.Ok:
                    return
                        "ユーザー認証成功";
                case ActivationResponseValidationResult.Ng:
                    return
                        "ユーザー認証失敗";
                case ActivationResponseValidationResult.SharedKeyGenerationFailed:
                    return
                        "ユーザー認証情報解析失敗";
                case ActivationResponseValidationResult.DecryptFailed:
                    return
                        "ユーザー認証情報解析失敗";
                case ActivationResponseValidationResult.DataValidationEmptyResponse:
                    return
                        "ユーザー認証情報破損";
                case ActivationResponseValidationResult.DataValidationEmptyPublicKey:
                    return
                        "ユーザー認証情報破損";
                case ActivationResponseValidationResult.DataValidationEmptyNonce:
                    return
                        "ユーザー認証情報破損";
                case ActivationResponseValidationResult.DataValidationEmptyData:
                    return
                        "ユーザー認証情報破損";
                case ActivationResponseValidationResult.LocalDataValidationInvalidDate:
                    return
                        "システムユーザー認証情報無効";
                case ActivationResponseValidationResult.DataValidationError:
                    return
                        "ユーザー認証情報検証エラー";
                case ActivationResponseValidationResult.DataValidationTrialOddSystemClock:
                    return
                        "ユーザー認証情報検証失敗";
                case ActivationResponseValidationResult.DataValidationTrialEnd:
                    return
                        "評価版試用期間終了";
                case ActivationResponseValidationResult.DataValidationOnlineClockUnMatch:
                    return
                        "オンラインユーザー認証情報無効";
                case ActivationResponseValidationResult.DataValidationOfflineClockUnMatch:
                    return
                        "オフラインユーザー認証情報無効";
                case ActivationResponseValidationResult.LocalReadingError:
                    return
                        "システムユーザー認証情報読み込み中エラー";
                case ActivationResponseValidationResult.LocalNoData:
                    return
                        "システムユーザー認証情報なし";
                case ActivationResponseValidationResult.OnlineConnectionError:
                    return
                        "ユーザー認証サーバー接続失敗";
                case ActivationResponseValidationResult.OfflineParseError:
                    return
                        "オフライン認証情報解析失敗";
                case ActivationResponseValidationResult.SaveFailed:
                    return
                        "ユーザー認証情報保存失敗";
                // Unmatched values get the generic "failure, cause unknown" label.
                default:
                    return
                        "ユーザー認証失敗-原因不明";
            }
        }
    }
}
