/*
 * Pairs a codec with its display name and a flag telling whether an encoder for it can be used.
 */
using System.Text;

namespace Cydevex.RealNarrators.Audio.Encoding.Encoder
{
    public class CodecStatus
    {
        public CodecStatus(Codec c, bool available)
        {
            Codec = c;
            Name = c.GetDisplayName();
            Available = available;
        }

        public string Name { get; }
        public Codec Codec { get; }
        public bool Available { get; }
    }
}
