/*
 * Slide show events: 0 to 6 from Begin through End, then the animation states the real-time
 * show names.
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
        End,
        AnimationPlay,
        AfterAnimation
    }
}
