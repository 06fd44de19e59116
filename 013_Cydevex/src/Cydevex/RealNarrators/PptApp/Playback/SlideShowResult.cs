/*
 * How a slide show ended, where Complete is 0 and so is the default.
 */
namespace Cydevex.RealNarrators.PptApp.Playback
{
    public enum SlideShowResult
    {
        Complete,
        Cancel,
        Failure
    }
}
