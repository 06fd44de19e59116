/*
 * Immutable token pairing the segment of source text a Chapter tag occupied with the chapter name
 * taken from it.
 */
namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase1
{
    public class ChapterToken : IPhase1Token
    {
        public ChapterToken(StringSegment stringSegment, string chapterName)
        {
            StringSegment = stringSegment;
            ChapterName = chapterName;
        }

        public string        ChapterName   { get; }
        public StringSegment StringSegment { get; }
    }
}
