/*
 * Passes a source through unchanged while it fills each request. When the source comes up short,
 * it tops the output up with zero bytes for a set latency before it reports the real shortfall.
 * The zero tail can spread over as many reads as it needs. Any full read restores the allowance,
 * so each gap in the source gets a fresh tail.
 */
using System;
using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    /// <summary>
    /// NAudioのとあるライブラリを利用すると、
    /// 音声終了時に波の大きさ（振幅）が０にならずに切断されてしまうため、
    /// 音声終了後にレイテンシ分の振幅を０にして出力するプロバイダです。
    /// </summary>
    internal class LatencyFixWaveProvider : IWaveProvider
    {
        private readonly IWaveProvider _waveProvider;

        private readonly int _playerLatency;

        private readonly int _latencyLength;

        private int _remainLatencySampleLangth;

        public LatencyFixWaveProvider(IWaveProvider waveProvider, int playerLatency)
        {
            _waveProvider = waveProvider;
            _playerLatency = playerLatency;
            // The latency is given in milliseconds and converted to a byte count in the source
            // format.
            _latencyLength = _waveProvider.WaveFormat.ConvertLatencyToByteSize(_playerLatency);
            _remainLatencySampleLangth = _latencyLength;
        }


        public WaveFormat WaveFormat => _waveProvider.WaveFormat;

        public int Read(byte[] buffer, int offset, int count)
        {
            if (count <= 0)
            {
                return 0;
            }

            if (buffer.Length == 0)
            {
                return 0;
            }

            // 通常の読み込み時
            var sampleLength = _waveProvider.Read(buffer, offset, count);
            // A full read means the source is still playing, so the zero allowance is restored to
            // its full length.
            if (sampleLength >= count)
            {
                _remainLatencySampleLangth = _latencyLength;
                return sampleLength;
            }


            // 音声が終了した際
            if (_remainLatencySampleLangth <= 0)
            {
                _remainLatencySampleLangth = 0;
                return sampleLength;
            }


            // Example: with an allowance of 100 bytes, a 60-byte request that gets 20 source bytes
            // is padded by 40, leaving 60. The next request, with no source data, takes the last
            // 60, and the one after that returns 0.
            var newOffset = offset + sampleLength;
            var newcount = count - sampleLength;

            // 最後にレイテンシ時間分の波の大きさ（振幅）が０になる音声だけを出力する 
            if (_remainLatencySampleLangth <= newcount)
            {
                // The rest of the allowance fits, so only that many zeros are added, and the
                // result can be shorter than count.
                var length = _remainLatencySampleLangth;
                _remainLatencySampleLangth = 0;
                var span = buffer.AsSpan(newOffset, length);
                span.Fill(0);
                return sampleLength + length;
            }

            // 波の大きさ（振幅）が０の音声を流し続けるだけのステータス
            _remainLatencySampleLangth -= newcount;
            // The allowance is larger than the gap, so the whole rest of the request is zeroed and
            // the remainder carries over to the next call.
            var span2 = buffer.AsSpan(newOffset, newcount);
            span2.Fill(0);
            return sampleLength + newcount;
        }
    }

}
