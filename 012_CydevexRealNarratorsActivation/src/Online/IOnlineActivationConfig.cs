/*
 * Settings OnlineActivator reads to address its POST request and add its header.
 */
namespace Cydevex.RealNarrators.Activation.Online
{
    public interface IOnlineActivationConfig
    {
        string BaseUri { get; }

        string Resource { get; }

        string HeaderName { get; }

        string HeaderValue { get; }
    }
}
