/*
 * Splits a segment at every regex match and returns the parts between matches as segments over the
 * same Text. The matched separators are dropped. An empty part is returned between matches that
 * touch, or when a match sits at the start. A part after the last match is returned only if it is
 * not empty.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Cydevex.RealNarrators
{
    public static class StringSegmentExtension
    {
        public static IEnumerable<StringSegment> Split(this StringSegment stringSegment, Regex regex)
        {
            var offset = stringSegment.Start;
            var match = regex.Match(stringSegment.Text, stringSegment.Start, stringSegment.Length);
            while (match.Success)
            {
                // For example, "a--b" with "-" gives "a", then "" between the two dashes, then "b"
                // from the trailing check.
                yield return new StringSegment(stringSegment.Text, offset, match.Index - offset);
                offset = match.Index + match.Length;
                match = match.NextMatch();
            }
            if (offset < stringSegment.End)
            {
                yield return new StringSegment(stringSegment.Text, offset, stringSegment.End - offset);
            }
        }
    }
}
