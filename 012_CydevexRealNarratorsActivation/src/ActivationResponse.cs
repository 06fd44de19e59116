/*
 * Holds the three text fields of an activation reply; ActivationService decodes all three from
 * Base64 and rejects a reply where any is empty.
 */
namespace Cydevex.RealNarrators.Activation
{
    public class ActivationResponse
    {
        public string ServerPublicKey { get; set; }

        public string Nonce { get; set; }

        public string Data { get; set; }

        public override string ToString()
        {
            return $"{nameof(ServerPublicKey)}: {ServerPublicKey}, {nameof(Nonce)}: {Nonce}, {nameof(Data)}: {Data}";
        }
    }
}
