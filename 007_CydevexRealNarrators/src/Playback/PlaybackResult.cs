/*
 * Names the three possible outcomes of a playback: complete, canceled, or error.
 */
namespace Cydevex.RealNarrators.Playback
{
    public enum PlaybackResult
    {
        Complete,
        Canceled,
        Error
    }
}
