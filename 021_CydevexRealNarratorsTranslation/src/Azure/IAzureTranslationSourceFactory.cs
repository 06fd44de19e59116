namespace Cydevex.RealNarrators.Translation.Azure
{
    /// <summary>
    /// 翻訳エンジンのURLを作成する。
    /// </summary>
    public interface IAzureTranslationSourceFactory
    {
        /// <summary>
        /// 指定された翻訳後語言コードを含んだ翻訳エンジンのURLを作成する。
        /// </summary>
        /// <param name="text"></param>
        /// <param name="toLang"></param>
        /// <returns></returns>
        string Create(string text, TranslationLanguage toLang);
    }
}
