/*
 * Maps each BitRate to bits per second and BrNone to 0; an unlisted value falls back to 128000
 * instead of throwing.
 */
namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class BitRateExtension
    {
        public static int GetValue(this BitRate br) => br switch
        {
            BitRate.BrNone => 0,
            BitRate.Br64 => 64000,
            BitRate.Br96 => 96000,
            BitRate.Br128 => 128000,
            BitRate.Br160 => 160000,
            BitRate.Br192 => 192000,
            BitRate.Br256 => 256000,
            BitRate.Br320 => 320000,
            _ => 128000
        };
    }
}
