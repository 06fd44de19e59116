/*
 * Default setting naming the executable ffmpeg.exe, with FFmpegSource left at its enum default
 * value.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.Audio.FFmpeg
{
    internal class FFmpegEncoderSetting : IFFmpegEncoderSetting
    {
        public FileSourceType FFmpegSource { get; }
        public string FFmpeg { get; } = "ffmpeg.exe";
    }
}
