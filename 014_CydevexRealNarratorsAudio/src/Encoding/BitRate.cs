/*
 * Lists the selectable bit rates, each member equal to its rate in bits per second, so Br128 is
 * 128000. BrNone is 0 and is the only rate WAV offers; the FFmpeg AAC codec offers all the others.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public enum BitRate
    {
        [EnumDisplayName("設定不可")]
        BrNone = 0,
        [EnumDisplayName("64kbps")]
        Br64 = 64000,
        [EnumDisplayName("96kbps")]
        Br96 = 96000,
        [EnumDisplayName("128kbps")]
        Br128 = 128000,
        [EnumDisplayName("160kbps")]
        Br160 = 160000,
        [EnumDisplayName("192kbps")]
        Br192 = 192000,
        [EnumDisplayName("256kbps")]
        Br256 = 256000,
        [EnumDisplayName("320kbps")]
        Br320 = 320000
    }
}
