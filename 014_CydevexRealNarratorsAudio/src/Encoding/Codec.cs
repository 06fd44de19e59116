/*
 * Identifies the output codecs; AacFFmpeg is 31, registered and looked up separately from Aac.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public enum Codec
    {
        Wav = 0,
        Mp3 = 1,
        Wma = 2,
        Aac = 3,
        AacFFmpeg = 31
    }
}
