/*
 * Surrounds a source with silence: a block of zero bytes before it and another after it ends, both
 * sized from durations in the source format. Read serves one phase per call, in the order leading
 * padding, source, trailing padding. A call at a phase boundary therefore returns fewer than count
 * bytes rather than mixing phases.
 */
using System;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    /// <summary>
    /// 再生待機時間を加えます。
    /// 主に、話者ごとの最初の余白を設けるのに使います。
    /// </summary>
    internal class PaddingWaveProvider : IWaveProvider
    {
        private readonly IWaveProvider _source;

        private readonly TimeSpan _beginPadding;

        private readonly TimeSpan _endPadding;

        private int _beginPaddingCount;

        private int _endPaddingCount;

        public PaddingWaveProvider(IWaveProvider source, TimeSpan beginPadding, TimeSpan endPadding)
        {
            _source = source;
            _beginPadding = beginPadding;
            _endPadding = endPadding;
            // The durations become whole milliseconds and then bytes; for example, 200 ms at 16
            // kHz 16-bit mono, which is 32000 bytes per second, gives 6400 bytes.
            _beginPaddingCount = source.WaveFormat.ConvertLatencyToByteSize(Convert.ToInt32(beginPadding.TotalMilliseconds));
            _endPaddingCount = source.WaveFormat.ConvertLatencyToByteSize(Convert.ToInt32(endPadding.TotalMilliseconds));
        }

        public WaveFormat WaveFormat => _source.WaveFormat;

        public int Read(byte[] buffer, int offset, int count)
        {
            var beginB = ReadBegin(buffer, offset, count);
            // While any leading padding remains, the source is not touched.
            if (beginB > 0)
            {
                return beginB;
            }
            var readB = ReadSource(buffer, offset, count);
            // The trailing padding is reached only once the source returns 0, and each later call
            // still asks the source first.
            if (readB > 0)
            {
                return readB;
            }
            var endB = ReadEnd(buffer, offset, count);
            if (endB > 0)
            {
                return endB;
            }
            return 0;
        }


        private int ReadBegin(byte[] buffer, int offset, int count)
        {
            if (_beginPaddingCount <= 0)
            {
                return 0;
            }

            var size = Math.Min(_beginPaddingCount, count);

            for (var i = offset; i < offset + size; ++i)
            {
                buffer[i] = 0;
            }

            // The counters only go down, so each padding is emitted once per instance.
            _beginPaddingCount -= size;
            return size;
        }

        private int ReadSource(byte[] buffer, int offset, int count)
        {
            return _source.Read(buffer, offset, count);
        }

        private int ReadEnd(byte[] buffer, int offset, int count)
        {
            if (_endPaddingCount <= 0)
            {
                return 0;
            }

            var size = Math.Min(_endPaddingCount, count);

            for (var i = offset; i < offset + size; ++i)
            {
                buffer[i] = 0;
            }

            _endPaddingCount -= size;
            return size;
        }
    }

}
