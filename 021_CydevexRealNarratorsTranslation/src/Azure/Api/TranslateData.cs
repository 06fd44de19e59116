/*
 * Request item for one input string; CreateRestRequest wraps each text in one of these and
 * serializes the list as the body.
 */
namespace Cydevex.RealNarrators.Translation.Azure.Api
{
    /// <summary>
    /// 翻訳するデータを保持します。
    /// </summary>
    internal class TranslateData
    {
        /// <summary>
        /// 翻訳テキストを指定します。
        /// </summary>
        public string Text { get; set; }

        public override string ToString()
        {
            return $"Text: {Text}";
        }
    }
}
