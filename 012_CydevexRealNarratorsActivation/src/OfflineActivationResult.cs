/*
 * Outcomes of offline activation: success, parsing failure, invalid data, or save failure.
 */
namespace Cydevex.RealNarrators.Activation
{
    public enum OfflineActivationResult
    {
        Ok,
        Parsing,
        Invalid,
        SaveFailed,
    }
}
