/*
 * Emits a block of zero bytes of a fixed length before passing reads through to the target, which
 * shifts the target's audio later in time. The silence is served once per instance, so after
 * DelayByteSize bytes every read goes straight to the target.
 */
using System;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{
    public class DelayWaveProvider : IWaveProvider
    {


        public DelayWaveProvider(IWaveProvider target, TimeSpan delay)
        {
            Target = target;
            WaveFormat = target.WaveFormat;
            // The delay is rounded to whole milliseconds before conversion; for example, 44.1 kHz
            // 16-bit stereo is 176400 bytes per second, so 250 ms gives 44100 bytes.
            var milli = Convert.ToInt32(Math.Round(delay.TotalMilliseconds));
            DelayByteSize = WaveFormat.ConvertLatencyToByteSize(milli);
            DelayConsumed = 0;

        }

        public IWaveProvider Target { get; }

        public int DelayByteSize { get; }


        public int DelayConsumed { get; private set; }

        public WaveFormat WaveFormat { get; }


        public int Read(byte[] buffer, int offset, int count)
        {
            var delayed = ReadDelay(buffer, offset, count);

            // The whole request was filled with silence, so the target is not read on this call.
            if (delayed >= count)
            {
                return delayed;
            }

            var newOffset = offset + delayed;
            var newCount = count - delayed;
            var readByte = Target.Read(buffer, newOffset, newCount);
            return delayed + readByte;
        }

        private int ReadDelay(byte[] buffer, int offset, int count)
        {
            // This is the silence still owed; once it reaches zero, nothing is written here and
            // Read takes everything from the target.
            var remain = DelayByteSize - DelayConsumed;
            var bSize = Math.Min(count, remain);
            if (bSize <= 0)
            {
                return 0;
            }

            for (var i = 0; i < bSize; ++i)
            {
                buffer[i + offset] = 0;
            }

            DelayConsumed += bSize;
            return bSize;
        }
    }

}
