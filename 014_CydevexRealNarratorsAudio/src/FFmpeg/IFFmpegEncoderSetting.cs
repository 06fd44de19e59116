/*
 * Pairs an FFmpeg setting string with a FileSourceType describing where it comes from.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.Audio.FFmpeg
{
    public interface IFFmpegEncoderSetting
    {
        string FFmpeg { get; }

        FileSourceType FFmpegSource { get; }
    }
}
