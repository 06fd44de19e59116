/*
 * Flags read by Encoders.Initialize that allow WAV, MP3, WMA and in-process AAC to be registered;
 * the FFmpeg AAC check ignores them.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public interface IEncoderConfig
    {
        bool WaveEncodingEnabled { get; }

        bool Mp3EncodingEnabled { get; }
        bool WmaEncodingEnabled { get; }
        bool AacEncodingEnabled { get; }
    }
}
