/*
 * Passes reads through to an inner sample provider until its token is cancelled, then reports end
 * of stream by returning 0 without reading the inner provider or touching the buffer. The token
 * has a setter, so a different one can be swapped in between reads.
 */
using System.Threading;

using NAudio.Wave;

namespace Cydevex.RealNarrators.Audio.Wave
{

    internal class CancelableSampleProvider : ISampleProvider
    {
        private readonly ISampleProvider _sampleProvider;

        public CancelableSampleProvider(ISampleProvider sampleProvider, CancellationToken token)
        {
            this._sampleProvider = sampleProvider;
            CancellationToken = token;
        }

        public CancellationToken CancellationToken { get; set; }

        public WaveFormat WaveFormat => _sampleProvider.WaveFormat;

        public int Read(float[] buffer, int offset, int count)
        {
            if (CancellationToken.IsCancellationRequested)
            {
                return 0;
            }
            return _sampleProvider.Read(buffer, offset, count);
        }

    }

}
