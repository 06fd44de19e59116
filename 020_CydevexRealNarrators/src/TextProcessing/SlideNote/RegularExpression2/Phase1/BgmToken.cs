/*
 * Immutable token holding the stretch of source text a Bgm tag occupied, plus the file, volume and
 * slides values read from that tag.
 */
namespace Cydevex.RealNarrators.TextProcessing.SlideNote.RegularExpression2.Phase1
{
    public class BgmToken : IPhase1Token
    {
        public BgmToken(StringSegment stringSegment, string file, int volume, int slides)
        {
            StringSegment = stringSegment;
            File = file;
            Volume = volume;
            Slides = slides;
        }

        public string          File          { get; }
        public int             Volume        { get; }
        public int             Slides        { get; }
        public StringSegment   StringSegment { get; }
    }
}
