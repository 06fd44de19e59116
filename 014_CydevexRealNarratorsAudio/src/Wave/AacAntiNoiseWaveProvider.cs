/*
 * Wraps a 16-bit PCM source and, on each read, replaces every sample that is exactly zero with a
 * small random value from 0 to Factor, so stretches of digital silence carry low-level noise. The
 * constructor rejects a source that is not PCM. Read throws for any bit depth other than 16, and
 * does so after the source has already been read. Options only carries the noise amplitude.
 */
using System;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    public sealed class AacAntiNoiseWaveProvider : IWaveProvider
    {

        public sealed class Options
        {

            public Options(int factor = 16)
            {
                // Factor is the upper bound of the random value in 16-bit sample units, so with
                // the default of 16 a silent sample becomes 0 to 16 out of ±32767.
                Factor = factor;
            }
            public int Factor { get; }
        }

        private readonly IWaveProvider _inputWaveProvider;

        private readonly Options _options;

        private readonly Random _random = new();

        public AacAntiNoiseWaveProvider(IWaveProvider inputWaveProvider, Options? options = null)
        {
            if (inputWaveProvider.WaveFormat.Encoding != WaveFormatEncoding.Pcm)
            {
                throw new ArgumentException();
            }

            _inputWaveProvider = inputWaveProvider;
            _options = options ?? new Options();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            var readLength = _inputWaveProvider.Read(buffer, offset, count);

            var span = buffer.AsSpan(offset, readLength);

            // AAC codec currently supports 16 bit.
            if (_inputWaveProvider.WaveFormat.BitsPerSample == 16)
            {
                var length = AddNoise(span);
                return length;
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

        }

        public WaveFormat WaveFormat => _inputWaveProvider.WaveFormat;

        private int AddNoise(Span<byte> span)
        {
            // The bytes are reinterpreted in place as 16-bit samples, so noise is written straight
            // into the caller's buffer; an odd trailing byte is left out of the cast and stays as
            // read.
            var span16BitPCM = System.Runtime.InteropServices.MemoryMarshal.Cast<byte, short>(span);
            var factor = _options.Factor;

            for (var i = 0; i < span16BitPCM.Length; ++i)
            {
                if (span16BitPCM[i] == 0)
                {
                    // NextDouble is in [0,1), so with Factor 16 the value is below 16 and
                    // Convert.ToInt16 rounds it to the nearest whole number, giving 0 to 16;
                    // nonzero samples are left untouched.
                    var data = _random.NextDouble() * factor;
                    span16BitPCM[i] = Convert.ToInt16(data);
                }
            }
            // Returns the byte count, not the sample count, as IWaveProvider.Read requires.
            return span.Length;
        }
    }
}
