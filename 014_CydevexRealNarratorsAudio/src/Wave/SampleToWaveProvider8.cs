/*
 * Converts a float sample stream into unsigned 8-bit PCM with the same sample rate and channel
 * count; there is one byte per sample, so the sample count and the byte count are equal.
 */
using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{
    internal class SampleToWaveProvider8 : IWaveProvider
    {
        private readonly ISampleProvider _sampleProvider;

        public SampleToWaveProvider8(ISampleProvider sampleProvider)
        {
            _sampleProvider = sampleProvider;
            WaveFormat = new WaveFormat(sampleProvider.WaveFormat.SampleRate, 8, sampleProvider.WaveFormat.Channels);
        }
        public WaveFormat WaveFormat { get; }

        public int Read(byte[] buffer, int offset, int count)
        {
            // This scratch buffer is sized to the byte count because each byte takes one sample,
            // and a new array is created on every call.
            var tempBuffer = new float[count];
            var samplesRead = _sampleProvider.Read(tempBuffer, 0, count);

            for (var i = 0; i < samplesRead; ++i)
            {
                buffer[offset + i] = SampleTo8BitPcm(tempBuffer[i]);
            }

            return samplesRead;
        }

        /// <summary>
        /// Scales each sample to ±127 around 128 and clamps the result: 0.5 gives 128 + 63 = 191,
        /// -1.0 gives 1, and 1.2 would give 280, which is clamped to 255.
        /// </summary>
        private static byte SampleTo8BitPcm(float f)
        {
            // MIN = 0, MAX = 255

            // BASE = 128
            const int B = 128;

            // MIN -128 = 0 (0 - 128 = -128)
            // MAX 127 = 255 (127 + 128 = 255)
            return (byte)System.Math.Max(0, System.Math.Min(255, B + (int)(f * 127)));
        }
    }
}
