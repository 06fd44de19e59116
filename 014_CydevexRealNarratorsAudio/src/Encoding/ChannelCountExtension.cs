/*
 * Maps Mono to 1 and Stereo to 2 channels; any other ChannelCount throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public static class ChannelCountExtension
    {
        public static int GetValue(this ChannelCount bd) => bd switch
        {
            ChannelCount.Mono => 1,
            ChannelCount.Stereo => 2,
            _ => throw new ArgumentOutOfRangeException(nameof(bd), bd, null)
        };
    }
}
