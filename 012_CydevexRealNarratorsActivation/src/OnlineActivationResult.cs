/*
 * Outcomes of online activation: success, connection failure, invalid data, or save failure.
 */
namespace Cydevex.RealNarrators.Activation
{
    public enum OnlineActivationResult
    {
        Ok,
        CannotConnect,
        Invalid,
        SaveFailed,
    }
}
