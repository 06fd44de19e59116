/*
 * Adds extension methods that choose between direct and two-step translation based on the Azure
 * settings, and holds module-wide values. When TwoStepTranslation is set, text goes through the
 * language given by MidLanguageCode on its way to the target. The overload without a source
 * language takes it from FromLanguageCode. TranslationModule's static constructor registers the
 * code-page encodings.
 */
using System;
using CsvHelper;
using System.Text;

namespace Cydevex.RealNarrators.Translation
{
    public static class TranslatorExtension
    {
        /// <summary>
        /// For example, with TwoStepTranslation on and MidLanguageCode "en", Japanese to French
        /// translates Japanese to English, then English to French.
        /// </summary>
        public static System.Threading.Tasks.Task<string> TranslateAutoAsync(this ITranslator translator, string text, TranslationLanguage from, TranslationLanguage to, Azure.IAzureSettings azureSettings)
        {
            return azureSettings.TwoStepTranslation ?
                translator.Translate2StepAsync(text, from, TranslationLanguage.FromCode(azureSettings.MidLanguageCode), to) :
                translator.TranslateAsync(text, from, to);
        }

        public static System.Threading.Tasks.Task<string> TranslateAutoAsync(this ITranslator translator, string text, TranslationLanguage to, Azure.IAzureSettings azureSettings)
        {
            return azureSettings.TwoStepTranslation ?
                translator.Translate2StepAsync(text, TranslationLanguage.FromCode(azureSettings.FromLanguageCode), TranslationLanguage.FromCode(azureSettings.MidLanguageCode), to) :
                translator.TranslateAsync(text, TranslationLanguage.FromCode(azureSettings.FromLanguageCode), to);
        }
    }

    internal static class TranslationModule
    {
        public const string Guid = "{3D14F781-935B-4608-8278-F82F32355C36}";

        /// <summary>
        /// This is a public, mutable static field, so any caller can change it and the change
        /// affects the whole process.
        /// </summary>
        public static bool EnableTranslation = true;

        /// <summary>
        /// This runs once, before the first static field or method of the class is used. Reading
        /// the const Guid is compiled in as a literal and does not trigger it.
        /// </summary>
        static TranslationModule()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }
    }
}
