/*
 * The translator used when translation is switched off: it hands the text back unchanged.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Translation.Empty
{
    public class EmptyTranslator : ITranslator
    {
        /// <summary>
        /// Subscribing keeps no handler; with no state to change, no notice is ever due.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        /// <summary>
        /// The key and both languages are ignored, and a null text comes back as null, in a task
        /// that is already completed.
        /// </summary>
        public Task<string> TranslateAsync(string text, TranslationLanguage fromLang, TranslationLanguage toLang, string key)
        {
            return Task.FromResult(text);
        }

        public Task<string> TranslateAsync(string text, TranslationLanguage fromLang, TranslationLanguage toLang)
        {
            return Task.FromResult(text);
        }

        /// <summary>
        /// Even with a middle language no second step runs, so the result is the very string passed
        /// in.
        /// </summary>
        public Task<string> Translate2StepAsync(string text, TranslationLanguage fromLang, TranslationLanguage middle, TranslationLanguage toLang)
        {
            return Task.FromResult(text);
        }
    }
}
