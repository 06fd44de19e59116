/*
 * Turns a list of temporary audio files into one output file. It merges them into a 44.1 kHz,
 * 16-bit stereo WAV in the temp directory. It then picks an encoder from the target path's
 * extension, writes the result beside the path with that encoder's extension and returns the
 * written file's full path. The merged file is deleted whether or not encoding succeeds.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using NLog;
using Cydevex.RealNarrators.Audio.Encoding;
using Cydevex.RealNarrators.Audio.Encoding.Encoder;
using Cydevex.RealNarrators.Audio.Merging;
using Cydevex.RealNarrators.Extensions.IO;
using Unity;

namespace Cydevex.RealNarrators.Audio.Encoding
{
    public class EncodingService
    {
        readonly IDirectoryService _directoryService;
        readonly ILogger _logger;

        [InjectionConstructor]
        public EncodingService(IDirectoryService directoryService, EncoderInfo encoderInfo, ILogger logger)
        {
            _directoryService = directoryService;
            EncoderInfo = encoderInfo;
            _logger = logger;
        }

        public EncoderInfo EncoderInfo { get; }

        public string SaveFiles(string path, IReadOnlyList<string> tempFiles, IEncodingSetting settings, CancellationToken token)
        {
            // The merge runs before the try block, so a failed or cancelled merge leaves nothing
            // for the finally block to delete.
            var merged = MergingWaveFileWriter.Merge(
                _directoryService.TempDirectory.GetSameNameFile(path.AsFileInfo()).EnsureNotExists("_merged.wav").FullName,
                tempFiles,
                SamplingRate.Sr4410,
                BitDepth.Bd16,
                ChannelCount.Stereo,
                token);

            try
            {
                var cd = Path.GetExtension(path);
                // An extension with no available encoder throws ArgumentException here. The
                // finally block still removes the merged file.
                var encoder = EncoderInfo.GetEncoder(cd);
                var destFile = path.AsFileInfo().GetOtherExtension(encoder.Extension);

                encoder.Save(merged, destFile.FullName, settings);
                return destFile.FullName;
            }
            finally
            {
                File.Delete(merged);
            }
        }
    }
}
