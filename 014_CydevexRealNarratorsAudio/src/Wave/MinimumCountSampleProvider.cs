/*
 * Guarantees a minimum length in samples. Reads pass through and are counted. Once the source
 * returns nothing, zero samples are supplied until the running total reaches the minimum, and
 * after that 0 marks the end.
 */
using System;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    internal class MinimumCountSampleProvider : ISampleProvider
    {
        private readonly ISampleProvider _sampleProvider;
        private readonly int _minimumCount;

        public MinimumCountSampleProvider(ISampleProvider sampleProvider, int minimumCount)
        {
            _sampleProvider = sampleProvider;
            _minimumCount = minimumCount;
        }

        public int ReadSamples { get; private set; }

        public WaveFormat WaveFormat => _sampleProvider.WaveFormat;

        public int Read(float[] buffer, int offset, int count)
        {
            var read = _sampleProvider.Read(buffer, offset, count);
            ReadSamples += read;

            // The source is still asked first on every call, so padding starts only when it
            // returns 0.
            return read > 0 ? read : ReadRemains(buffer, offset, count);
        }

        private int ReadRemains(float[] buffer, int offset, int count)
        {

            // Example: with a minimum of 1000, 700 samples read so far and a count of 512, this
            // gives 300 zero samples, then 0 on the next call.
            var remains = _minimumCount - ReadSamples;

            if (remains > 0)
            {
                var fillS = Convert.ToInt32(Math.Min(remains, count));

                for (var i = offset; i < offset + fillS; ++i)
                {
                    buffer[i] = 0;
                }

                ReadSamples += fillS;
                return fillS;
            }

            return 0;
        }
    }

}
