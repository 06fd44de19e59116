namespace Cydevex.RealNarrators.IO
{
    /// <summary>
    /// 検索対象とするディレクトリ
    /// </summary>
    public enum FileSourceType
    {
        /// <summary>
        /// 実行ファイルフォルダ
        /// </summary>
        [EnumDisplayName("実行ファイルフォルダ")]
        AppDir,

        /// <summary>
        /// AppData-Roamingフォルダ
        /// </summary>
        [EnumDisplayName("AppData-Roamingフォルダ")]
        RoamingDir,

        /// <summary>
        /// AppData-Localフォルダ
        /// </summary>
        [EnumDisplayName("AppData-Localフォルダ")]
        LocalDir,

        /// <summary>
        /// 絶対パス
        /// </summary>
        [EnumDisplayName("絶対パス")]
        AbsoluteDir,
    }
}
