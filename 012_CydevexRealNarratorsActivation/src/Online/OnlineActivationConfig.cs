/*
 * Default online settings, where only BaseUri has a setter; OnlineActivator builds a new cached
 * client whenever the BaseUri it is given differs from the last one.
 */
namespace Cydevex.RealNarrators.Activation.Online
{
    public class OnlineActivationConfig : IOnlineActivationConfig
    {
        public string BaseUri { get; set; } = "https://register.example/cgi-bin/rn3/";

        public string Resource { get; } = "register.php";

        public string HeaderName { get; } = "RN3-REQUEST";

        public string HeaderValue { get; } = "THIS_IS_RN3_USERREG_REQUEST";

        public override string ToString()
        {
            return $"{nameof(BaseUri)}: {BaseUri}, {nameof(Resource)}: {Resource}, {nameof(HeaderName)}: {HeaderName}, {nameof(HeaderValue)}: {HeaderValue}";
        }
    }
}
