/*
 * One element of the translate response list, pairing the detected source language with its
 * translations; ToString joins the translations via ToLines for trace logging.
 */
using Cydevex.RealNarrators.Extensions;
using System.Collections.Generic;

namespace Cydevex.RealNarrators.Translation.Azure.Api
{
    /// <summary>
    /// textの翻訳結果
    /// </summary>
    public class TranslateResult
    {
        public DetectedLanguage detectedLanguage { get; set; }
        public List<Translate> translations { get; set; }
        

        public override string ToString()
        {
            return $"{nameof(detectedLanguage)}: {detectedLanguage}, {nameof(translations)}: {translations.ToLines()}";
        }
    }
}
