/*
 * Maps each BitDepth to its bits per sample, counting float as 32; any other value throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class BitDepthExtension
    {
        public static int GetValue(this BitDepth bd) => bd switch
        {
            BitDepth.Bd8 => 8,
            BitDepth.Bd16 => 16,
            BitDepth.BdFloat => 32,
            _ => throw new ArgumentOutOfRangeException(nameof(bd), bd, null)
        };
    }
}
