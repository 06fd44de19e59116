/*
 * <SCaption>read<SC/>show</SCaption>: the read part is spoken, the show part is the caption.
 * Deleting the tag keeps the read part. GetValues cuts a text into plain pieces (read and shown as
 * they are) and caption pieces.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Cydevex.RealNarrators.Tags
{
    public class TagSCaption : VoiceTag, IVoiceTagRange
    {
        /// <summary>
        /// Finds a whole tag with both parts. Singleline lets the parts span lines, and the lazy
        /// groups end each tag at its first &lt;SC/&gt; and &lt;/SCaption&gt;.
        /// </summary>
        private static readonly Regex Whole = new Regex("<SCaption>(?<read>.*?)<SC/>(?<show>.*?)</SCaption>",
            RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Reg matches either the opening marker or everything from &lt;SC/&gt; through
        /// &lt;/SCaption&gt;, so deleting its matches leaves the read part. The highlight marks
        /// only the three markers.
        /// </summary>
        public TagSCaption()
            : base("SCaption", TagType.OriginalRange, "<SCaption>|<SC/>.*?</SCaption>", "字幕 (SCaption)",
                "読みと異なる字幕を表示します", new[] { new VoiceTagValue("", "字幕") }, "<SCaption>|<SC/>|</SCaption>") { }

        public string GetText(VoiceTagValue voiceTagValue, string selectingText)
        {
            // Both parts start as the selection: "abc" becomes <SCaption>abc<SC/>abc</SCaption>.
            return "<SCaption>" + selectingText + "<SC/>" + selectingText + "</SCaption>";
        }

        public IEnumerable<Value> GetValues(StringSegment segment)
        {
            var offset = segment.Start;
            // Cutting the text at End keeps tags past the segment out, while indices stay relative
            // to the whole Text. "x<SCaption>r<SC/>s</SCaption>y" gives plain "x", then a caption
            // read as "r" and shown as "s", then plain "y".
            foreach (Match m in Whole.Matches(segment.Text.Substring(0, segment.End), segment.Start))
            {
                if (m.Index > offset) yield return Plain(new StringSegment(segment.Text, offset, m.Index - offset));
                yield return new Value(new StringSegment(segment.Text, m.Index, m.Length), m.Groups["read"].Value, m.Groups["show"].Value, true);
                offset = m.Index + m.Length;
            }
            // Text after the last tag, or the whole segment when there is no tag, becomes one
            // plain piece; an empty segment yields nothing.
            if (offset < segment.End) yield return Plain(new StringSegment(segment.Text, offset, segment.End - offset));
        }

        private static Value Plain(StringSegment s)
        {
            return new Value(s, s.SubString(), s.SubString(), false);
        }

        public class Value
        {
            /// <summary>
            /// True only for pieces cut from a whole tag.
            /// </summary>
            private readonly bool _forced;

            public Value(StringSegment stringSegment, string from, string to, bool forced)
            {
                StringSegment = stringSegment;
                From = from;
                To = to;
                _forced = forced;
            }

            public StringSegment StringSegment { get; }

            /// <summary>The text read aloud.</summary>
            public string From { get; }

            /// <summary>The caption shown.</summary>
            public string To { get; }

            public bool IsForcedCaption()
            {
                return _forced;
            }
        }
    }
}
