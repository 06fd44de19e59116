/*
 * Declares the activation contract: check a stored activation, activate online from a request or
 * offline from a response string, and expose a key pair.
 */
using Cydevex.RealNarrators.Activation.Request;

namespace Cydevex.RealNarrators.Activation
{
    public interface IActivationService
    {
        KeyPair KeyPair { get; }

        SavedActivationResult IsActivated();
        OnlineActivationResult OnlineActivate(ActivationRequest request);
        OfflineActivationResult OfflineActivate(string response);
    }
}
