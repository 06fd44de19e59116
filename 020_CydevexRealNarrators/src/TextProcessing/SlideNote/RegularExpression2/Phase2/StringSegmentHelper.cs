/*
 * Cuts a segment into non-empty pieces at zero-width positions found by one of two regexes;
 * Singleline lets line breaks count toward the 200-character lookbehind.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Extensions;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase2
{
    internal static class StringSegmentHelper
    {
        private static readonly Regex Normal = new Regex(@"(?<length>(?<=.{200}))", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// Also matches the empty position after a line break when a non-break character follows,
        /// e.g. between "\n" and "b" in "a\r\nb".
        /// </summary>
        private static readonly Regex NewLine = new Regex(@"(?<newLine>(?<=[\r\n])(?=[^\r\n]))|(?<length>(?<=.{200}))", RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline);

        public static StringSegment[] SplitNormal(StringSegment segment) => segment.Split(Normal).Where(x => x.Length > 0).ToArray();
        public static StringSegment[] SplitNewLine(StringSegment segment) => segment.Split(NewLine).Where(x => x.Length > 0).ToArray();
    }
}
