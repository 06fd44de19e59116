/*
 * Encoders share an output extension, the bitrates they offer and saving a source file using
 * settings.
 */
using System.Text;

namespace Cydevex.RealNarrators.Audio.Encoding.Encoder
{
    public interface IEncoder
    {
        string Extension { get; }

        BitRate[] SupportedBitRates { get; }

        void Save(string source, string path, IEncodingSetting setting);
    }
}
