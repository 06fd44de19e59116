/*
 * Builds the product name and a multi-line summary of options. Both are fixed to the PremiumPlus
 * option, and only the translation flag read from TranslationModule varies.
 */
using Cydevex.RealNarrators.Translation;
using Cydevex.RealNarrators.Voices.Hitachi;
using System.Runtime.CompilerServices;

namespace Cydevex.RealNarrators.Shared
{
    internal static class CompileConstans
    {
        /// <summary>
        /// NoInlining and NoOptimization make the JIT keep this as a separate, unoptimized method
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        public static string GetName()
        {
            // Adds a suffix, which starts with a space, only when translation is enabled.
            var translationOption = TranslationModule.EnableTranslation ? " 翻訳オプション" : "";
            var devTouch = "";
            return @"RealNarrators3 " + CompileOption.PremiumPlus.ToString() + translationOption + devTouch;
        }

        public static string GetOptions()
        {
            // Lines are separated by CRLF, and the last line ends with a space instead.
            return
                $"Option: {CompileOption.PremiumPlus}\r\n" +
                $"IsTrial: {false}\r\n" +
                $"V4VoiceOption: {HitachiVoiceModule.HitachiV4VoiceOption.Use2}\r\n" +
                $"V3VoiceOption: {HitachiVoiceModule.HitachiV3VoiceOption.Use10}\r\n" +
                $"EnableAudioSave: {true}\r\n" +
                $"EnablePpsxSave: {true}\r\n" +
                $"EnableVideoSave: {true}\r\n" +
                $"{nameof(TranslationModule.EnableTranslation)}: {TranslationModule.EnableTranslation} ";
        }
    }
}
