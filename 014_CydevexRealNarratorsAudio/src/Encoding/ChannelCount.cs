/*
 * Selects mono or stereo; the members are 0 and 1 and are labelled 1 and 2.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public enum ChannelCount
    {
        [EnumDisplayName("1")]
        Mono = 0,
        [EnumDisplayName("2")]
        Stereo = 1
    }
}
