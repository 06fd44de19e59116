/*
 * The byte-level counterpart of the minimum-count sample provider. It passes reads through,
 * counting bytes in ReadSamples. After the source first returns 0, it pads with zero bytes until
 * the total reaches the minimum.
 */
using System;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    internal class MinimumCountWaveProvider : IWaveProvider
    {
        private readonly IWaveProvider _waveProvider;

        private readonly int _minimumCount;

        /// <summary>
        /// Set once the source returns 0; after that the source is not read again and only padding
        /// is served.
        /// </summary>
        private bool done = false;

        public MinimumCountWaveProvider(IWaveProvider waveProvider, int minimumCount)
        {
            _waveProvider = waveProvider;
            _minimumCount = minimumCount;
        }

        public int ReadSamples { get; private set; }

        public WaveFormat WaveFormat => _waveProvider.WaveFormat;

        public int Read(byte[] buffer, int offset, int count)
        {
            if (!done)
            {
                var read = _waveProvider.Read(buffer, offset, count);
                ReadSamples += read;
                if (read > 0)
                {
                    return read;
                }
                done = true;
            }

            return ReadRemains(buffer, offset, count);
        }

        private int ReadRemains(byte[] buffer, int offset, int count)
        {
            // The count and the minimum are both in bytes here; for example, a minimum of 8000
            // with 6000 read and a 4096-byte request pads 2000 bytes.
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
