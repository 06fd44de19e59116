/*
 * Phase 1 tokenizers. Phase1Tokenizer uses the tag patterns of Phase1TagRegex; Phase1TokenizerEx
 * those of Phase1TagRegexEx, which also take the line breaks that follow a tag. At each position
 * the first tag pattern that matches wins; otherwise one character of text is taken, and runs of
 * text are joined into one TextToken.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Cydevex.RealNarrators.Tags;

namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase1
{
    /// <summary>
    /// Every Match of the combined pattern is either a tag, told apart by its marker group, or a
    /// piece of text; Tokenize merges consecutive text matches into one token and hands each tag
    /// match to ToToken.
    /// </summary>
    public class Phase1Tokenizer : IPhase1Tokenizer
    {
        /// <summary>
        /// The whole alternation, built once per instance; ToToken reads its named groups to build
        /// each tag token.
        /// </summary>
        private readonly Regex _regex;

        /// <summary>
        /// Text() is the last alternative, so at any position every tag pattern is tried before
        /// plain text.
        /// </summary>
        public Phase1Tokenizer(TagList tagList)
            : this(string.Join("|",
                Phase1TagRegex.Bgm(), Phase1TagRegex.Chapter(), Phase1TagRegex.Translate(tagList.TagTranslate),
                Phase1TagRegex.SCaption(), Phase1TagRegex.SAnime(), Phase1TagRegex.SBookmark(), Phase1TagRegex.Text()))
        {
        }

        protected Phase1Tokenizer(string pattern)
        {
            // ExplicitCapture makes only named groups capture, and Singleline lets '.' match line
            // breaks, so a tag's pattern can reach across lines.
            _regex = new Regex(pattern, RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.Singleline);
        }

        public IEnumerable<IPhase1Token> Tokenize(StringSegment stringSegment)
        {
            // The regex runs on a string copy of the segment; match indices count from its start,
            // and SubStringSegment maps them back into the segment.
            var text = stringSegment.SubString();
            // -1 means no text run is open; otherwise it is the index where the open run began.
            var textStart = -1;

            foreach (Match m in _regex.Matches(text))
            {
                if (m.Groups["text"].Success)
                {
                    // Only the first text match of a run is recorded; the run's length is worked
                    // out when it ends.
                    if (textStart < 0)
                    {
                        textStart = m.Index;
                    }
                    continue;
                }

                // A tag ends the open run; for example, in "ab<SAnime 1>c" the run from 0 to the
                // tag at 2 becomes a TextToken of length 2 before the SAnimeToken.
                if (textStart >= 0)
                {
                    yield return new TextToken(stringSegment.SubStringSegment(textStart, m.Index - textStart));
                    textStart = -1;
                }

                yield return ToToken(stringSegment, m);
            }

            // Text after the last tag, such as the "c" above, is emitted here, up to the end of
            // the segment.
            if (textStart >= 0)
            {
                yield return new TextToken(stringSegment.SubStringSegment(textStart, text.Length - textStart));
            }
        }

        /// <summary>
        /// Checks the marker groups in the same order as the pattern's alternatives; a match that
        /// reaches the end is taken as a bookmark.
        /// </summary>
        private static IPhase1Token ToToken(StringSegment segment, Match m)
        {
            var whole = segment.SubStringSegment(m.Index, m.Length);
            // Returns a segment of the note rather than a string, so the token keeps its position.
            StringSegment Group(string name) => segment.SubStringSegment(m.Groups[name].Index, m.Groups[name].Length);
            // Parses with the invariant culture; int.Parse throws on text that is not an integer
            // or is out of the Int32 range.
            int Int(string name) => int.Parse(m.Groups[name].Value, CultureInfo.InvariantCulture);

            if (m.Groups["bgm"].Success)
            {
                return new BgmToken(whole, m.Groups["file"].Value, Int("volume"), Int("length"));
            }
            if (m.Groups["chapter"].Success)
            {
                return new ChapterToken(whole, m.Groups["chapterName"].Value);
            }
            if (m.Groups["translate"].Success)
            {
                return new TranslateToken(whole, m.Groups["value"].Value, Group("translateSource"));
            }
            if (m.Groups["scaption"].Success)
            {
                return new SCaptionToken(whole, Group("read"), Group("show"));
            }
            if (m.Groups["sanime"].Success)
            {
                return new SAnimeToken(whole, Int("value"));
            }
            // The position is seconds with a '.' decimal separator whatever the locale, e.g. "1.5"
            // gives a TimeSpan of 1.5 seconds.
            var seconds = double.Parse(m.Groups["position"].Value, CultureInfo.InvariantCulture);
            return new SBookmarkToken(whole, Int("shapeId"), TimeSpan.FromSeconds(seconds));
        }
    }

    /// <summary>
    /// Only the patterns differ; Tokenize and ToToken are inherited through the protected
    /// constructor.
    /// </summary>
    public class Phase1TokenizerEx : Phase1Tokenizer
    {
        public Phase1TokenizerEx(TagList tagList)
            : base(string.Join("|",
                Phase1TagRegexEx.Bgm(), Phase1TagRegexEx.Chapter(), Phase1TagRegexEx.Translate(tagList.TagTranslate),
                Phase1TagRegexEx.SCaption(), Phase1TagRegexEx.SAnime(), Phase1TagRegexEx.SBookmark(), Phase1TagRegexEx.Text()))
        {
        }
    }
}
