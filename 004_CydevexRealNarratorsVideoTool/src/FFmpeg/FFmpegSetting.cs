/*
 * Default ffmpeg location: a fixed relative path, and the default FileSourceType, since
 * FFmpegSource has no setter.
 */
using Cydevex.RealNarrators.IO;

namespace Cydevex.RealNarrators.VideoTool.FFmpeg
{
    internal class FFmpegSetting : IFFmpegSetting
    {
        public FileSourceType FFmpegSource { get; }

        public string FFmpeg { get; } = @"FFmpeg\ffmpeg.exe";
    }
}
