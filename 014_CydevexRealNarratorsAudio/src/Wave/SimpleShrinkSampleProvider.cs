/*
 * Compresses a float sample stream so it plays shorter, by merging one pair of neighbouring frames
 * in each block. Each 50 ms frame spans every channel. A block of N frames is read into a
 * FloatCache, and the pair that differs least is averaged into a single frame. The frames after
 * that pair move one frame earlier, turning N frames into N-1, which are handed out over as many
 * reads as needed. N is chosen so that (N-1)/N approximates the ratio, and a short final block
 * passes through unchanged.
 */
using System;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    /// <summary>
    /// しくみとしては、 0-1 の各データ	と、1-2 の各データの差を求め、
    /// 差が最小となる　0-1 の音声１つのフレームと1-2が２つ目のフレームを開始地点と考える。
    /// １つ目のフレームは一定のまま 、２つ目のフレームを ０ と １ のフレームの平均化を行う。
    /// </summary>
    public sealed class SimpleShrinkSampleProvider : ISampleProvider
    {
        private readonly ISampleProvider _source;
        private readonly double _ratio;

        /// <summary>
        /// N, the frames per block: ratio 0.75 gives 1/0.25 = 4, so 4 frames become 3. Ratio 0.5
        /// gives 2, so 2 frames become 1. Any ratio above 1 also falls back to 2.
        /// </summary>
        private readonly int _framesToProcess;

        private readonly int _frameLength;

        private readonly FloatCache _cache;

        private readonly TimeSpan _frameTime = TimeSpan.FromMilliseconds(50);

        public SimpleShrinkSampleProvider(ISampleProvider source, double ratio)
        {
            this._source = source;
            this._ratio = ratio;
            // The number of floats per frame across all channels; 50 ms at 48 kHz mono is 2400.
            this._frameLength = Convert.ToInt32(_frameTime.TotalSeconds * this.WaveFormat.SampleRate) * WaveFormat.Channels;

            this._framesToProcess = _ratio == 1.0 ? 2 : Math.Max(2, Convert.ToInt32(1.0 / (1.0 - ratio)));

            // Only N frames are needed, since the reworked block is one frame shorter than what
            // was read.
            this._cache = new FloatCache(_frameLength * _framesToProcess);
        }

        public int Read(float[] buffer, int offset, int count)
        {
            var onceLength = _frameLength * _framesToProcess;
            var oneAndHalfLength = onceLength - _frameLength;

            if (_cache.IsEmpty())
            {
                // バッファリセット
                _cache.Reset();

                // ソース音声読み出し
                var (writerBuffer, writeOffset, writeCount) = _cache.GetBuffer();
                var sourceReadCount = _source.Read(writerBuffer, writeOffset, onceLength);

                // バッファを進める
                _cache.AdvanceWriter(sourceReadCount);

                // もう１区間読み出したパターン。
                if (sourceReadCount >= onceLength && _ratio != 1.0)
                {
                    // Only a full block is shrunk, and ratio 1 skips the work. readSpan and
                    // writeSpan lie in the same array, so Shrink rewrites the block in place into
                    // its first N-1 frames.
                    var readSpan = _cache.GetReadSpan(onceLength);
                    // oneAndHalfLength is N-1 frames, so after Shrink the writer moves back by one
                    // frame; for example, N = 4 leaves 3 frames to hand out.
                    var writeSpan = _cache.GetWriteSpan().Slice(0, oneAndHalfLength);

                    // 整形
                    Shrink(readSpan, writeSpan);

                    // バッファを進める
                    _cache.AdvanceWriter(oneAndHalfLength - sourceReadCount);
                }
            }


            // 読み取り
            var outSpan = _cache.GetReadSpan(count);
            // Hands out at most count floats from the unread part of the block; a fresh block that
            // the source cannot fill at all yields 0.
            var bufferSpan = buffer.AsSpan(offset, count);
            outSpan.CopyTo(bufferSpan);
            _cache.AdvanceReader(outSpan.Length);

            return outSpan.Length;
        }

        public WaveFormat WaveFormat => _source.WaveFormat;

        /// <summary>
        /// The chosen pair is averaged into its first frame before the later frames move one frame
        /// earlier, because that move overwrites the pair's second frame. Example with N = 4 and
        /// the pair at frames 1 and 2: slot 1 becomes their average and frame 3 moves into slot 2.
        /// </summary>
        private void Shrink(ReadOnlySpan<float> inSpan, Span<float> outSpan)
        {
            // フレーム開始位置
            var beginFrameIndex = GetMinimumDiffFrameIndex(inSpan);

            // フレーム平均化
            var targetInSpan = inSpan.Slice(_frameLength * beginFrameIndex, _frameLength * 2);
            var targetOutSpan = outSpan.Slice(_frameLength * beginFrameIndex, _frameLength);

            ShrinkCore(targetInSpan, targetOutSpan);

            // 余りの再生位置のデータをコピー
            var reminInSpan = inSpan.Slice(_frameLength * beginFrameIndex + _frameLength * 2);
            var remainOutSpan = outSpan.Slice(_frameLength * beginFrameIndex + _frameLength);

            reminInSpan.CopyTo(remainOutSpan);
        }


        /// <summary>
        /// 最もフレーム間の差が少なくなる位置を返します。
        /// </summary>
        /// <param name="inSpan">処理対象音声データが入ったspan</param>
        /// <returns>最小のフレーム（目的の番目の１．５倍、 ２．０倍 のフレームの地点）</returns>
        private int GetMinimumDiffFrameIndex(ReadOnlySpan<float> inSpan)
        {
            // 縮小する場合、３フレーム分の検索が必要
            var frameCount = inSpan.Length / _frameLength;

            // 前フレームとの差
            var minDiff = 10000f;
            // Checks the pairs i, i+1 for i from 0 to N-2; on a tie, strict less-than keeps the
            // earliest pair.
            var minDiffIndex = -1;

            for (var i = 0; i < frameCount - 1; ++i)
            {
                var beginFrame = inSpan.Slice(i * _frameLength, _frameLength);
                var nextFrame = inSpan.Slice(i * _frameLength + _frameLength, _frameLength);

                var diff = GetDiff(beginFrame, nextFrame);

                if (diff < minDiff)
                {
                    minDiff = diff;
                    minDiffIndex = i;
                }

            }

            return minDiffIndex;
        }


        /// <summary>
        /// お互いのデータのそれぞれの桁の差です。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private float GetDiff(ReadOnlySpan<float> x, ReadOnlySpan<float> y)
        {
            // お互いの長さが違うようなら最大
            if (x.Length != y.Length)
            {
                // Both slices are one frame long here, so this branch is not reached from this
                // class.
                return 1f;
            }

            // x, y の各桁を引いた絶対値の合計値
            var diffs = 0f;

            for (var i = 0; i < x.Length; ++i)
            {
                // Example: frames [0.5, 0.5] and [0.3, 0.7] differ by (0.2 + 0.2) / 2 = 0.2.
                var w = Math.Abs(x[i] - y[i]);
                diffs += w;
            }

            // 最もお互いのフレームの各桁の差が少ないものをさがす。
            return diffs / x.Length;
        }

        /// <summary>
        /// ０から２のフレーム音声を０から1のフレームの音声に変更します。
        /// </summary>
        /// <param name="inSpan"></param>
        /// <param name="outSpan"></param>
        private void ShrinkCore(ReadOnlySpan<float> inSpan, Span<float> outSpan)
        {
            // o0 is the same memory as f0, and each o0[i] reads f0[i] and f1[i] before it writes,
            // so the in-place average uses the original values.
            var f0 = inSpan.Slice(0, _frameLength);
            var f1 = inSpan.Slice(_frameLength, _frameLength);

            var o0 = outSpan.Slice(0, _frameLength);

            // それぞれの音声の各桁を平均
            for (var i = 0; i < f1.Length; ++i)
            {
                // LRとか混じってると、音量がいきなり下がるかもだけど
                o0[i] = (f0[i] + f1[i]) / 2;
            }
        }

    }

}
