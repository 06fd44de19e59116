/*
 * Outcomes of checking a stored activation: valid, read error, none, validation error, or invalid.
 */
namespace Cydevex.RealNarrators.Activation
{
    public enum SavedActivationResult
    {
        IsValid,
        ReadError,
        None,
        ValidationError,
        IsInvalid,
    }
}
