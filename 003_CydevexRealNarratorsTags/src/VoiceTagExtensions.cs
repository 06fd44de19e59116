/*
 * Helpers that write a tag as text and find, test, replace or delete its matches using the tag's
 * Reg pattern.
 */
using System.Text.RegularExpressions;

namespace Cydevex.RealNarrators.Tags
{
    public static class VoiceTagExtensions
    {
        public static string GetText(this IVoiceTag tag, VoiceTagValue voiceTagValue)
        {
            // With TagString "VS" and Value 3 this gives "<VS3>".
            return "<" + tag.TagString + voiceTagValue.Value + ">";
        }

        /// <summary>
        /// Searches only the span of length characters beginning at start.
        /// </summary>
        public static Match Match(this IVoiceTag tag, string text, int start, int length)
        {
            return tag.Reg.Match(text, start, length);
        }

        public static Match Match(this IVoiceTag tag, string text)
        {
            return tag.Reg.Match(text);
        }

        public static bool IsMatch(this IVoiceTag tag, string text)
        {
            return tag.Reg.IsMatch(text);
        }

        public static string ReplaceAll(this IVoiceTag tag, string text, string replace)
        {
            return tag.Reg.Replace(text, replace);
        }

        public static string DeleteAll(this IVoiceTag tag, string text)
        {
            // Removes every Reg match, keeping the surrounding text.
            return tag.ReplaceAll(text, "");
        }
    }
}
