namespace Cydevex.RealNarrators.TranslationSaving
{
    using Cydevex.RealNarrators.Translation;

    /// <summary>
    /// 翻訳保存情報
    /// </summary>
    public class TranslationSavingInfo
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inputFile">入力ファイル</param>
        /// <param name="outputFile">出力ファイル</param>
        /// <param name="fromLanguage">変換元言語</param>
        /// <param name="toLanguage">変換先言語</param>
        /// <param name="translateShape">シェイプ翻訳</param>
        public TranslationSavingInfo(
            string inputFile, string outputFile, TranslationLanguage fromLanguage, TranslationLanguage toLanguage, bool translateShape)
        {
            this.InputFile = inputFile;
            this.OutputFile = outputFile;
            this.FromLanguage = fromLanguage;
            this.ToLanguage = toLanguage;
            this.TranslateShape = translateShape;
        }

        /// <summary>
        /// 入力ファイル
        /// </summary>
        public string InputFile { get; }

        /// <summary>
        /// 出力ファイル
        /// </summary>
        public string OutputFile { get; }

        /// <summary>
        /// 変換元言語
        /// </summary>
        public TranslationLanguage FromLanguage { get; }

        /// <summary>
        /// 変換先言語
        /// </summary>
        public TranslationLanguage ToLanguage { get; }

        /// <summary>
        /// シェイプ翻訳
        /// </summary>
        public bool TranslateShape { get; }
    }
}
