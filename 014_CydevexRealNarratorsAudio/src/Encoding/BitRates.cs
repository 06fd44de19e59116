/*
 * Collects the bits-per-second value of every BitRate member, dropping zeros so that BrNone is
 * left out of the list.
 */
using System;
using System.Linq;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    internal static class BitRates
    {
        public static int[] GetBitRateValues()
        {
            return Enum.GetValues(typeof(BitRate))
                .OfType<BitRate>()
                .Select(b => b.GetValue())
                .Where(b => b != 0)
                .ToArray();
        }
    }
}
