/*
 * Passes text through untranslated: Create returns its input as is, ignoring the target language.
 */
using Cydevex.RealNarrators.Translation.Azure;

namespace Cydevex.RealNarrators.Translation
{
    public class EmptyTranslationSourceFactory : IAzureTranslationSourceFactory
    {
        public string Create(string text, TranslationLanguage toLang)
        {
            return text;
        }
    }
}
