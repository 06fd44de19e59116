/*
 * Bundles a codec with its display name (fixed at construction from GetDisplayName), the bit rates
 * it offers and the Encoder that handles it.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public class CodecStatus
    {
        public CodecStatus(Codec c, BitRate[] bitRates, Encoder encode)
        {
            this.Codec = c;
            Name = c.GetDisplayName();
            this.BitRates = bitRates;
            this.Encoder = encode;
        }
        public string Name { get; }
        public Codec Codec { get; }
        public BitRate[] BitRates { get; }
        public Encoder Encoder { get; }
    }
}
