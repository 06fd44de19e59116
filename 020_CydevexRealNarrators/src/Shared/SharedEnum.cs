namespace Cydevex.RealNarrators.Shared
{
    /// <summary>
    /// ダイアログ内の日立エンジン用のオリジナル設定
    /// </summary>
    internal enum HitachiV3VoiceOption
    {
        None,

        /// <summary>
        /// 使用する声の数2
        /// </summary>
        Use2 = 2,

        /// <summary>
        /// 使用する声の数10
        /// </summary>
        Use10 = 10
    }

    /// <summary>
    /// ダイアログ内の日立V4エンジン用のオリジナル設定
    /// </summary>
    internal enum HitachiV4VoiceOption
    {
        None,

        /// <summary>
        /// 使用する声の数2
        /// </summary>
        Use2 = 2,
    }

    // 上から上位のモデルに付けていく番たち
    internal enum CompileOption
    {
        // 未指定
        NotSet,

        // 「さしすせ艦隊」
        PremiumPlus,
        
        // 「あいうえお艦隊」
        Premium,

        // 「は艦隊」
        Express,

        // 「る艦隊」
        Light,
    }
}
