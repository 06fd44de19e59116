/*
 * Outcome of a save: completed, cancelled (this includes a missing destination), or failed.
 */
namespace Cydevex.RealNarrators.PpsxSaving
{
    public enum PpsxSaveResult
    {
        Ok,
        Cancel,
        Error,
    }
}
