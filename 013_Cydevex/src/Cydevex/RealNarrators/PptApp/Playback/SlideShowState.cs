/*
 * Slide show events numbered 0 to 6, from Begin through End.
 */
namespace Cydevex.RealNarrators.PptApp.Playback
{
    public enum SlideShowState
    {
        Begin,
        EffectEnd,
        Next,
        Previous,
        NextBuild,
        NextSlide,
        End
    }
}
