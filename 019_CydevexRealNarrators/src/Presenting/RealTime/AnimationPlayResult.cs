/*
 * Outcome of playing an animation: it finished, was cancelled, or failed.
 */
namespace Cydevex.RealNarrators.Presenting.RealTime
{
    public enum AnimationPlayResult
    {
        Complete,
        Cancel,
        Error,
    }

}
