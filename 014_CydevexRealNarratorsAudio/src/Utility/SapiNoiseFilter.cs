/*
 * Low-pass filters 16-bit PCM in place with an NAudio biquad set to a 6000 Hz cutoff and a Q of
 * 0.3. Samples are scaled to [-1, 1] and fed one at a time through the filter, whose state carries
 * over from each sample to the next, then clamped and converted back to shorts over the same
 * bytes.
 */
using System;
using System.Runtime.InteropServices;
using NAudio.Dsp;

namespace Cydevex.RealNarrators.Audio.Utility
{
    /// <summary>
    ///     ノイズカット赤
    /// </summary>
    public static class SapiNoiseFilter
    {
        public static void Apply16(byte[] wave, int sampleRate)
        {
            Apply16LowPass(wave, sampleRate);
        }

        private static void Apply16LowPass(byte[] wave, int sampleRate)
        {
            var destWave = wave.AsSpan();
            var sourceWave = MemoryMarshal.Cast<byte, short>(destWave);
            var outputWave = MemoryMarshal.Cast<byte, short>(destWave);

            // A new filter is built on every call, so each buffer starts with empty filter history
            // and nothing carries over between buffers.
            var filter = BiQuadFilter.LowPassFilter(sampleRate, 6000, 0.3f);

            for (var i = 0; i < sourceWave.Length; i++)
            {
                var sourceSample = ToSingle(sourceWave[i]);
                var s = ToShort(filter.Transform(sourceSample));
                outputWave[i] = s;
            }
        }

        /// <summary>
        /// Clamping to [-1, 1] first keeps any filter overshoot from overflowing Convert.ToInt16
        /// after scaling.
        /// </summary>
        private static short ToShort(float d)
        {
            if (d > 1.0f)
            {
                d = 1.0f;
            }

            if (d < -1.0f)
            {
                d = -1.0f;
            }

            if (d > 0.0f)
            {
                return Convert.ToInt16(32767 * d);
            }

            if (d < 0.0f)
            {
                return Convert.ToInt16(-(-32768 * d));
            }

            return 0;
        }

        private static float ToSingle(short s)
        {
            var d = Convert.ToSingle(s);
            if (d > 0.0f)
            {
                return d / 32767;
            }

            if (d < 0.0f)
            {
                return -(d / -32768);
            }

            return 0.0f;
        }
    }
}
