/*
 * One glossary entry: the text From is translated as To into Language.
 */
namespace Cydevex.RealNarrators.Translation.Dictionary
{
    public class Replacement
    {
        public string From { get; set; }

        public string To { get; set; }

        public TranslationLanguage Language { get; set; }

        public override string ToString()
        {
            return $"From: {From}, To: {To}, Language: {Language?.Code}";
        }
    }
}
