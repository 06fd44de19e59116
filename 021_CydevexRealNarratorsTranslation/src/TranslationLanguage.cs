/*
 * A language that the translator offers (code, English name and native name). Equal by Code;
 * AutoDetect has an empty Code, so a translate request leaves out "from".
 */
using System;

namespace Cydevex.RealNarrators.Translation
{
    public class TranslationLanguage : IEquatable<TranslationLanguage>
    {
        /// <summary>
        /// One shared instance: FromCode returns this same object for a null or empty code, so both
        /// reference checks and Equals hold for it.
        /// </summary>
        public static TranslationLanguage AutoDetect { get; } = new TranslationLanguage() { Code = "", Name = "自動検出", NativeName = "自動検出" };

        public string Code { get; set; }

        public string Name { get; set; }

        public string NativeName { get; set; }

        public static TranslationLanguage FromCode(string code)
        {
            // A code given alone fills all three names, e.g. FromCode("ja") has Code, Name and
            // NativeName "ja", and ToString gives "ja".
            return string.IsNullOrEmpty(code) ? AutoDetect : new TranslationLanguage() { Code = code, Name = code, NativeName = code };
        }

        public bool Is(string s)
        {
            // Matches the code or Name ignoring case, never NativeName; null or empty input gives
            // false, even against AutoDetect.
            return !string.IsNullOrEmpty(s)
                && (string.Equals(Code, s, StringComparison.OrdinalIgnoreCase) || string.Equals(Name, s, StringComparison.OrdinalIgnoreCase));
        }

        public bool Equals(TranslationLanguage other)
        {
            // A null Code counts as empty, so such a language equals AutoDetect; GetHashCode
            // applies the same case-insensitive rule, so dictionaries and sets agree with Equals.
            return other != null && string.Equals(Code ?? "", other.Code ?? "", StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TranslationLanguage);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Code ?? "");
        }

        public override string ToString()
        {
            // An empty Name is returned as is; only a null Name falls through to Code.
            return string.IsNullOrEmpty(NativeName) ? Name ?? Code : NativeName;
        }
    }
}
