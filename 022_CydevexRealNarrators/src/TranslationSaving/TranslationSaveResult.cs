namespace Cydevex.RealNarrators.TranslationSaving
{
    /// <summary>
    /// 翻訳保存結果
    /// </summary>
    public enum TranslationSaveResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Ok,

        /// <summary>
        /// キャンセル
        /// </summary>
        Cancel,

        /// <summary>
        /// 失敗
        /// </summary>
        Error,

        /// <summary>
        /// 成功 (the appendix tool's name for Ok)
        /// </summary>
        Success = Ok,
    }
}
