/*
 * Offers 8-bit, 16-bit and BdFloat depths for WAV. The members are -1, 0 and 1, not bit counts,
 * and their labels come from EnumDisplayName.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public enum BitDepth
    {
        [EnumDisplayName("8Bit")]
        Bd8 = -1,
        [EnumDisplayName("16Bit")]
        Bd16 = 0,
        [EnumDisplayName("32Bit浮動小数点")]
        BdFloat = 1
    }
}
