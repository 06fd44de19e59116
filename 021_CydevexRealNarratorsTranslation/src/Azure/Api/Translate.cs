/*
 * Holds one translated text and its target language code; the lowercase names match the response's
 * JSON keys.
 */
namespace Cydevex.RealNarrators.Translation.Azure.Api
{
    /// <summary>
    /// 翻訳後のテキストと翻訳後言語
    /// </summary>
    public class Translate
    {
        public string text { get; set; }
        public string to { get; set; }

        public override string ToString()
        {
            return $"text: {text}, to: {to}";
        }
    }
}
