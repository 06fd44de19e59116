/*
 * Registered as a singleton by the application; no member of it is called.
 */
namespace Cydevex.RealNarrators.Translation.Network
{
    public class NetworkChecker
    {
    }
}
