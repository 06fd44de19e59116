/*
 * Reads a tag's number from the "value" group of its first or last match in a text.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace Cydevex.RealNarrators.Tags
{
    public static class VoiceTagIntExtensions
    {
        /// <summary>
        /// The number in the "value" group of a tag match, e.g. 3 for "&lt;VS3&gt;".
        /// </summary>
        public static int GetIntValue(this Match match)
        {
            // Invariant parse with an optional sign: "-2" gives -2; anything else that is not
            // digits throws.
            return int.Parse(match.Groups["value"].Value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        public static int? GetFirstValue(this IVoiceTag tag, string text)
        {
            var m = tag.Reg.Match(text);
            // Null, not zero, when the text has no such tag.
            return m.Success ? m.GetIntValue() : (int?)null;
        }

        public static int? GetLastValue(this IVoiceTag tag, string text)
        {
            var m = tag.ReverseReg.Match(text);
            return m.Success ? m.GetIntValue() : (int?)null;
        }
    }
}
