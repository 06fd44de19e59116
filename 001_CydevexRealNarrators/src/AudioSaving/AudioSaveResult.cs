/*
 * Outcome of an audio save: completed, cancelled, or failed with an error.
 */
namespace Cydevex.RealNarrators.AudioSaving
{
    public enum AudioSaveResult
    {
        Ok,
        Cancel,
        Error
    }
}
