/*
 * Lists the three ways a playback can end: completed, canceled or failed with an error.
 */
namespace Cydevex.RealNarrators.Audio.Player
{
    public enum PlaybackResult
    {
        Complete,

        Canceled,

        Error
    }
}
