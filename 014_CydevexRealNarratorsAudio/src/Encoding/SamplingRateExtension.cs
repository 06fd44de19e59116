/*
 * Converts the SamplingRate enum, whose members are 0, 1 and 2, into rates in hertz.
 */
using System;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class SamplingRateExtension
    {
        public static int GetValue(this SamplingRate bd)
        {
            switch (bd)
            {
                case SamplingRate.Sr2205:
                    return 22050;
                case SamplingRate.Sr4410:
                    return 44100;
                case SamplingRate.Sr4800:
                    return 48000;
                // Any other value, such as an arbitrary integer cast to the enum, throws.
                default:
                    throw new ArgumentOutOfRangeException(nameof(bd), bd, null);
            }
        }
    }
}
