/*
 * Builds an NAudio WaveFormat from the rate, depth and channel settings. BdFloat yields an IEEE
 * float format, because its 32 bits hold float samples; every other depth yields integer PCM.
 */
using Cydevex.RealNarrators.Audio.Encoding;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Merging
{
    internal static class WaveFormatHelper
    {
        public static WaveFormat CreateWaveFormat(SamplingRate samplingRate, BitDepth bitDepth, ChannelCount channelCount)
        {
            if (bitDepth == BitDepth.BdFloat)
            {
                return WaveFormat.CreateIeeeFloatWaveFormat(samplingRate.GetValue(), channelCount.GetValue());
            }

            return new WaveFormat(samplingRate.GetValue(), bitDepth.GetValue(), channelCount.GetValue());
        }
    }
}
