/*
 * Offers 22.05, 44.1 and 48 kHz; the members are 0, 1 and 2, and GetValue maps them to hertz.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public enum SamplingRate
    {
        [EnumDisplayName("22.05kHz")]
        Sr2205 = 0,
        [EnumDisplayName("44.1kHz")]
        Sr4410 = 1,
        [EnumDisplayName("48kHz")]
        Sr4800 = 2
    }
}
