/*
 * A float buffer with separate writer and reader positions. The shrink and expand providers use it
 * to hold one block of source samples, rework the block in place and hand it out over several
 * reads. Writers fill from WriterIndex and advance it. Readers take spans from ReaderIndex up to
 * WriterIndex and advance it. Reset rewinds both positions once the block is drained.
 */
using System;
using System.Buffers;

namespace Cydevex.RealNarrators.Audio.Wave
{

    internal sealed class FloatCache
    {
        private readonly float[] _internalBuffer;

        public FloatCache(int size)
        {
            // The pool can return an array longer than size, so GetBuffer reports the length
            // actually free.
            _internalBuffer = ArrayPool<float>.Shared.Rent(size);
        }

        public int WriterIndex { get; private set; }

        public int ReaderIndex { get; private set; }

        /// <summary>
        /// 書き込み可能な領域を返します。
        /// </summary>
        /// <returns>内部バッファ、書き込み開始位置、書き込み可能なデータ量</returns>
        public (float[] buffer, int offset, int count) GetBuffer()
        {
            return (_internalBuffer, WriterIndex, _internalBuffer.Length - WriterIndex);
        }

        public void AdvanceWriter(int advance)
        {
            WriterIndex += advance;
        }

        public void Reset()
        {
            WriterIndex = 0;
            ReaderIndex = 0;
        }

        /// <summary>
        /// ライターから読み込み可能なのこりの空かどうかを返します。
        /// </summary>
        /// <returns>ライターから読み込みが可能なデータがなければtrue。あればfalse</returns>
        public bool IsEmpty()
        {
            return ReaderIndex >= WriterIndex;
        }

        public Span<float> GetWriteSpan()
        {
            // Runs from the reader position to the end of the array, past WriterIndex, so callers
            // can rewrite data in place and then move the writer with AdvanceWriter.
            return _internalBuffer.AsSpan(ReaderIndex);
        }

        public ReadOnlySpan<float> GetReadSpan(int requestSize)
        {
            // The span is clamped to the unread data: with WriterIndex 100, ReaderIndex 80 and a
            // request of 50, it holds 20 floats.
            var needSize = Math.Min(requestSize, WriterIndex - ReaderIndex);
            return _internalBuffer.AsSpan(ReaderIndex, needSize);
        }

        public void AdvanceReader(int advance)
        {
            ReaderIndex += advance;
        }

    }

}
