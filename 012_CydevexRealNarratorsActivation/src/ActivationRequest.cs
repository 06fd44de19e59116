/*
 * Bundles user, system and product details with a public key into one request object, whose
 * ToString names each part for log output.
 */
using Cydevex.RealNarrators.Activation.Request;

namespace Cydevex.RealNarrators.Activation
{
    public class ActivationRequest
    {
        public UserInfo UserInfo { get; set; }

        public SystemInfo SystemInfo { get; set; }

        public ProductInfo ProductInfo { get; set; }

        public string PublicKey { get; set; }


        public override string ToString()
        {
            return $"{nameof(UserInfo)}: {UserInfo}, {nameof(SystemInfo)}: {SystemInfo}, {nameof(ProductInfo)}: {ProductInfo}, {nameof(PublicKey)}: {PublicKey}";
        }
    }
}
