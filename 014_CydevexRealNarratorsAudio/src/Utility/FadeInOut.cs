/*
 * Silences the edges of a 16-bit PCM buffer in place. Each sample is scaled to a float in [-1, 1],
 * multiplied by a gain of zero or one, and written back over itself. The gain is zero for the
 * first 45 samples and the last 44, and one everywhere else, so nothing ramps gradually.
 */
using System;
using System.Runtime.InteropServices;

namespace Cydevex.RealNarrators.Audio.Utility
{
    /// <summary>
    ///     ノイズカット赤
    /// </summary>
    public static class FadeInOut
    {
        public static void Apply16(byte[] wave)
        {
            ApplyFadeInOut(wave);
        }

        private static void ApplyFadeInOut(byte[] wave)
        {
            var destWave = wave.AsSpan();
            // Both casts view the same bytes, so each write replaces the sample that was just
            // read; an odd trailing byte is left untouched.
            var sourceWave = MemoryMarshal.Cast<byte, short>(destWave);
            var outputWave = MemoryMarshal.Cast<byte, short>(destWave);

            for (var i = 0; i < sourceWave.Length; i++)
            {
                var s = ToShort(Fade(ToSingle(sourceWave[i]), i, sourceWave.Length));
                outputWave[i] = s;
            }
        }

        private static float Fade(float sample, int i, int length)
        {
            var inFadeAmp = InFade(i);
            var outFadeAmp = OutFade(i, length);

            // Taking the minimum mutes a sample that lies inside either edge region. A buffer of
            // 89 samples or fewer therefore comes out all zero, because the two regions meet.
            var mulFade = Math.Min(inFadeAmp, outFadeAmp);

            return sample * mulFade;
        }

        private static float InFade(int i)
        {
            if (i > 44)
            {
                return 1f;
            }

            return 0;
        }

        private static float OutFade(int i, int length)
        {
            if (length - i > 44)
            {
                return 1f;
            }

            return 0;
        }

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
                // Negative values scale by 32768, so -1 maps to -32768, and Convert.ToInt16 rounds
                // to the nearest integer.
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
                // Negative samples divide by 32768 and positive ones by 32767, so both ends of the
                // short range map to exactly -1 and 1.
                return -(d / -32768);
            }

            return 0.0f;
        }
    }
}
