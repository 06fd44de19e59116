/*
 * Plays a seekable WaveStream endlessly by rewinding to the start whenever a read falls short, so
 * each request is filled in full until the token is cancelled, after which every read returns 0.
 */
using System.IO;
using System.Threading;

using NAudio.Wave;

using NLog;

namespace Cydevex.RealNarrators.Audio.Wave
{

    internal class LoopWaveProvider : IWaveProvider
    {
        private readonly WaveStream _sourceStream;
        private readonly CancellationToken _cancellationToken;
        private readonly ILogger _logger;

        public LoopWaveProvider(WaveStream source, CancellationToken cancellationToken)
        {
            _logger = LogManager.GetCurrentClassLogger();
            _sourceStream = source;
            _cancellationToken = cancellationToken;
        }

        public WaveFormat WaveFormat => _sourceStream.WaveFormat;

        public int Read(byte[] buffer, int offset, int count)
        {
            if (_cancellationToken.IsCancellationRequested)
            {
                return 0;
            }

            if (count <= 0)
            {
                return 0;
            }


            var totalRead = _sourceStream.Read(buffer, offset, count);

            while (totalRead < count)
            {
                // Rewinds and keeps filling from the requested offset plus what has been read; for
                // example, 300 bytes left of a 1000-byte request means 700 are read from the
                // start.
                _sourceStream.Seek(0, SeekOrigin.Begin);
                var read = _sourceStream.Read(buffer, offset + totalRead, count - totalRead);
                // A stream that yields nothing even from its start would never fill the request,
                // so the loop stops here with a partial count.
                if (read == 0)
                {
                    break;
                }
                totalRead += read;
            }

            return totalRead;
        }

    }

}
