namespace Cydevex.RealNarrators.Activation
{

    /// <summary>
    /// 認証の結果を示す
    /// </summary>
    public enum ActivationResponseValidationResult
    {
        #region 進行中?

        /// <summary>
        /// 進行中
        /// </summary>
        InProgress,

        /// <summary>
        /// OK
        /// </summary>
        Ok,

        /// <summary>
        /// NG
        /// </summary>
        Ng,


        /// <summary>
        /// 共有キー失敗
        /// </summary>
        SharedKeyGenerationFailed,

        /// <summary>
        /// レスポンス復号失敗。
        /// </summary>
        DecryptFailed,

        #endregion

        //-----------------------------------------------------------------------
        // レスポンスデコード成功後のチェック
        // Data
        //-----------------------------------------------------------------------

        #region 新しいライセンス判定のチェックリスト

        /// <summary>
        /// 存在チェックエラー：空のレスポンス。
        /// </summary>
        DataValidationEmptyResponse,

        /// <summary>
        /// 存在チェックエラー。
        /// </summary>
        DataValidationEmptyPublicKey,

        /// <summary>
        /// 存在チェックエラー。
        /// </summary>
        DataValidationEmptyNonce,

        /// <summary>
        /// 存在チェックエラー。
        /// </summary>
        DataValidationEmptyData,

        /// <summary>
        /// オフライン版の一部。ファイルが書けないとかでロード失敗。
        /// </summary>
        LocalDataValidationInvalidDate,


        /// <summary>
        /// POST Data Error.
        /// </summary>
        DataValidationError,
        /// <summary>
        /// 体験生 検証済みだが時刻復旧失敗。
        /// </summary>
        DataValidationTrialOddSystemClock,
        /// <summary>
        /// 体験生 検証済みだが期限切れ。
        /// </summary>
        DataValidationTrialEnd,
        /// <summary>
        /// 通信タイム検証が失敗。
        /// </summary>
        DataValidationOnlineClockUnMatch,
        /// <summary>
        /// 日付列レコードにある日付と等価。
        /// </summary>
        DataValidationOfflineClockUnMatch,

        /// <summary>
        /// リソース読み込み失敗
        /// </summary>
        LocalReadingError,

        /// <summary>
        /// データ無し(Default時の表現用)
        /// </summary>
        LocalNoData,

        /// <summary>
        /// URLに接続できないなど。
        /// </summary>
        OnlineConnectionError,

        /// <summary>
        /// 結果データ保存失敗。
        /// </summary>
        SaveFailed,

        #endregion

        /// <summary>
        /// オフライン申請の際にサーバーからのデータのパース失敗。
        /// レスポンストリムのストリームのシリアライズ失敗とか。
        /// </summary>
        OfflineParseError,
    }
}
