/*
 * Configuration in which every codec is enabled: the WAVE, MP3, WMA and AAC flags are all fixed at
 * true. ToString writes the four flags as name: value pairs.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    internal class DefaultEncoderConfig : IEncoderConfig
    {
        public override string ToString()
        {
            return $"{nameof(WaveEncodingEnabled)}: {WaveEncodingEnabled}, {nameof(Mp3EncodingEnabled)}: {Mp3EncodingEnabled}, {nameof(WmaEncodingEnabled)}: {WmaEncodingEnabled}, {nameof(AacEncodingEnabled)}: {AacEncodingEnabled}";
        }

        public bool WaveEncodingEnabled { get; } = true;
        public bool Mp3EncodingEnabled { get; } = true;
        public bool WmaEncodingEnabled { get; } = true;
        public bool AacEncodingEnabled { get; } = true;
    }
}
