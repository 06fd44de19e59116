/*
 * Sends a translation, made up of source text, result text and language, to handlers of the static
 * Input event with a null sender. The translation editor behavior is one handler and inserts only
 * To.
 */
using System;
using Cydevex.RealNarrators.Translation;

namespace Cydevex.RealNarrators.Services
{
    internal static class EditTranslationMessageService
    {
        public static event EventHandler<TranslationInputEventArgs> Input;

        public static void Raise(string from, string to, TranslationLanguage lang)
        {
            OnInput(new TranslationInputEventArgs(from,to,lang));
        }

        private static void OnInput(TranslationInputEventArgs e)
        {
            Input?.Invoke(null, e);
        }
    }

    public class TranslationInputEventArgs
    {
        public string From { get; }
        public string To { get; }
        public TranslationLanguage Language { get; }

        public TranslationInputEventArgs(string from,string to,TranslationLanguage language)
        {
            From = @from;
            To = to;
            Language = language;
        }

        /// <summary>
        /// The receiving behavior's trace log uses this string, which shows all three values.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(From)}: {From}, {nameof(To)}: {To}, {nameof(Language)}: {Language}";
        }
    }
}
