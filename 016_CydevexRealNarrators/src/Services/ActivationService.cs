/*
 * Declares three choice enums for activation: the activation route, how a running PowerPoint is
 * handled, and how it is stopped.
 */
using Cydevex.RealNarrators.Activation;

namespace Cydevex.RealNarrators.Services
{
    public enum ActivationOption
    {
        Online,
        OfflineRequest,
        OfflineResponse,
        Exit
    }

    public enum PowerPointHandling
    {
        StopPowerPointAndStart,
        KeepPowerPointAndStart,
        StopPowerPointAndQuite,
        KeepPowerPointAndQuite
    }

    public enum PowerPointStop
    {
        Manual,
        Kill,
        Cancel
    }
}
